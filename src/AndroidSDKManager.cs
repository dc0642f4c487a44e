/*
 * Connects the game to the Android activity. Each public request method finds UnityPlayer's
 * currentActivity through Unity's JNI wrappers and calls a Java method on it by name. OnGetMessage
 * takes a JSON string that has a "head" and a "body", switches on the head, and passes the body to
 * parsers, caches and open windows. Server lists fill CacheServerManager and firstServer, and
 * goods lists fill the recharge window. An auth success writes the returned URLs into
 * LoginManager's current server, which login must have set first, then starts the SDK login and
 * the loading indicator. getVal is the JSON lookup used for both head and body.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using LitJson;

public class AndroidSDKManager : MonoBehaviour {

	/// <summary>
	/// OnGetMessage compares the head against these values as exact strings, so their spelling,
	/// including "sucess", is part of the message format. OnGetMessage handles only some of them.
	/// </summary>
	public const string MSG_GET_SERVER_LIST_SUCCESS = "get_server_list_sucess"; //获取服务器列表成功
	public const string MSG_GET_SERVER_LIST_FAILED = "get_server_list_failed"; //获取服务器列表失败
	public const string MSG_AUTH_SUCCESS = "auth_sucess"; //验证成功
	public const string MSG_AUTH_FAILED = "auth_failed"; //验证失败
	public const string MSG_AUTH_CANCLE = "auth_cancle"; //取消登录
	public const string MSG_AUTH_LOGOUT = "auth_logout"; //退出登录
	public const string MSG_AUTH_STATUS = "auth_status"; //已经登录
	public const string MSG_USER_INFO = "user_info"; //用户资料
	public const string MSG_USER_FRIENDS = "user_friends"; //用户好友
	public const string MSG_PAY_GOODS_LIST = "pay_goods_list"; //获取商品列表
	public const string MSG_PAY_SUCCESS = "pay_sucess"; //购买成功
	public const string MSG_PAY_FAILED = "pay_failed"; //购买失败
	public const string MSG_GET_PLATFORM_SUCCESS = "get_platform_success"; //接入渠道成功
	public const string MSG_GET_PLATFORM_USERID_SUCCESS = "get_platform_userid_success"; //用户Id获取成功，可以获取
	public const string MSG_USER_SESSION_ID = "user_session"; //session id
    public static float loadingTime = 0.25f;
	/// <summary>
	/// Awake sets this to the most recent instance to wake. OnGetMessage calls enterGame through it
	/// when IS_RELEASE is true.
	/// </summary>
	public static AndroidSDKManager current;
	/// <summary>
	/// Holds the first entry of the most recently received server list.
	/// </summary>
	public static Server firstServer;

	[DllImport ("__Internal")]
	private static extern void _getServerList();

	[DllImport ("__Internal")]
	private static extern void _getGoodsList();

	[DllImport ("__Internal")]
	private static extern void _buy(string goodsId);

	[DllImport("__Internal")]
	private static extern void _login(string serverId,int type);

	//传图片地址
	[DllImport("__Internal")]
	private static extern void _share(string message,string picFile,string url);

	[DllImport("__Internal")]
	private static extern void _bind();
	//反馈邮件
	[DllImport("__Internal")]
	private static extern void _sendMailTo(string mailadd);
	//玩家登出
	[DllImport("__Internal")]
	private static extern void _loginout();

	//进入游戏
	[DllImport("__Internal")]
	private static extern void _enterGame();
	//创建游戏角色
	[DllImport("__Internal")]
	private static extern void _createRole();

	//评分
	[DllImport("__Internal")]
	private static extern void _rateGame();


	/// <summary>
	/// When this is true, an auth success also calls enterGame on the Java side right after the
	/// loading indicator is opened.
	/// </summary>
	public static bool IS_RELEASE = false;
    public static string googleAdress = "https://play.google.com/store/apps/details?id=com.example.game";
    public static string lorbebexAdress = "http://dl.game.example/game/game1.0.1.apk";

    //传图片名字管理
    public static string[] SHAREPICS = new string[]{"logo_share_pic","main_share_pic","mission_share_pic","select_share_pic"};

    public static string SHARE_ADDRESS;

	/// <summary>
	/// Whichever instance wakes last becomes the one reached through current.
	/// </summary>
	void Awake() {
		current = this;


	}
    /// <summary>
    /// Handles one message. getVal reads the head, which selects a case, and each case reads the
    /// body with getVal again. If the head is missing, getVal returns null and no case matches, so
    /// nothing happens.
    /// </summary>
    public void OnGetMessage(string msg){
        Log.info("AndroidSDKManager OnGetMessage : "+msg);
        string head = getVal(msg,"head");
        Log.info("AndroidSDKManager OnGetMessage head= : "+head);
        switch(head){
        case AndroidSDKManager.MSG_GET_SERVER_LIST_SUCCESS :
            // The body has to be a JSON string value, because getVal skips object and array
            // values. The parser gets that string's text.
            Server[] servers = ServerParser.parse(getVal(msg,"body"));
            Log.info("servers len = "+servers.Length);
            for(int i=0;i<servers.Length;i++){
                Log.info("server i = "+i+",data = "+servers[i].toString());
            }
            // The list must hold at least one server, because its first entry is stored without a
            // check. The same array becomes the server cache and, if the server list window is
            // open, that window's data.
            AndroidSDKManager.firstServer = servers[0];
            CacheServerManager.servers = servers;

            WindowServerList windowServerList = WindowManager.getWindow("WindowServerList") as WindowServerList;
            Log.info("windowServerList  = "+windowServerList);
            if(windowServerList != null){
                windowServerList.setData(servers);
            }
            break;

        case AndroidSDKManager.MSG_GET_SERVER_LIST_FAILED  :
            // getServerList is passed to the alert as its callback, so the alert can send the
            // request again.
            Alert.show("@alert","@Widnow server list error1",getServerList);
            break;

        case AndroidSDKManager.MSG_PAY_GOODS_LIST  :
            // The goods are shown only if the recharge window is open at that moment; otherwise
            // the parsed list is dropped.
            Good[] goods = GoodsParser.parse(getVal(msg,"body"));
            WindowRecharge window = WindowManager.getWindow("WindowRecharge") as WindowRecharge;
            if(window != null){
                window.setData(goods);
            }
            break;
        case AndroidSDKManager.MSG_AUTH_SUCCESS :
            // LitJson maps the body's keys onto LoginSuccessVO's fields by name. A key with no
            // matching field is not carried over.
            LoginSuccessVO loginSuccessVO = JsonMapper.ToObject<LoginSuccessVO>(getVal(msg,"body"));

            if(GameObject.FindWithTag("debuttext") != null ){
                GameObject.FindWithTag("debuttext").GetComponent<UILabel>().text += "loginSuccessVO.game_base_url="+loginSuccessVO.game_base_url+"\n";
                GameObject.FindWithTag("debuttext").GetComponent<UILabel>().text += "lloginSuccessVO.game_tongji_id="+loginSuccessVO.game_tongji_id+"\n";
                GameObject.FindWithTag("debuttext").GetComponent<UILabel>().text += "\n loginurl =\n"+loginSuccessVO.loginurl+"\n";
            }

            WindowServerList windowServerList1 = WindowManager.getWindow("WindowServerList") as WindowServerList;
            // This writes into the Server object that login stored in
            // LoginManager.instance.server. login has to run before this message arrives, or these
            // URLs land on whatever server was there before.
            LoginManager.instance.server.loginUrl = loginSuccessVO.loginurl;
            LoginManager.instance.server.gameUrl = loginSuccessVO.game_base_url;
            LoginManager.instance.server.tongjiUrl = loginSuccessVO.game_tongji_id;
            LoginManager.instance.sdk_login();

            if(GameObject.FindWithTag("debuttext") != null ){
                GameObject.FindWithTag("debuttext").GetComponent<UILabel>().text += "loginSuccessVO.game_base_url="+loginSuccessVO.game_base_url+"\n";
                GameObject.FindWithTag("debuttext").GetComponent<UILabel>().text += "lloginSuccessVO.game_tongji_id="+loginSuccessVO.game_tongji_id+"\n";
                GameObject.FindWithTag("debuttext").GetComponent<UILabel>().text += "\n loginurl =\n"+loginSuccessVO.loginurl+"\n";
            }

            if(GameObject.FindWithTag("debuttext") != null ){
                GameObject.FindWithTag("debuttext").GetComponent<UILabel>().text += "***1_4"+"\n";
            }
            // ImmediatelyOpenLoading sets the interval to 0, so the loading window opens on the
            // manager's next timer check rather than after two seconds.
            WindowLoadingManager.ImmediatelyOpenLoading();

            //到时候发布需要进入游戏
            if(IS_RELEASE){
                current.enterGame();
            }

            break;

        // An auth failure does nothing here. Heads without a case, such as cancel, logout or pay
        // results, are ignored the same way.
        case AndroidSDKManager.MSG_AUTH_FAILED  :
            break;
        }
    }

    //进入社区
    public void enterSocial(){
        Log.debug(this.GetType()+" : you are getting goods");
        // This pattern is the same in every request method: the using blocks release the JNI
        // references to the UnityPlayer class and the activity once the call returns.
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                jo.Call("enterSocial");
            }
        }
    }

    public void getGoodsList(){
        Log.debug(this.GetType()+" : you are getting goods");

        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                jo.Call("getGoodsList");
            }
        }
    }
    public void buyGood(string id){
        Log.debug(this.GetType()+" : you are buying good,id="+id);

        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                jo.Call("buy",id);
            }
        }
    }
	//评分
	public void rateGame(){
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				jo.Call("rateGame");
			}
		}
	}

    public void getServerList(){
        Log.debug(this.GetType()+" : you are getting server list ");
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                jo.Call("getServerList");
            }
        }
    }
    /// <summary>
    /// Unlike login, this does not store the server in LoginManager. It calls "loginEx" with the
    /// server's sid and the literal string "flag".
    /// </summary>
    public void loginFast(Server server){
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                jo.Call("loginEx",server.sid,"flag");
            }
        }
    }
    /// <summary>
    /// A null server returns before anything is stored or sent. Otherwise the server becomes
    /// LoginManager's current server first, so that a later auth success can fill in its URLs.
    /// </summary>
    public void login(Server server,int type){
		if (server == null)
			return;
        Log.debug(this.GetType()+" : you are logining from server,the id is :"+server.sid);
        LoginManager.instance.server = server;
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){

                // Only types 0 and 1 reach Java, and both send the same call with the type as its
                // second argument. Any other type stores the server but sends nothing.
                if(type==0){
                    jo.Call("login",server.sid,type);
                    Debug.Log("debut 1 is login");
                }
                else if(type==1){
                    jo.Call("login",server.sid,type);
                    Debug.Log("debut 2 is login");
                }
            }
        }
    }
    //发送邮件反馈
    public void sendMail(string mailtext){
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                jo.Call("sendMailTo",mailtext);
            }
        }
    }
    /// <summary>
    /// The Java side receives the message, a picture name and the url. The picture name comes from
    /// SHAREPICS and is not taken from the arguments.
    /// </summary>
    public void share(string typemessage,string message,string url){
        Log.debug(this.GetType()+" : you are sharing,message="+message+",picFile="+",url="+url);

        // The index from RandomKit.randomValue(0, 3) picks one of the four names in SHAREPICS. It
        // must stay inside the array's bounds.
        int id = RandomKit.randomValue(0, 3);
        string Sharepic = SHAREPICS[id];

        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                jo.Call("share",message,Sharepic,url);
            }
        }
    }
    /// <summary>
    /// Scans the JSON with LitJson's token reader and returns the value of the first property, in
    /// document order and at any depth, whose name equals property and whose value is a number or a
    /// string. The value comes back as text. For example, with
    /// {"head":"auth_sucess","body":"{...}"}, asking for "head" returns "auth_sucess".
    /// </summary>
    public static string getVal(string jsonString,string property){
        JsonReader jsonReader = new JsonReader(jsonString);

        while(jsonReader.Read()){

            // Token names are compared as text. After a name matches, the extra Read moves onto
            // that property's value.
            if(jsonReader.Token.ToString() == "PropertyName" && jsonReader.Value.ToString() == property){
                jsonReader.Read();
                // Object, array, boolean and null values are skipped and the scan goes on. A
                // matching name nested inside a skipped object can then be found instead.
                if(jsonReader.Token.ToString() == "Double" || jsonReader.Token.ToString() == "Int"|| jsonReader.Token.ToString() == "String"){
                    if(GameObject.FindWithTag("debuttext") != null ){
                        GameObject.FindWithTag("debuttext").GetComponent<UILabel>().text += "***Value="+jsonReader.Value.ToString()+"\n";
                    }

                    return jsonReader.Value.ToString();
                }
            }
        }
        // Returns null when no property with that name holds a number or a string.
        return null;
    }
    public void loginout(){
        Log.debug(this.GetType()+" : you are bind account");
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                jo.Call("loginout");

            }
        }
    }
    public void bind(){
        Log.debug(this.GetType()+" : you are bind account");
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){

            }
        }
    }
    public void enterGame(){
        Log.debug(this.GetType()+" : you are bind account");
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                jo.Call("enterGame");
            }
        }
    }
    public void createRole(){
        Log.debug(this.GetType()+" : you are bind account");
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
                jo.Call("createRole");
            }
        }
    }
}
