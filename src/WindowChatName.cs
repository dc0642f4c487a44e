/*
 * Shows another player's chat card (head sprite, name, union and battle value) and acts on two
 * scene events for that player. Start registers the card as a scene change listener and finds the
 * chat window's parts by tag. InitWindowChatName fills the labels and stores the player's Message,
 * which both event branches in change read.
 */
using System;
using UnityEngine;
/**
 * 聊天名称栏
 * */
public class WindowChatName : NGUI_windowBase, ChangeListener {

    public Message chatNameMessage; //聊天信息
    public UISprite roleSprite;     //角色头像
    public UILabel roleName;        //角色名
    public UILabel unionName;       //联盟名
    public UILabel battleValue;     //战力
    public Message otherMsg;
    public NGUI_TapContentBase tapContent;
    public PVZ_TapbuttonBase privateButton;
    public GameObject inputGameObject;
    public GameObject nameLabel;
    public WindowChat1 windowChat1;
    /**
     * 构造方法
     * */
    public WindowChatName() {

    }

    public void Start()
    {
        SceneManager.instance.getScene().addListener(this);
        inputGameObject = GameObject.FindWithTag("windowChatInput");
        nameLabel = GameObject.FindWithTag("windowchatNameLabel");
        tapContent = GameObject.FindWithTag("windowchatbuttonGroup").GetComponent<NGUI_TapContentBase>();
        privateButton = GameObject.FindWithTag("RightprivateButton").GetComponent<PVZ_TapbuttonBase>();
        windowChat1 = GameObject.FindWithTag("WindowChat1").GetComponent<WindowChat1>();
    }


    /**
     * 初始化聊天栏
     * */
    public void InitWindowChatName(Message otherPlay,string rolename, string unionname, string battlevalue,string headStyle) {
        roleSprite.spriteName = headStyle;
        // Kept for change(), whose private-chat and mail branches both read it, so this method
        // must run before either event arrives.
        otherMsg = otherPlay;
        roleName.text = rolename;
        if (unionname == null)
        {
            // A null union name shows the translated "null" key, and a null battle value below
            // shows "0".
            unionName.text = Translator.trans("null");
            
        }
        else
        {
            unionName.text = unionname;
        }
        if (battlevalue == null)
        {
            battleValue.text = "0";
        }
        else
        {
            battleValue.text = battlevalue;
        }
    }
    
    public override void change(System.Object source, int type) {
        // Event 4012 hands the stored player to WindowChat1's private channel, then closes this
        // card.
        if (type == 4012) {//私聊
            ButtonClickSmmePrivateButton();
            WindowManager.closeWindow(gameObject.name, true);
        } else if (type == 4014) {//联盟邮件
            // The mode is set before openWindow. The recipient is prefilled with
            // otherMsg.getSrc(), then this card and WindowChat1 are closed.
            WindowWriteMail.windowType = WindowWriteMail.mailType.MAIL_REPLY_WRITE;
            WindowWriteMail mail = WindowManager.openWindow("WindowWriteMail") as WindowWriteMail;
            mail.sendOrGetNameContent.text = otherMsg.getSrc();
            WindowManager.closeWindow(gameObject.name, true);
            WindowManager.closeWindow("WindowChat1", true);
        }
    }

    private void ButtonClickSmmePrivateButton() {
        // Selects the private tab first and shows the name label at full scale, then gives
        // WindowChat1 the target before opening the channel.
        tapContent.changeTapPage(privateButton);
        nameLabel.transform.localScale = new Vector3(1, 1, 1);
        windowChat1.setDesMsg(otherMsg);
        windowChat1.ButtonClickPrivateChannel();
    }

    public override void OnDestroy() {
        SceneManager.instance.getScene().removeListener(this);
    }
}
