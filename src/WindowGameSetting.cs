/*
 * Game settings menu: button events open the settings, avatar and server settings windows, log
 * out, share an invitation or send mail. Sharing needs a share code. When the player has none (0),
 * request 1030 with byte 1 fetches one, and action stores the returned long on the player and then
 * shares. For that reason messagetype must be set before the request goes out. The window listens
 * to the scene from init until OnDestroy.
 */
using System;
using UnityEngine;

public class WindowGameSetting : NGUI_windowBase, ActionListener
{
    private string messagetype;

    public override void init()
    {
        base.init();
        
        SceneManager.instance.getScene().addListener(this);
    }

    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == 72)
        {
            WindowManager.openWindow("WindowSetting", this);
        }
        else if (type == 3073)
        {
            //修改头像
            WindowManager.openWindow("WindowChangeAvatar", this);
        }
        else if (type == 3056)
        {
            WindowManager.openWindow("WindowServerSetting", this);
        }
        else if (type == 74)
        {
            //退出
            loginOut();
        }
        else if (type == 88)
        {
            // Set before either branch so that action can reuse it after the share code arrives.
            messagetype = "weixin";
            if (Player.self.getShareCode() ==0)
            {
                ShareInvit();
            }else{
              shareMessage(messagetype);
            }
        }
        else if (type == 3058)
        {
            if (AndroidSDKManager.IS_RELEASE)
            {
                AndroidSDKManager.current.sendMail(WindowServerList.mailAddress);
            }
        }
    }

    /// <summary>
    /// Tears down in order: the login state, the SDK session in release builds, then the TCP
    /// manager and its connection. Last, it switches to SceneLogin unless that scene is already
    /// running.
    /// </summary>
    public void loginOut()
    {       
        LoginManager.instance.dispose();
        if (AndroidSDKManager.IS_RELEASE)
        {
            AndroidSDKManager.current.loginout();
        }
        TcpManager.instance.Dispose();
        TcpManager.connect.Dispose();
        if (!SceneManager.instance.compareScene("SceneLogin"))
        {
            SceneManager.run("SceneLogin");
        }
    }

    private void shareMessage(string msgtype)
    {
        // Does nothing outside release builds; the message text is built from the share code and
        // the server name.
        if (AndroidSDKManager.IS_RELEASE)
        {
            String mesageLangaue = Translator.trans("sharelanguage", Player.self.getShareCode().ToString(), CacheServerManager.getServerName());
            AndroidSDKManager.current.share(msgtype, mesageLangaue, AndroidSDKManager.SHARE_ADDRESS);
        }
    }

    private void ShareInvit()
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        data.writeByte(1);
        ActionEvent action = new ActionEvent(this, "getsharenumber");
        DataAccessHandler.instance.access(TcpManager.connect, 1030, data, action);
    }

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        if (action == "getsharenumber")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                long sharecode = data.readLong();
                Player.self.setShareCode(sharecode);
                shareMessage(messagetype);
                UnityEngine.Debug.Log("it is open windowsettin2" + sharecode);
            }
            else
            {
                // On failure the loading screen closes, the error is logged and shown, and nothing
                // is shared.
                WindowLoadingManager.CloseLoading();
                DataAccessException exception1 = actionEvent.parameter as DataAccessException;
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
