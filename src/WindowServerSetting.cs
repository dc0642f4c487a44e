/*
 * Server-selection and account window: init reads the cached server list, and begin and update
 * rebuild a grid of server boxes from it. Scene change events switch between the recent and
 * all-servers tabs, record a chosen server as the last one, or log out. getServerBySid turns a
 * stored sid into a Server object.
 */
using System;
using UnityEngine;

public class WindowServerSetting : NGUI_windowBase,ActionListener
{

	public const int MAX_ELEMENT = 20;
	
	public UIDraggablePanel content;

	public UITable grid;

    Server _currentServer=null;

    Server[] _servers=null;

    public WindowServerListBox oldServerValue;

    public GameObject record;//我曾经登录过的按钮


    public GameObject allserver;//所有服务器按钮



	private int _index = 0;
	public override void init ()
	{
		base.init();
		SceneManager.instance.getScene().addListener(this);
        // Read once at init; update rebuilds from this field without reading CacheServerManager
        // again.
        _servers = CacheServerManager.servers;
    }

	protected override void begin ()
	{
		base.begin();
		update();
	}

	public override void update ()
	{
		clearGrids();
		buildGrids();
	}

	public override void change (object source, int type)
	{
		base.change(source, type);
        // The two tab buttons are told apart by their GameObject name.
        if (type == 14) //切换页卡
        {

            NGUI_buttonBase _button = (NGUI_buttonBase)source;

            if (_button.gameObject.name == "button1")
            {
                record.SetActive(true);
                allserver.SetActive(false);
            }
            else if (_button.gameObject.name == "button2")
            {
                record.SetActive(false);
                allserver.SetActive(true);
            }
            
            

        }
        else if (type == 3053)
        {
            NGUI_buttonBase _button = source as NGUI_buttonBase;
            Server server = _button.data as Server;
            _currentServer = server;
            // The chosen sid is saved as the last server, and its name is looked up through
            // getServerBySid before the header box is refreshed.
            CacheServerManager.save(server.sid);
            Server server2 = getServerBySid(server.sid);

            CacheServerManager.setserverName(server2.name);

            oldServerValue.setData(_currentServer);
        }
        else if (type == 3074)
        {
            loginout();
        }

    }

    void loginout()
    {
        // Stops the login services and both TCP objects, then returns to the login scene unless it
        // is already showing.
        LoginManager.instance.dispose();
        AndroidSDKManager.current.loginout();
        TcpManager.instance.Dispose();
        TcpManager.connect.Dispose();
        if (!SceneManager.instance.compareScene("SceneLogin"))
        {
            SceneManager.run("SceneLogin");
        }
    }

	public void action(ActionEvent actionEvent){
		string p = (string)actionEvent.action;
		
		
	}

	void clearGrids(){
		TransformKit.destroyImmediateChilds(grid.transform);
	}

	void buildGrids(){
        // With no servers the grid stays empty.
        if (_servers==null ||_servers.Length<=0)
		{
			return ;
		}
        Log.info("servers len = "+ _servers.Length);
        for (int i = 0; i < _servers.Length; i++)
        {
            Log.info("server i = " + i + ",data = " + _servers[i].name);
        }

        /** 获取最后登录的某个服务器 */
        string lastServer = CacheServerManager.getLastServer();
   
        // The header shows the last-used server; an unknown sid falls back to the last list entry.
        _currentServer = getServerBySid(lastServer);

        CacheServerManager.setserverName(_currentServer.name);
        oldServerValue.setData(_currentServer);

        lastServer = CacheServerManager.getLastServer();
        Server _lastServer = getServerBySid(lastServer);

        string oldlist = CacheServerManager.getOldLastServer();

        if (!oldlist.Equals("-1"))
        {
            Server oldServer = getServerBySid(oldlist);
        }

        oldServerValue.gameObject.GetComponent<NGUI_buttonBase>().data = _currentServer;
        // Paging: with MAX_ELEMENT 20 and 45 servers, _index 0 shows entries 0–19 and _index 2
        // shows 40–44, because lastIndex is clamped to the list length.
        int firstIndex = _index * MAX_ELEMENT;
		
		int lastIndex = (_index + 1) *  MAX_ELEMENT ;
		
		lastIndex = lastIndex > _servers.Length ? _servers.Length : lastIndex;


       for(int i = firstIndex ; i < lastIndex ; i++){
			GameObject box = ResourceManager.instance.creatGameObject("scenes/windows/serverlist/WindowServerListBox");
			
			box.transform.parent = grid.transform;
			box.transform.localScale = Vector3.one;
			box.transform.localPosition = Vector3.zero;
			// Each box joins the grid and the drag panel, and its Server is stored on both the box
			// and its button, so change can read it from the clicked button.
			box.GetComponent<UIDragPanelContents>().draggablePanel = content;

            box.GetComponent<WindowServerListBox>().setData( _servers[i] );

            box.GetComponent<WindowServerListBox>().button.data = _servers[i];

           
		}

		
		
		// Asks the table to lay out the new children.
		grid.repositionNow = true;
    }
    

    /// <summary>
    /// 根据Sid，获取相应的游戏区
    /// </summary>
    /// <param name="sid"></param>
    /// <returns></returns>
    Server getServerBySid(string sid)
    {
        // Starts from the last entry so that an unmatched sid still returns a server. The loop has
        // no break, so the last match wins, and an empty array throws here.
        Server server = _servers[_servers.Length - 1];


        for (int i=0;i<_servers.Length;i++)
        {
            if (_servers[i].sid == sid)
            {
                server = _servers[i];
            }
        }

        return server;
    }
    public override void OnDestroy ()
	{
		base.OnDestroy();
		// Unregisters from the scene it registered with in init.
		SceneManager.instance.getScene().removeListener(this);
	}

	
}
