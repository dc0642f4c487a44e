/*
 * Routes a DataAccessException by comparing its message with DataAccessHandler.err2 and err3.
 * Depending on the match, it asks the player to log in again, reconnects silently, returns to the
 * login scene, or just shows a tip. The alert callbacks reLink, loginrelink, ErrorFun and reload
 * each dispose TcpManager and its connection before acting on LoginManager.
 */
using System;
using UnityEngine;

/**负责处理Error消息的统一接口类,方便大家使用
 */
public class NetErrorManager
{
    private static NetErrorManager instance;

    public static NetErrorManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NetErrorManager();
            }
            return NetErrorManager.instance;
        }

    }

    public void NetErrorPrograss(DataAccessException ex)
    {
        if (ex.Message.Equals(DataAccessHandler.err2))
        {
            // On the login scene a full relogin (AllData) is offered; elsewhere only player data
            // is reloaded.
            if (SceneManager.instance.getScene() != null && SceneManager.instance.compareScene("SceneLogin"))
            {
                Alert.show("@error", ex.Message, new Alert.YesFun(Instance.loginrelink), "@ok");
            }
            else
            {
                Alert.show("@error", ex.Message, new Alert.YesFun(Instance.reLink), "@ok");
            }
        }
        else if (ex.Message.Equals(DataAccessHandler.err3))
        {
            if (ex.Contect != null)
            {
                Connect connect = ex.Contect;
                TcpConnect t = TcpManager.connect;
                // A silent relink happens only when the current socket is disconnected and the
                // failing connection is a different object from TcpManager.connect, judged by hash
                // code. Every other err3 case alerts the player and goes back to login.
                if (TcpManager.connect != null && TcpManager.connect.socket != null && !TcpManager.connect.socket.Connected )
                {
                    if (!connect.GetHashCode().Equals(t.GetHashCode()))
                    {
                        Instance.reLink();
                    }
                    else
                    {
                        Alert.show("@error", ex.Message, new Alert.YesFun(Instance.ErrorFun), "@ok"); 
                    }
                }
                else
                {
                    Alert.show("@error", ex.Message, new Alert.YesFun(Instance.ErrorFun), "@ok");
                }
            }
            else
            {
                Alert.show("@error", ex.Message, new Alert.YesFun(Instance.ErrorFun), "@ok");
            }
        }
        else
        {
            // Any other error closes the loading overlay and shows the message as a tip.
            WindowLoadingManager.CloseLoading();
            Tips.show(ex.Message);
        }
    }

    public void reLink()
    {
        TcpManager.instance.Dispose();                                  //重新链接Tcp
        TcpManager.connect.Dispose();
        LoginManager.instance.relinkDispose();                          //清空loginManager非Data数据
        LoginManager.instance.reLogin(ReLoginStyle.OnlyPlayer);         //重新登录
    }

    public void loginrelink() 
    {
        TcpManager.instance.Dispose();
        TcpManager.connect.Dispose();
        // A full dispose, matching the AllData relogin that follows.
        LoginManager.instance.dispose();
        LoginManager.instance.reLogin(ReLoginStyle.AllData);
    }

    public void reload()
    {
        TcpManager.instance.Dispose();
        TcpManager.connect.Dispose();
        LoginManager.instance.dispose();
        // Switches to the login scene only if it isn't already active, then closes any loading
        // overlay.
        if (!SceneManager.instance.compareScene("SceneLogin"))
        {
            SceneManager.run("SceneLogin");
        }
        WindowLoadingManager.CloseLoading();
    }

    public void ErrorFun()
    {
        TcpManager.instance.Dispose();
        TcpManager.connect.Dispose();
        LoginManager.instance.dispose();
        if (!SceneManager.instance.compareScene("SceneLogin"))
        {
            SceneManager.run("SceneLogin");
        }
        WindowLoadingManager.CloseLoading();
    }

}
