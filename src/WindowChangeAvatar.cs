/*
 * Lets the player choose a head icon. initData fills the name, level and sex labels, shows the
 * current icon and fills the six icon buttons for the player's sex. A click on one of them (event
 * 3075) shows it in the preview at once and sends request 1003 with byte 2 and the sprite name.
 * action stores that sprite as Player.self.Style only when the reply's boolean is true. The window
 * listens to the scene from init until OnDestroy.
 */
using UnityEngine;

public class WindowChangeAvatar : NGUI_windowBase, ActionListener
{
    public UILabel nameMsg;
    public UILabel sexMsg;
    public IconGrid icon;
    public IconGrid[] icons;

    private string selectSytle;

    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        initData();
    }

    public void initData()
    {
        nameMsg.text = Translator.trans("camp_PlayNameLevel", Player.self.getName(), Player.self.getLevel().ToString());
        sexMsg.text = Player.self.getSex() == 1 ? Translator.trans("camp_Playsex", Translator.trans("camp_man")) : Translator.trans("camp_Playsex", Translator.trans("camp_woman"));


        //设置头像
        if (Player.self != null && Player.self.Style == null)
        {
            // With no stored style, the default is the second icon for the player's sex.
            icon.spriteName = Player.self.getSex() == 1 ? "icon_head_male2" : "icon_head_female2";
        }
        else
        {
            icon.spriteName = Player.self.Style;
        }


        // Expects twelve icons: male slots 0-5 and female slots 6-11. Each filled slot hides its
        // counterpart six places away. For a female player, i = 8 gets icon_head_female3 and hides
        // slot 2.
        for (int i = 0; i < icons.Length; i++)
        {
            if (i < 6 && Player.self.getSex() == 1)
            {
                icons[i].spriteName = "icon_head_male" + (i + 1);
                icons[i].transform.GetComponent<NGUI_buttonBase>().data = icons[i]; //给按钮添加数据
                icons[i + 6].gameObject.SetActive(false);
            }
            else if (i >= 6 && Player.self.getSex() != 1)
            {
                icons[i].spriteName = "icon_head_female" + (i % 6 + 1);
                icons[i].transform.GetComponent<NGUI_buttonBase>().data = icons[i];
                icons[i - 6].gameObject.SetActive(false);
            }
        }

    }

    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == 3074)
        {
            WindowManager.closeWindow(this.name, true);
        }
        else if (type == 3075)
        {
            NGUI_buttonBase button = source as NGUI_buttonBase;
            // initData put the grid itself in the button's data, so it can be read back here.
            IconGrid grid = button.data as IconGrid;

            icon.spriteName = grid.spriteName;
            selectSytle = grid.spriteName;
            changeHeadstyle(selectSytle);
        }
    }

    private void changeHeadstyle(string style)
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        data.writeByte(2);
        data.writeUTF(style);
        ActionEvent action = new ActionEvent(this, "changeheadstyle");
        DataAccessHandler.instance.access(TcpManager.connect, 1003, data, action);
    }

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        if (action == "changeheadstyle")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                bool isok = data.readBoolean();
                if (isok)
                {
                   Player.self.Style= icon.spriteName;
                }
            }
            else
            {
              
                WindowLoadingManager.CloseLoading();
                DataAccessException exception1 = actionEvent.parameter as DataAccessException;
                // On failure the preview keeps the chosen icon, and only the stored style stays
                // unchanged.
                Log.error("saveSystemSetting error" + exception1.Message, exception1);
                Alert.show("@alert", exception1.Message);
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
         SceneManager.instance.getScene().removeListener(this);
    }

}
