/*
 * Shows a paged list of game servers and lets the player pick one before entering the game. On
 * begin, a release build asks the Android SDK for the list; any other build loads a local JSON
 * file whose reply reaches loaded, which parses the "body" field into _servers, shares the array
 * with CacheServerManager and rebuilds the grid. Tab buttons split the list into pages of
 * MAX_ELEMENT entries, and the active tab's position becomes _index for buildGrids. Button events
 * arrive in change as numeric codes, which store the chosen server in _currentServer and
 * CacheServerManager and switch between the list panel and the enter-game panel.
 */
using UnityEngine;
using System;
using System.Text;

public class WindowServerList : NGUI_windowBase
{
    /// <summary>
    /// Page size shared by the tab labels in begin and the slice in buildGrids, so changing it
    /// moves both together.
    /// </summary>
    public const int MAX_ELEMENT = 20;

    public UIDraggablePanel content;

    /// <summary>
    /// Static, so every instance shares one value; it is read only by the release-build branch for
    /// code 3058.
    /// </summary>
    public static string mailAddress;
    
    public UITable grid;

    public NGUI_TapContentBase TitleGroup;

    public GameObject serverListPanel;

    public GameObject selectButtonPanel;

    public UILabel currentServerLabel;
    //the last used server info.
    public WindowServerListBox oldServerValue;

	//two servers
	public WindowServerListBox twoServerValue;

    //current _sid
    private Server _currentServer;
    /// <summary>
    /// Null until loaded or setData supplies a list; buildGrids returns at once while it is null or
    /// empty.
    /// </summary>
    private Server[] _servers;
    //current button idx
    private int _index;
	
    private string testPath = "config/test/server_list.json";

    public GameObject record;
    public GameObject allserver;

    public WindowServerList()
    {

    }

    public override void init()
    {
        base.init();
        // Registration is what routes button codes into change; OnDestroy removes the listener
        // again.
        SceneManager.instance.getScene().addListener(this);
    }

    protected override void begin()
    {
        base.begin();
        
        if (AndroidSDKManager.IS_RELEASE)
        {
            // This class receives no list from this call; setData is its other way to accept a
            // server array.
            AndroidSDKManager.current.getServerList();
        }
        else
        {
            // loaded receives both the "done" and the "error" outcome of this request.
            ResourceManager.instance.loadFile(testPath, loaded);
        }

        for (int i = 0; i < TitleGroup.tapButtonList.Length; i++)
        {
            // Labels each tab with its 1-based range, whatever the list length: with MAX_ELEMENT
            // 20, tab 0 reads "1 ~ 20" and tab 2 reads "41 ~ 60".
            TitleGroup.tapButtonList[i].textLabel.text = (i * WindowServerList.MAX_ELEMENT + 1).ToString() + " ~ " + ((i + 1) * WindowServerList.MAX_ELEMENT).ToString();
        }
    }

    public override void OnTapUpdate()
    {
        base.OnTapUpdate();
        for (int i = 0; i < TitleGroup.tapButtonList.Length; i++)
        {
            // The first active tab wins and the early return keeps to one rebuild; with no active
            // tab, _index keeps its old value and nothing is rebuilt.
            if (TitleGroup.tapButtonList[i].IsActiveTapPage)
            {
                this._index = i;
                this.update();
                return;
            }
        }
    }

    public override void update()
    {
        base.update();
        // Clearing first stops boxes from an earlier page stacking under the new ones.
        clearGrids();
        buildGrids();
    }

    private void loaded(ActionEvent actionEvent)
    {
        string action = actionEvent.action as string;
        Loader source = actionEvent.source as Loader;

        if (action == "done")
        {
            byte[] bytes = null;

            // A FileLoader hands over its bytes directly, while a WWWLoader hands them over
            // through its WWW object.
            if (source is FileLoader)
            {

                FileLoader loader = (source as FileLoader);
                bytes = loader.getBytes();
            }
            else if (source is WWWLoader)
            {
                WWWLoader loader = (source as WWWLoader);
                bytes = loader.getWWW().bytes;
            }

            String jsonstr = System.Text.Encoding.UTF8.GetString(bytes);

            // Only the "body" field of the JSON text reaches the parser.
            _servers = ServerParser.parse(AndroidSDKManager.getVal(jsonstr, "body"));
            
            // The cache is assigned before the null check, so a failed parse also leaves the
            // cached list null.
            CacheServerManager.servers = _servers;
            // A list that did not parse is null; ServerParser has alerted it.
            if (_servers == null) return;
            AndroidSDKManager.firstServer = _servers[0];
            this.update();
        }
        else if (action == "error")
        {
            Log.error("loadFile error,file=" + source.getUrl() + ",message=" + actionEvent.parameter, null);
        }
    }

    private void clearGrids()
    {
        TransformKit.destroyImmediateChilds(grid.transform);
    }

    private void buildGrids()
    {
        if (_servers == null || _servers.Length <= 0)
        {
            return;
        }

        Log.info("servers len = " + _servers.Length);
        for (int i = 0; i < _servers.Length; i++)
        {
            Log.info("server i = " + i + ",data = " + _servers[i].name);
        }

		// getServerBySid falls back to the last list entry when no sid matches, so the label
		// always gets a server from a non-empty list.
		string newServerSid = CacheServerManager.getLastServer();
		_currentServer = getServerBySid(newServerSid);
		currentServerLabel.text = Translator.trans("window_serverlistName", _currentServer.name);
		CacheServerManager.setserverName(_currentServer.name);


		//init oldServerValue to the new server
		oldServerValue.setData(_currentServer);


        newServerSid = CacheServerManager.getLastServer();
		Server newserve = getServerBySid(newServerSid);

		// "-1" marks that there is no earlier server; in that case the second slot repeats the
		// current one.
		string oldsid = CacheServerManager.getOldLastServer();

		if (!oldsid.Equals("-1")) {
			Server oldserver=getServerBySid(oldsid);
			twoServerValue.setData(oldserver);
		}else{
			twoServerValue.setData(_currentServer);
		}

        // The Server stored on the button is what change reads back from the click source for code
        // 3053.
        this.oldServerValue.gameObject.GetComponent<NGUI_buttonBase>().data = _currentServer;

        // Page slice: with 45 servers and _index 2, start is 40 and end 60 is clamped to 45, so
        // five boxes are built.
        int start = _index * MAX_ELEMENT;
        int end = (_index + 1) * MAX_ELEMENT;
        end = end > _servers.Length ? _servers.Length : end;
        for (int i = start; i < end; i++)
        {
            // Each box is parented to grid, so the next clearGrids destroys it.
            GameObject obj = ResourceManager.instance.creatGameObject("scenes/windows/serverlist/WindowServerListBox");
            obj.transform.parent = grid.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            // Lets dragging a box scroll the content panel.
            obj.GetComponent<UIDragPanelContents>().draggablePanel = content;
            obj.GetComponent<WindowServerListBox>().setData(_servers[i]);
            obj.GetComponent<WindowServerListBox>().button.data = _servers[i];
        }
        // Asks the UITable to lay out the new children.
        this.grid.repositionNow = true;
    }

    public void setData(Server[] servers)
    {
        // _index is kept, so the same page is rebuilt; if the new list is shorter, start can pass
        // end and the page comes out empty.
        this._servers = servers;
        this.update();
    }

    public override void change(System.Object source, int type)
    {
        if (type == 3053)
        {
            // The source must be the button whose data buildGrids set to a Server.
            Server sl_server = (source as NGUI_buttonBase).data as Server;
            this._currentServer = sl_server;

            changePanel(1);

            // Persisting the sid makes the next buildGrids treat this server as current.
            CacheServerManager.save(sl_server.sid);

            Server newServer = getServerBySid(sl_server.sid);
            
            CacheServerManager.setserverName(newServer.name);
        }
        else if (type == 3070)
        {
            changePanel(1);
        }
        else if (type == 3055)
        {
            if (AndroidSDKManager.IS_RELEASE)
            {
                // Same flow as code 3057, but login receives 0 where that branch passes 1.
                AndroidSDKManager.current.login(_currentServer, 0);
            }
            else
            {
                // Outside release builds, the login window replaces this one.
                WindowManager.openWindow("WindowLogin");
                WindowManager.closeWindow(name, true);
            }

        }
        else if (type == 3056)
        {
            changePanel(0);
        }
        else if (type == 3057)
        {
            if (AndroidSDKManager.IS_RELEASE)
            {
                AndroidSDKManager.current.login(_currentServer, 1);
            }
            else
            {
                WindowManager.openWindow("WindowLogin");
                WindowManager.closeWindow(name, true);
            }
        }
        else if (type == 3058)
        {
            if (AndroidSDKManager.IS_RELEASE)
            {
                // Does nothing outside release builds.
                AndroidSDKManager.current.sendMail(WindowServerList.mailAddress);
            }
        }
		else if (type == 3071) {

			if (AndroidSDKManager.IS_RELEASE)
			{
				// LoginManager gets the server before the SDK fast login starts.
				LoginManager.instance.server=_currentServer;
				AndroidSDKManager.current.loginFast(_currentServer);
							
			}
		}
        else if (type == 116)
        {
            // Same panel switch as changePanel(1), but without refreshing the server label.
            this.selectButtonPanel.SetActive(true);
            this.serverListPanel.SetActive(false);
        }
        else if (type == 14)
        {
            // A direct cast, so the source must be an NGUI_buttonBase; the buttons are told apart
            // by GameObject name.
            NGUI_buttonBase btn = (NGUI_buttonBase)source;
            if (btn.gameObject.name == "button1")
            {
                // Clicking the tab that is already showing changes nothing.
                if (NGUITools.GetActive(record))
                {
                    return;
                }
                else
                {
                    record.SetActive(true);
                    allserver.SetActive(false);
                }
            }
            else if (btn.gameObject.name == "button2")
            {
                if (NGUITools.GetActive(allserver))
                {
                    return;
                }
                else
                {
                    record.SetActive(false);
                    allserver.SetActive(true);
                }
            }
        }
    }

    /**
     *  index 0 :show the window for select the sever
     *  index 1 :show the window for enter game or change-sever
     */
    private void changePanel(int index)
    {
        // Any other index leaves both panels as they are but still refreshes the label.
        if (index == 0)
        {
            this.serverListPanel.SetActive(true);
            this.selectButtonPanel.SetActive(false);
        }
        else if (index == 1)
        {
            this.serverListPanel.SetActive(false);
            this.selectButtonPanel.SetActive(true);
        }

        if (_currentServer != null)
        {
            this.currentServerLabel.text = Translator.trans("window_serverlistName", _currentServer.name);
        }
    }

    private Server getServerBySid(string sid)
    {
        // Starts from the last entry as the fallback, so _servers must be non-empty; the loop does
        // not stop at a match, so among duplicate sids the last one wins.
        Server ret = _servers[_servers.Length - 1];
        for (int i = 0; i < _servers.Length; i++)
        {
            if (_servers[i].sid == sid)
            {
                ret = _servers[i];
            }
        }
        return ret;
    }


	public override void OnDestroy(){
		base.OnDestroy ();
		SceneManager.instance.getScene().removeListener(this);
	}
}
