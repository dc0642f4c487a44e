/*
 * Shows the daily sign-in gift. update builds the award named by the static awardSid, so awardSid
 * must be set first, then shows its gold and marks the button as claimed if the player cannot
 * claim now. A type-5000 change sends the claim request, and action applies the award from the
 * reply and refreshes through update.
 */
using UnityEngine;


public class Sign_A : MonoBehaviour, IView, ActionListener, ChangeListener
{


    public UILabel getNum1;
    public UILabel getNum2;
    Player player;
 
    public NGUI_buttonBase getDailyGiftButton;


    Award award;

    public static int awardSid;
	

    public void update()
    {
		

        award = Award.factory.newSample(awardSid) as Award;
        player = Player.self;
        // The award is initialised for the player before ShowUI reads its gold.
        award.init(player);
        ShowUI();
    }


    void ShowUI()
    {
        getNum1.text = award.getGold() + "";
        // The claim check is made against the current time in seconds.
        if (!player.canGetDailyGift(TimeKit.getSecondTime()))
        {
            getDailyGiftButton.textLabel.text = Translator.trans("Sign2");
            getDailyGiftButton.collider.isTrigger = false;
        }
    }



    void GetDailyGift()
    {
        ByteBuffer data = new ByteBuffer();
        // The claim request is a single byte 1, sent with code 1028 and answered in action.
        data.writeByte(1);

        ActionEvent ae = new ActionEvent(this, "GetDailyGift");
        DataAccessHandler.instance.access(TcpManager.connect, 1028, data, ae);
    }

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        if (action == "GetDailyGift")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = actionEvent.parameter as ByteBuffer;
                // The reply starts with a success flag. On success it carries an award sid as an
                // unsigned short, followed by that award's own data, which bytesRead consumes.
                bool isSuccess = data.readBoolean();
                if (isSuccess)
                {
                    int sid = data.readUnsignedShort();
                    Award award = Award.factory.newSample(sid) as Award;
                    award.bytesRead(data);
                    award.award(player, ResourceKit.INCR_16);
                    // Recording the claim time makes the following update and later
                    // canGetDailyGift checks treat the gift as claimed.
                    player.setDailyGiftTime(TimeKit.getSecondTime());
                    Tips.show(award.toString());

                    update();
                }
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Debug.Log(e.Message);
                NetErrorManager.Instance.NetErrorPrograss(e);

			}
		}

	}

    
    public void change(object source, int type)
    {
        if (type == 5000)
        {
            // A claim is sent only when it is allowed; otherwise the button just switches to its
            // claimed text.
            if (player.canGetDailyGift(TimeKit.getSecondTime()))
            {
                GetDailyGift();
            }
            else
            {
                getDailyGiftButton.textLabel.text = Translator.trans("Sign2");
                getDailyGiftButton.collider.isTrigger = false;
            }
        }
        else if (type == 92)
        {
			// Type 92 opens the invite window and passes it the sign window.
			WindowManager.openWindow("WindowInvit",WindowManager.getWindow("WindowSign"));

        }
    }

    /// <summary>
    /// The other overloads satisfy ChangeListener and ignore their notifications.
    /// </summary>
    public void change(object source, int type, int value)
    {
    }

    public void change(object source, int type, int v1, int v2)
    {
    }

    public void change(object source, int type, int v1, int v2, int v3)
    {
    }

    public void change(object source, int type, int v1, long v2, int v3)
    {
    }

    public void change(object source, int type, object value)
    {
    }

    public void change(object source, int type, object v1, object v2)
    {
    }

    public void change(object source, int type, object v1, object v2, object v3)
    {
    }
}
