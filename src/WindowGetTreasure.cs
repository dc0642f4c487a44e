/*
 * Lets the player enter a 16-character code to claim a reward. When the scene sends notification
 * 3045, the input text is checked for length. A valid code is sent to the server while a loading
 * overlay is shown, and action closes the overlay when the reply arrives and passes failures to
 * NetErrorManager. The window listens to the scene from init until OnDestroy.
 */
using UnityEngine;
public class WindowGetTreasure : NGUI_windowBase, ActionListener {
	
    public UIInput input;


	protected override void begin(){
		base.begin();
	}
	
	public override void init()
	{
	    base.init();	
		SceneManager.instance.getScene().addListener(this);	
	}
	
	public override void change(object source, int type){
		base.change(source, type);

		switch (type)
		{
			case 3045:
                PorcessText(input.text);
				break;

			default:
				break;
		}
	}

    private void PorcessText(string inputstring)
    {
        // Only the length is checked. Any other length shows an error tip and sends nothing.
        if (inputstring.Length != 16)
        {
            Tips.show("@WindowGetTreasure_Error");
            return;
        }
        else
        {
            ShareInvit(inputstring);
        }
        
    }

    /// <summary>
    /// 激活宝箱领奖通知
    /// </summary>
    private void ShareInvit(string inputstring)
    {
        WindowLoadingManager.OpenLoading();

        ByteBuffer data = new ByteBuffer();
        // The request holds a single byte 1 followed by the code as a UTF string.
        data.writeByte(1);
        data.writeUTF(inputstring);
        
        // The action name ties the reply back to the check in action.
        ActionEvent action = new ActionEvent(this, "gettreasure");
        DataAccessHandler.instance.access(TcpManager.connect, (int)DataAccessHandler.DataId.getTreasure, data, action);
    }

    public void action(ActionEvent actionEvent)
    {
        string act = (string)actionEvent.action;
        if ("gettreasure" == act)
        {
            //恢复切换界面
            WindowLoadingManager.CloseLoading();
            if (!actionEvent.isOK())
            {
                DataAccessException dataAccessException = actionEvent.parameter as DataAccessException;
                Log.error("saveSystemSetting error" + dataAccessException.Message, dataAccessException);
                NetErrorManager.Instance.NetErrorPrograss(dataAccessException);
            }
        }
    }

	public override void update()
	{
		base.update();
		
	}
	
	public override void OnDestroy()
	{			
		SceneManager.instance.getScene().removeListener(this);
		base.OnDestroy();
	}
}
