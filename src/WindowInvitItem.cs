/*
 * Fills one invite tier row: the target text, up to four reward icons with amounts, the claim
 * button and the progress text. The button state comes from isEnableButton and from ShareManager's
 * claimed check, and the progress count is capped at the target.
 */
using UnityEngine;

public class WindowInvitItem : MonoBehaviour {
    public UISprite backSprite;
    public UILabel titleDesLabel1;
    public UILabel titleDesLabel2;
    public NGUI_buttonBase getButton;

    /// <summary>
    /// addGrid indexes these by prop position, so props must hold at most four entries.
    /// </summary>
    public IconGrid[] icongrids= new IconGrid[4];
    public UILabel[] awardLabels = new UILabel[4];
    public GridAward[] gridAwards = new GridAward[4];

    public void setData(Prop[] props, int totleInvitNum, int hasInvitNum, string getButtonCMD, int backindex, bool isEnableButton)
    {
        titleDesLabel1.text = Translator.trans("windowinvit_title1", totleInvitNum.ToString());
        addGrid(props);
        // There are three button states. A tier that cannot be claimed gets a disabled button with
        // the WindowReward1 text, a claimable but already taken tier gets a disabled one with the
        // butState3 text, and a claimable, untaken tier gets an enabled one whose data is the tier
        // index.
        if(isEnableButton)
        {
            if (ShareManager.instance.checkGetShareAward(backindex))
            {
                getButton.gameObject.GetComponent<UIImageButton>().pressedSprite = "icon_button_15";
                getButton.gameObject.GetComponent<BoxCollider>().enabled = false;
                getButton.gameObject.GetComponentInChildren<UILabel>().text = Translator.trans("butState3");
                getButton.cmd = getButtonCMD;
            }
            else
            {
                getButton.gameObject.GetComponent<UIImageButton>().pressedSprite = "icon_button_16";
                getButton.gameObject.GetComponent<BoxCollider>().enabled = true;
                getButton.gameObject.GetComponentInChildren<UILabel>().text = Translator.trans("get_award");
                getButton.cmd = getButtonCMD;
                getButton.data = backindex;
            }
        }
        else
        {
            getButton.gameObject.GetComponent<UIImageButton>().pressedSprite = "icon_button_15";
            getButton.gameObject.GetComponent<BoxCollider>().enabled = false;
            getButton.gameObject.GetComponentInChildren<UILabel>().text = Translator.trans("WindowReward1");
            getButton.cmd = getButtonCMD;
        }
        // Caps the shown count: a target of 5 with 7 invites shows 5 of 5, and with 3 invites
        // shows 3 of 5.
        if (hasInvitNum >= totleInvitNum)
        {
            titleDesLabel2.text = Translator.trans("windowinvit_title2", totleInvitNum.ToString(), totleInvitNum.ToString());
        }
        else
        {
            titleDesLabel2.text = Translator.trans("windowinvit_title2", hasInvitNum.ToString(), totleInvitNum.ToString());
        }
     }

    private void addGrid(Prop[] props)
    {
        for (int i = 0; i < props.Length; i++)
        {
            icongrids[i].prop = props[i];
            // Amounts are formatted by StringKit.intToThousand.
            awardLabels[i].text = StringKit.intToThousand(props[i].getNums());
        }
    }

    public void update()
    {
    
    }
}
