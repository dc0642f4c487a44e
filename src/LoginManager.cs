/*
 * Drives the game's login sequence as a lazily created singleton: it opens the TCP connection,
 * certifies over HTTP, fetches or creates the role, logs in, loads the player and then starts the
 * in-game services. Each step is an asynchronous request whose reply arrives through a callback
 * (TcpManager connect callbacks, the HttpConnect coroutine, or action() keyed by the ActionEvent
 * name), and that callback issues the next step. The certify id, uid, plant ID and server ID are
 * kept in fields between steps, so a reconnect through reLogin can skip HTTP certification and
 * resume at the role lookup. LoginStyle decides which post-load handler runs, and dispose and
 * relinkDispose stop the services those handlers start.
 */
using System;
using UnityEngine;
using LitJson;

/// <summary>
/// Implements ActionListener so that DataAccessHandler replies for every request built here land in
/// action(). The ChangeListenerList base lets windows such as WindowLogin register through
/// addListener.
/// </summary>
public class LoginManager : ChangeListenerList, ActionListener
{

    /// <summary>
    /// Backing field for instance; it stays null until the first read.
    /// </summary>
    private static LoginManager _instance = null;

    /// <summary>
    /// Used only to run HttpConnect coroutines. It must be assigned before certify or sdk_certify
    /// runs.
    /// </summary>
    public MonoBehaviour gameRoot;

    /// <summary>
    /// _uid, _plantID and _serverID are set by login() and may be overwritten by a certify reply;
    /// the role lookup and create-role requests send them.
    /// </summary>
    private string _uid = null;

    private int _serverID = 0;

    private int _plantID = 0;

    /// <summary>
    /// True once GetNewChat has been sent. reLogin resets it so that the next completed load
    /// requests chat again.
    /// </summary>
    public static bool isNeedNewChat = false;
    /// <summary>
    /// Second colon-separated field of a successful certify reply. Reconnects, createRole and login
    /// reuse it, so reLogin depends on an earlier successful certify.
    /// </summary>
    private string _certifyId = null;

    /// <summary>
    /// Set only from a createRole reply; the getRolePid path passes its pid straight to login
    /// without storing it.
    /// </summary>
    private string _pid = null;

    private Server _server = null;

    private HttpConnect _httpConnect = null;

    /// <summary>
    /// Set when a role has just been created, so that afterSyncTimeHandler opens the introduction
    /// window instead of the city scene; that handler clears it afterwards.
    /// </summary>
    private bool _isNew = false;

    /// <summary>
    /// Set by reLogin; afterSyncTimeHandler reads it to choose reconnect scene routing over
    /// first-login routing.
    /// </summary>
    private bool _isRelogin = false;

    public static bool isrelogin = false;

    private int _loginType = -1;

    /// <summary>
    /// AllData sends the load reply to loadedHandler, OnlyPlayer sends it to loadedData.
    /// </summary>
    private ReLoginStyle loginStyle = ReLoginStyle.AllData;

    //播放音乐
    protected string bgAudioPath = "sounds/bg1";

    /// <summary>
    /// Private, so instance is the only way to obtain the manager.
    /// </summary>
    private LoginManager()
    {
    }

    public static LoginManager instance
    {

        get
        {
            // Created on the first read; every later read returns the same object.
            if (_instance == null)
            {
                _instance = new LoginManager();
            }

            return _instance;
        }
    }

    //登录方式类型
    public ReLoginStyle LoginStyle
    {
        get { return loginStyle; }
        set { loginStyle = value; }
    }

    /// <summary>
    /// Entry point for a normal login: it records the account identity, then connects the socket,
    /// and connectBack continues the chain once the connection reports back.
    /// </summary>
    public void login(int plantID, int serverID, string uid)
    {
        LoginStyle = ReLoginStyle.AllData;  //初始化登录方式;

        _uid = uid;

        _plantID = plantID;

        _serverID = serverID;

        // initCommunication is called before initConnet here and in every other connect path in
        // this class.
        TcpManager.instance.initCommunication();
        TcpManager.instance.initConnet(SceneLoginPortDef.IP_ADRESS, SceneLoginPortDef.SOCKET_PROT, new TcpManager.CallBack(connectBack));

        // An existing _server is kept; only its gameUrl is overwritten.
        if (_server == null)
        {
            _server = new Server();
        }

        //维持心跳线程用到
        _server.gameUrl = SceneLoginPortDef.IP_ADRESS + ":" + SceneLoginPortDef.SOCKET_PROT;
    }

    /// <summary>
    /// socket断开重接
    /// </summary>
    public void reLogin()
    {
        // The default reconnect reloads only the player, so the load reply goes to loadedData
        // rather than loadedHandler.
        reLogin(ReLoginStyle.OnlyPlayer);
    }

    /// <summary>
    /// Reconnect entry: it shows the loading window, records the style and the reconnect flags, and
    /// reopens the socket through recontentLogin.
    /// </summary>
    public void reLogin(ReLoginStyle loginstyle)
    {
        WindowLoadingManager.OpenLoading();
        LoginStyle = loginstyle;

        Alert.enable = true;
        _isRelogin = true;
        isrelogin = true;//用于判断是否断线重连

        // Cleared so that the chat request is sent again after the reconnect finishes loading.
        isNeedNewChat = false;

        if (TimeKit.getSecondTime() < TokenKeepPort.getActiveTime())
        {

            if (!AndroidSDKManager.IS_RELEASE)
            {
                recontentLogin();
            }
            else
            {
                recontentLogin();
            }

        }
        else
        {
            recontentLogin();
        }
    }

    /// <summary>
    /// Opens a fresh socket to the same fixed address as login(), but with reontentBack as the
    /// callback. That callback goes straight to the role lookup using the stored certify id and
    /// uid.
    /// </summary>
    public void recontentLogin()
    {
        string ip = SceneLoginPortDef.IP_ADRESS;
        string port = SceneLoginPortDef.SOCKET_PROT + "";

        TcpManager.instance.initCommunication();
        TcpManager.instance.initConnet(ip, int.Parse(port), new TcpManager.CallBack(reontentBack));
    }

    /// <summary>
    /// Type 1 resumes at getRolePid. Type 2 closes loading and compares the reporting connection
    /// with TcpManager.connect by hash code: the same connection shows one tip, a different one
    /// reopens loading and shows another. In both cases reLink runs only if the current socket is
    /// not connected.
    /// </summary>
    private void reontentBack(object source, int type)
    {
        Log.debug("socket connectBack code = " + type);
        if (type == 1)
        {
            getRolePid(_certifyId, _uid, _plantID, _serverID);

        }
        else if (type == 2)
        {
            WindowLoadingManager.CloseLoading();
            // source must be a TcpConnect; otherwise "as" yields null and the GetHashCode call
            // throws.
            TcpConnect tcp = (source as TcpConnect);
            if (tcp.GetHashCode().Equals(TcpManager.connect.GetHashCode()))
            {
                GameRoot.showTips("samec");
                if (!TcpManager.connect.socket.Connected)
                {
                    NetErrorManager.Instance.reLink();
                }
            }
            else
            {

                WindowLoadingManager.OpenLoading();
                GameRoot.showTips("diffc");

                if (TcpManager.connect != null)
                {
                    if (!TcpManager.connect.socket.Connected)
                    {
                        NetErrorManager.Instance.reLink();
                    }
                   
                }
            }
        }
    }

    /// <summary>
    /// Same handling as reontentBack, except that type 1 starts HTTP certification, and the
    /// different-connection branch neither reopens loading nor null-checks TcpManager.connect.
    /// </summary>
    private void connectBack(object source, int type)
    {
        Log.debug("socket connectBack code = " + type);
        if (type == 1)
        {
            certify(_uid, _plantID, _serverID);

        }
        else if (type == 2)
        {
            WindowLoadingManager.CloseLoading();
            TcpConnect tcp = (source as TcpConnect);
            if (tcp.GetHashCode().Equals(TcpManager.connect.GetHashCode()))
            {
                GameRoot.showTips("samec");
                if (!TcpManager.connect.socket.Connected)
                {
                    NetErrorManager.Instance.reLink();
                }
            }
            else
            {
                GameRoot.showTips("diffc");
                if (!TcpManager.connect.socket.Connected)
                {
                    NetErrorManager.Instance.reLink();
                }
            }
        }
    }

    /// <summary>
    /// Builds the certify URL from the fixed address and CERTIFY_PORT, sending uid as both id and
    /// name with isAdult=1. It runs the request as a coroutine on gameRoot, and onCertify receives
    /// the result tagged onCertify.
    /// </summary>
    private void certify(string uid, int plantID, int serverID)
    {
        //先认证
        _httpConnect = new HttpConnect("http://" + SceneLoginPortDef.IP_ADRESS + ":" + SceneLoginPortDef.CERTIFY_PORT + "/certify?id=" + uid + "&name=" + uid + "&isAdult=" + 1);
        gameRoot.StartCoroutine(_httpConnect.connect(onCertify, "onCertify"));
    }

    /// <summary>
    /// Type 1 carries the response text; any other type carries an HttpConnectException.
    /// </summary>
    private void onCertify(ActionEvent actionEvent)
    {
        string action = actionEvent.action as string;
        if (action == "onCertify")
        {
            if (actionEvent.type == 1)
            {
                string result = actionEvent.parameter as string;
                Log.info("certify is back");

                // The reply is split on colons. For example "ok:abc:42" gives [ok, abc, 42], so
                // the certify id is abc and the uid is 42; "err:7" gives error code 7. The text
                // needs at least one colon, and three fields for the ok case, or the indexing
                // throws.
                string[] sArray = result.Split(new Char[] { ':' });

                if (result.StartsWith("ok:"))
                {
                    _certifyId = sArray[1];
                    // The uid returned by the server replaces the one passed to login().
                    _uid = sArray[2];
                    Log.info("certify is ok");

                    getRolePid(_certifyId, _uid, _plantID, _serverID);
                }
                else
                {
                    string errCode = sArray[1];
                    Log.info("certify is fail,errCode=" + errCode);

                    // Loading is closed on each failure path here so that the user can try again.
                    WindowLoadingManager.CloseLoading();
                    Alert.show("@alert", "@certify error" + errCode);
                }
            }
            else
            {
                HttpConnectException err = actionEvent.parameter as HttpConnectException;
                WindowLoadingManager.CloseLoading();
                Log.error("certify is error", err);
                Alert.show("@alert", err.Message);
            }
        }
    }

    /// <summary>
    /// Sends request 1000 on the current connection with a byte 1, then the certify id, uid, plant
    /// ID and server ID; this write order is the byte layout sent. The reply arrives in action()
    /// under getRolePid.
    /// </summary>
    private void getRolePid(string certifyId, string uid, int plantID, int serverID)
    {

        ByteBuffer buffer = new ByteBuffer();

        buffer.writeByte(1);
        buffer.writeUTF(certifyId);
        buffer.writeUTF(uid);
        buffer.writeInt(plantID);
        buffer.writeInt(serverID);
        ActionEvent action = new ActionEvent(this, "getRolePid");
        // The tips around the call show whether the connection was active before and after the
        // request was handed over.
        GameRoot.showTips("c_before," + TcpManager.connect.isActive());
        DataAccessHandler.instance.access(TcpManager.connect, 1000, buffer, action);
        GameRoot.showTips("c_after," + TcpManager.connect.isActive());
    }

    /// <summary>
    /// Request 211 carries the certify id, the pid and a false flag; on success action() moves on
    /// to loadPlayer.
    /// </summary>
    private void login(string certifyId, string pid)
    {
        ByteBuffer buffer = new ByteBuffer();

        buffer.writeUTF(certifyId);
        buffer.writeUTF(pid);
        buffer.writeBoolean(false);

        ActionEvent action = new ActionEvent(this, "login");

        DataAccessHandler.instance.access(TcpManager.connect, 211, buffer, action);
    }

    /// <summary>
    /// Request 212 has an empty body; the load branch of action() reads the player from the reply.
    /// </summary>
    private void loadPlayer()
    {
        ByteBuffer buffer = new ByteBuffer();

        ActionEvent action = new ActionEvent(this, "load");

        DataAccessHandler.instance.access(TcpManager.connect, 212, buffer, action);
    }

    /// <summary>
    /// Closes the server list if it is open and, if the entered name passes checkRoleName, sends
    /// request 1001. WindowCreatRole must be open, because roleWin is used without a null check.
    /// </summary>
    public void createRole()
    {
        WindowServerList win = (WindowManager.getWindow("WindowServerList") as WindowServerList);

        if (win != null)
        {
            WindowManager.closeWindow("WindowServerList");
        }

        WindowCreatRole roleWin = (WindowManager.getWindow("WindowCreatRole") as WindowCreatRole);

        if (roleWin.checkRoleName())
        {
            ByteBuffer buffer = new ByteBuffer();

            // Layout: CREATE_ROLE byte, certify id, uid, role name, a short 1, plant ID, server
            // ID, sex byte.
            buffer.writeByte(WindowCreatRole.CREATE_ROLE);
            buffer.writeUTF(_certifyId);
            buffer.writeUTF(_uid);
            buffer.writeUTF(roleWin.getRoleName());
            buffer.writeShort(1);
            buffer.writeInt(_plantID);
            buffer.writeInt(_serverID);
            buffer.writeByte(roleWin.getRoleSex());


            ActionEvent action = new ActionEvent(this, "createRole");

            DataAccessHandler.instance.access(TcpManager.connect, 1001, buffer, action);

        }

    }

    /// <summary>
    /// Single reply handler for every request sent here. actionEvent.action holds the name given
    /// when the request was built, and isOK chooses between a ByteBuffer result and a
    /// DataAccessException.
    /// </summary>
    public void action(ActionEvent actionEvent)
    {
        string p = (string)actionEvent.action;

        if (p == "getRolePid")
        {
			
            if (actionEvent.isOK())
            {
                ByteBuffer buffer = actionEvent.parameter as ByteBuffer;

                string pid = buffer.readUTF();

                // An empty pid opens the create-role window instead of logging in. The literal
                // text checked below is handled as an error reply.
                if (!string.IsNullOrEmpty(pid))
                {
                    if (pid.Equals("certify sid is invalid"))
                    {
                        GameRoot.showTips("pid error!");
                        // A reload happens only outside the login scene; on the login scene the
                        // tip is all the user sees.
                        if (!SceneManager.instance.compareScene("SceneLogin"))
                        {
                            NetErrorManager.Instance.reload();
                        }

                        Debug.Log("pid error !");
                    }
                    else
                    {
                        GameRoot.showTips("pid success!");
                        // In release builds the Android SDK createRole hook is also called before
                        // login.
                        if (AndroidSDKManager.IS_RELEASE)
                        {
                            AndroidSDKManager.current.createRole();
                        }
                        
                        GameRoot.showTips("pid success !");
                        login(_certifyId, pid);
                    }

                }
                else
                {

                    WindowServerList win = (WindowManager.getWindow("WindowServerList") as WindowServerList);

                    if (win != null)
                    {
                        WindowManager.closeWindow("WindowServerList");
                    }
                    WindowManager.openWindow("WindowCreatRole");
                }
            }
            else
            {
                WindowLoadingManager.CloseLoading();
                DataAccessException err = actionEvent.parameter as DataAccessException;
                Log.error("getRolePid is error,message=" + err.Message, err);

                NetErrorManager.Instance.NetErrorPrograss(err);

            }
        }
        else if (p == "login")
        {
            if (actionEvent.isOK())
            {
                Log.info("login is ok");
                loadPlayer();
            }
            else
            {
                WindowLoadingManager.CloseLoading();
                DataAccessException err = actionEvent.parameter as DataAccessException;
                Log.error("login is error,message=" + err.Message, err);

                NetErrorManager.Instance.NetErrorPrograss(err);
            }
        }
        else if (p == "load")
        {
            if (actionEvent.isOK())
            {
                Log.info("load is ok");
                ByteBuffer buffer = actionEvent.parameter as ByteBuffer;
                // Player.self is replaced before either follow-up handler runs, because both read
                // it.
                Player.self = Player.bytesReadPlayer(buffer);

                // A style other than these two loads the player but starts none of the follow-up
                // services.
                if (LoginStyle == ReLoginStyle.AllData)
                {
                    GameRoot.showTips("***************** alldata");
                    loadedHandler();//已经协议同步数据了
                }
                else if (LoginStyle == ReLoginStyle.OnlyPlayer)
                {
                    GameRoot.showTips("***************** onlyPlayer");
                    loadedData();//单独数据同步请求
                }


                // Runs as soon as the time-sync request is issued, not after it completes.
                BuildManager.instance.update();
            }
            else
            {
                WindowLoadingManager.CloseLoading();
                DataAccessException err = actionEvent.parameter as DataAccessException;
                Log.error("load is error,message=" + err.Message, err);
                NetErrorManager.Instance.NetErrorPrograss(err);
            }
        }
        else if (p == "createRole")
        {
            if (actionEvent.isOK())
            {

                WindowManager.closeWindow("WindowCreatRole");

                // Only afterSyncTimeHandler, on the AllData path, reads this flag.
                _isNew = true;
                ByteBuffer buffer = actionEvent.parameter as ByteBuffer;

                _pid = buffer.readUTF();


                login(_certifyId, _pid);
            }
            else
            {
                WindowLoadingManager.CloseLoading();
                DataAccessException err = actionEvent.parameter as DataAccessException;

                NetErrorManager.Instance.NetErrorPrograss(err);
            }

        }
        else if (p == "type_getchatNum")
        {
            if (actionEvent.isOK())
            {

                ByteBuffer bugBuf = actionEvent.parameter as ByteBuffer;
                // The world cache is emptied first so that the reply replaces it. The body is a
                // count followed by that many messages; for example, a count of 3 reads three
                // Message records in sequence.
                MessagePort.worldCache.clear();
                int num = bugBuf.readInt();
                for (int i = 0; i < num; i++)
                {
                    Message message = new Message();
                    message.bytesRead(bugBuf);
                    MessagePort.initDisPlayMessage(message);
                }
            }
            else
            {
                // No loading window was opened for this request, so a failure only shows a tip.
                DataAccessException err = actionEvent.parameter as DataAccessException;
                Tips.show(err.Message);
            }
        }
        else if (p == "applygeneralActiving")
        {
            if (actionEvent.isOK())
            {
                // Closes the loading window that ApplyGeneralActivMsg opened; the failure branch
                // closes it too.
                WindowLoadingManager.CloseLoading();
                ByteBuffer bugBuf = (ByteBuffer)actionEvent.parameter;
                ActivityDateManager.Instance.bytesReadActivityDates(bugBuf);
            }
            else
            {
                WindowLoadingManager.CloseLoading();
                DataAccessException err = actionEvent.parameter as DataAccessException;
                Tips.show(err.Message);
            }
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    private void PlayBgAudio()
    {
        // The music plays only when checkSystemSwitch reports switch 32 set in the player's system
        // switch value.
        int switchValue = Player.self.getManorBases().getSystemSwitch();
        bool flag2 = SystemSwitchManager.checkSystemSwitch(switchValue, 32);
        if (flag2 == true)
        {
            AudioManager.instance.playBGM(bgAudioPath);
        }

    }

    /// <summary>
    /// 断线重连同步数据
    /// </summary>
    void loadedData()
    {
        // OnlyPlayer path: it starts time sync with 20000 and continues in afterDataHander once
        // the server answers, while the reconnect timer starts at once.
        WindowLoadingManager.OpenLoading();

        TimeFixService.instance.init(20000);
        TimeFixService.instance.requestFromServer(afterDataHander);
        //断线重连的定时器
        GameDataPort.Instance.initTimer();
    }
    /// <summary>
    /// 断线重连获取，单独请求投降数据完成
    /// </summary>
    void afterDataHander()
    {

        //检测资源变更
        ResoureAutoUpdate.instance.init(10000);
        //修改内存中的声音开关
        AudioManager.instance.syncSystemSetting();
        // Restarts the same services as afterSyncTimeHandler but keeps the current scene, never
        // starts the beginner guide or RunFunctionGuide, and ignores _isNew and _isRelogin.
        ArmyTaskManager.instance.requestArmyTask();

        QueueTaskManager.queueTaskManager.init();
        ArmyTaskManager.instance.init();
        // GameRoot.self must carry an APNSNotificationServices component. It is initialised with
        // the reloaded player's pid and the stored plant and server IDs.
        GameRoot.self.GetComponent<APNSNotificationServices>().init(Player.self.getPid(), _plantID, _serverID);
        //回到城市界面,更新建筑BUFF,							
        BuildManager.instance.update();

        // With at least one function build of kind 2, the beginner guide is marked finished and
        // pointed at the city index, and any NGUIPosition on the UI camera is removed.
        if (Player.self.getManorBases().getFunctionBuildNums(2)
            >= 1)
        {
            WindowBeginnerGuide.isStartGride = false;
            WindowBeginnerGuide.a = (int)IndexBuildType.CITY;

            if (GameObject.FindWithTag("uiCamera") != null
                && GameObject.FindWithTag("uiCamera").GetComponent<NGUIPosition>() != null)
            {
                GameObject.FindWithTag("uiCamera").GetComponent<NGUIPosition>()
                        .DestroySelf();
            }
        }

        GameDataPort.Instance.GetUnion();
        PlayBgAudio();
        ApplyGeneralActivMsg();
        // Chat history is requested once per load cycle, and only reLogin clears the flag again.
        if (!isNeedNewChat)
        {
            GetNewChat();
            isNeedNewChat = true;
        }
    }
    /// <summary>
    /// AllData path: the same time-sync start as loadedData, but it continues in
    /// afterSyncTimeHandler.
    /// </summary>
    void loadedHandler()
    {
        WindowLoadingManager.OpenLoading();
        TimeFixService.instance.init(20000);
        TimeFixService.instance.requestFromServer(afterSyncTimeHandler);
        //断线重连的定时器
        GameDataPort.Instance.initTimer();
    }

    private void afterSyncTimeHandler()
    {

        //检测资源变更
        ResoureAutoUpdate.instance.init(10000);
        //修改内存中的声音开关
        AudioManager.instance.syncSystemSetting();
        ArmyTaskManager.instance.requestArmyTask();
        QueueTaskManager.queueTaskManager.init();
        ArmyTaskManager.instance.init();
        GameRoot.self.GetComponent<APNSNotificationServices>().init(Player.self.getPid(), _plantID, _serverID);

        if (Player.self.getManorBases().getFunctionBuildNums(2)
            >= 1)
        {
            WindowBeginnerGuide.isStartGride = false;
            WindowBeginnerGuide.a = (int)IndexBuildType.CITY;

            if (GameObject.FindWithTag("uiCamera") != null
                && GameObject.FindWithTag("uiCamera").GetComponent<NGUIPosition>() != null)
            {
                GameObject.FindWithTag("uiCamera").GetComponent<NGUIPosition>()
                        .DestroySelf();
            }
        }

        // With no such build, the logout time is zeroed, the guide restarts from index 0, and an
        // NGUIPosition is added to the UI camera if it is missing. This check and the one above
        // never both match.
        if (Player.self.getManorBases().getFunctionBuildNums(2) == 0)
        {
            Player.self.setLogoutTime(0);
            Debug.Log("Player.self.getLogoutTime()111" + Player.self.getLogoutTime());
            WindowBeginnerGuide.a = 0;
            WindowBeginnerGuide.isStartGride = true;

            if (GameObject.FindWithTag("uiCamera") != null
                && GameObject.FindWithTag("uiCamera").GetComponent<NGUIPosition>() == null)
            {
                GameObject.FindWithTag("uiCamera").AddComponent<NGUIPosition>();
            }
        }

        // Reconnect routing: from battle go back to the previous scene, from the login scene enter
        // the city, otherwise reload the current scene.
        if (_isRelogin)
        {
            if (SceneManager.instance.getScene().name == "SceneBattle")
            {
                GameRoot.showTips("preScene");
                SceneManager.prevScene();
            }
            else if (SceneManager.instance.getScene().name == "SceneLogin")
            {
                SceneManager.run("SceneCity");
            }
            else
            {
                GameRoot.showTips("show name!333");

                SceneManager.run(SceneManager.instance.getScene().name);
            }
        }
        else
        {
            // First login: a new role closes every window and opens the introduction window, while
            // an existing role enters the city.
            if (_isNew)
            {
                WindowManager.closeAll(true);//关闭所有;它创建角色创建成功，打开的第一个窗口

                WindowManager.openWindow("WindowIntroduction");
            }
            else
            {
                SceneManager.run("SceneCity");
            }
        }

        // Any existing RunFunctionGuide gets DestroySelf before a new one is added, and isStart is
        // then reset to false.
        if (GameObject.FindWithTag("uiCamera") != null)
        {
            if (GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>() != null)
            {
                GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>()
                    .DestroySelf();
            }

            GameObject.FindWithTag("uiCamera").AddComponent<RunFunctionGuide>();

            RunFunctionGuide.isStart = false;
        }

        // Cleared so that a later reconnect is not treated as a new role.
        _isNew = false;

        PlayBgAudio();
        ApplyGeneralActivMsg();
        if (!isNeedNewChat)
        {
            GetNewChat();
            isNeedNewChat = true;
        }
    }

    //跟换场景惟一发送确认聊天次数指定数
    private void GetNewChat()
    {
        // Request 1029 carries a single byte 1; its reply is handled under type_getchatNum.
        ByteBuffer buffer = new ByteBuffer();
        buffer.writeByte(1);
        ActionEvent action = new ActionEvent(this, "type_getchatNum");
        DataAccessHandler.instance.access(TcpManager.connect, 1029, buffer, action);
    }

    private void ApplyGeneralActivMsg()
    {
        // Opens the loading window that the applygeneralActiving branch closes, then sends request
        // 1035 with a single byte 1.
        WindowLoadingManager.OpenLoading();
        ByteBuffer bugBuf = new ByteBuffer();
        bugBuf.writeByte(1);
        ActionEvent action = new ActionEvent(this, "applygeneralActiving");
        DataAccessHandler.instance.access(TcpManager.connect, 1035, bugBuf, action);
    }

    #region SDK_LOGIN

    /// <summary>
    /// Requires server to be assigned first, with a gameUrl of the form host:port. A missing colon
    /// or a non-numeric port throws here.
    /// </summary>
    public void sdk_login()
    {
        loginStyle = ReLoginStyle.AllData;

        string tIp = _server.gameUrl.Trim();
        string[] sArray = tIp.Split(new char[] { ':' });
        string ip = sArray[0];
        string port = sArray[1];

        /**连接socket*/
        TcpManager.instance.initCommunication();

        TcpManager.instance.initConnet(ip, int.Parse(port), new TcpManager.CallBack(sdk_connectBack));
    }

    private void sdk_connectBack(object source, int type)
    {
        Log.info("socket connectBack code = " + type);
        if (type == 1)
        {
            // Certifies against the selected server's own loginUrl instead of the fixed certify
            // address.
            sdk_certify(_server.loginUrl);

        }
        else if (type == 2)
        {
            // Unlike connectBack, this path does not close the loading window on type 2.
            TcpConnect tcp = (source as TcpConnect);
            if (tcp.GetHashCode().Equals(TcpManager.connect.GetHashCode()))
            {
                GameRoot.showTips("samec");
                if (!TcpManager.connect.socket.Connected)
                {
                    NetErrorManager.Instance.reLink();
                }
            }
            else
            {
                WindowLoadingManager.OpenLoading();
                GameRoot.showTips("diffc");

                if (!TcpManager.connect.socket.Connected)
                {
                    NetErrorManager.Instance.reLink();
                }
            }
        }
    }

    private void sdk_certify(string loginurl)
    {
        //先认证
        _httpConnect = new HttpConnect(loginurl);

        gameRoot.StartCoroutine(_httpConnect.connect(sdk_onCertify, "sdk_onCertify"));
    }

    private void sdk_onCertify(ActionEvent actionEvent)
    {
        string action = actionEvent.action as string;
        Log.info("sdk_onCertify action=" + action + ",actionEvent.type=" + actionEvent.type);
        if (action == "sdk_onCertify")
        {
            if (actionEvent.type == 1)
            {

                string result = actionEvent.parameter as string;
                Log.info("certify is back");

                string[] sArray = result.Split(new Char[] { ':' });

                if (result.StartsWith("ok:"))
                {
                    Log.info("result text received, parts = " + sArray.Length);
                    Log.info("server = " + _server.toString());

                    _certifyId = sArray[1];
                    _uid = sArray[2];
                    // The plant and server IDs come from the selected server's ext and sid,
                    // replacing the values from login(). int.Parse throws if either is not
                    // numeric.
                    _plantID = int.Parse(_server.ext);
                    _serverID = int.Parse(_server.sid);
                    getRolePid(_certifyId, _uid, _plantID, _serverID);

                    // The share address is chosen by plant ID 1 or 2, and any other value leaves
                    // it unchanged. This runs after getRolePid has already been sent.
                    if (_plantID == 1)
                    {
                        AndroidSDKManager.SHARE_ADDRESS = AndroidSDKManager.googleAdress;
                    }
                    else if (_plantID == 2)
                    {
                        AndroidSDKManager.SHARE_ADDRESS = AndroidSDKManager.lorbebexAdress;
                    }
                }
                else
                {
                    string errCode = sArray[1];
                    Log.info("certify is fail,errCode=" + errCode);

                    WindowLoadingManager.CloseLoading();
                    Alert.show("@alert", "@certify error" + errCode);
                }
            }
            else
            {
                HttpConnectException err = actionEvent.parameter as HttpConnectException;
                WindowLoadingManager.CloseLoading();
                Log.error("certify is error", err);
                // An HTTP failure shows a tip here, where the plain certify path shows an alert.
                Tips.show(err.Message);
            }
        }
    }

    #endregion

    /// <summary>
    /// sdk_login and sdk_onCertify read gameUrl, loginUrl, ext and sid from this object.
    /// </summary>
    public Server server
    {
        get { return _server; }
        set { _server = value; }
    }

    /// <summary>
    /// 跳转场景和，关闭界面时候，保留的数据
    /// </summary>
    public void dispose()
    {
        // Stops the services the post-load handlers start and closes the loading window;
        // WindowServerSetting.loginout calls it on logout.
        TimeFixService.instance.dispose();
        //检测资源变更的服务
        ResoureAutoUpdate.instance.dispose();
        // The only difference from relinkDispose is here: Dispose in this method, DisposeClear
        // there.
        QueueTaskManager.queueTaskManager.Dispose();
        ArmyTaskManager.instance.dispose();
        TokenKeepServices.instance.dispose();

        //重连数据保存的接口 dispose
        GameDataPort.Instance.Dispose();

        WindowLoadingManager.CloseLoading();
    }

    /// <summary>
    /// 重连时候，触发dispose,该用的是重连委托
    /// </summary>
    public void relinkDispose()
    {
        // Same teardown as dispose, used on reconnect.
        TimeFixService.instance.dispose();
        //检测资源变更的服务
        ResoureAutoUpdate.instance.dispose();
        QueueTaskManager.queueTaskManager.DisposeClear();
        ArmyTaskManager.instance.dispose();
        TokenKeepServices.instance.dispose();
        
        //重连数据保存的接口 dispose
        GameDataPort.Instance.Dispose();
        
        WindowLoadingManager.CloseLoading();
    }
}
