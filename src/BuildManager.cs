using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lazily created singleton that sends build add, upgrade, remove and queue requests. It applies
/// the server replies to the player's manor and notifies its listeners.
/// </summary>
public class BuildManager : ActionListener {
	
//	                          	相对坐标系     世界坐标系
	public static int[][] BUILD_POSITION_OFFSET = {	
						new int[]{ 20, 2, 20, 0 },
						new int[]{ 10, 9, 6, 0 },
						new int[]{ 12, 2, 19, 2004 },
						new int[]{ 13, 1, 19, 2005 },
						new int[]{ 13, 1, 21, 2006 },
						new int[]{ 11, 1, 26, 2007 },
						new int[]{ 6, 1, 24, 2008 },
						new int[]{ 17, 1, 24, 2008 },
						new int[]{ 13, 2, 10, 2009 },
						new int[]{ 19, 2, 11, 2010 },
						new int[]{ 17, 2, 2, 2011 },
	};

	private static int[] FUNCTION_BUILDS_SIDS = {
		1, 2, 4, 5, 
		3, 6, 7, 13,
		2, 18, 19, 14,
	};

	private BuildManager() {
		listeners = new ChangeListenerList();
	}
	
	private static BuildManager _instance;

    private ChangeListenerList listeners;

    private List<BuildViewVO> buildViewVOList = new List<BuildViewVO>();
	
	public BuildView selectView;

    public NGUI_windowBase window;

    public void addListener(ChangeListener listener)
    {
        listeners.addListener(listener);
    }

    public void removeListener(ChangeListener listener)
    {
        listeners.removeListener(listener);
    }
	
	public static BuildManager instance {
		get { 
			if(_instance == null) {
				_instance = new BuildManager();
			}
			return _instance;
		}
	}


    /// <summary>
    /// Appends one BuildViewVO per row to the singleton's list. Calling it more than once adds
    /// duplicate entries.
    /// </summary>
    private static void addBuildViewVO(int[][] s)
    {
        for (int i = 0; i < s.Length; i++)
        {
            BuildViewVO pointInfo = new BuildViewVO(s[i]);
            instance.buildViewVOList.Add(pointInfo);
        }
    }

	/// <summary>
	/// Throws if index is outside the list.
	/// </summary>
	public BuildViewVO getPoints(int index) 
    {
		return buildViewVOList[index];
	}

    /// <summary>
    /// Returns the first view whose fixed sid and index both match, or null. Every entry must have
    /// a non-null view, or the comparison throws.
    /// </summary>
    public BuildView getBuildView(int fixsid, int fixindex)
    {
        for (int i = 0; i < buildViewVOList.Count; i++)
        {
            if (fixsid ==buildViewVOList[i].view.fixedSid &&
                 fixindex ==buildViewVOList[i].view.fixedIndex)
            {
                return buildViewVOList[i].view;
            }
        }
        return null;
    }

    public List<BuildViewVO> getAllBuildViewVO()
    {
        return buildViewVOList;
    }

    /// <summary>
    /// Runs the local check first and sends request 1002 only when it returns 0. The sid is stored
    /// on the event so the reply handler can charge the matching cost. Any nonzero code shows a tip
    /// containing that code.
    /// </summary>
    public void addBuild(int sid, int index)
    {
        Log.debug("addBuild Build : [sid=" + sid + ",index=" + index + "]");

        Build build = Build.factory.getSample(sid) as Build;
        int type = Build.getBuildType(sid);

        int errorCode = -1;
        if (type == Build.FUNCTIONBUILD_TYPE)
        {
            errorCode = Player.self.getManorBases().checkAddFunctionBuild(build, sid, index, type, Player.self);
        }
        else
        {
            errorCode = Player.self.getManorBases().checkAddResourceVariableBuild(build, sid, index, type, Player.self);
        }

        string message = string.Empty;
        if(errorCode == 0)
        {
            WindowLoadingManager.OpenLoading();
            ByteBuffer bb = new ByteBuffer();	
            bb.writeByte(SceneCityPortDef.ADD_BUILD);	 
            bb.writeShort(sid);
            bb.writeByte(index);

            Log.debug("sid=" + sid + ",index=" + index + ",type=" + type);
            ActionEvent action = new ActionEvent(this, "addBuild");
            action.setTemp(sid);

            DataAccessHandler.instance.access(TcpManager.connect, 1002, bb, action);
        }
        else
        {
            message = "@create build error,error" + errorCode;
        }

        if(errorCode != 0)
        {
            Tips.show(message);
        }
    }

    /// <summary>
    /// Closes the window as soon as the request is sent or rejected, without waiting for the server
    /// reply.
    /// </summary>
    public void addBuild(int sid, int index, string windowName)
    {
        addBuild(sid, index);
        WindowManager.closeWindow(windowName, true);
    }

    /// <summary>
    /// 城市升级队列 去除升级任务
    /// </summary>
    /// <param name="task">Build LevelUp Task</param>
    public void removeLevelUpTask(BuildLevelUpTask task)
    {
        // The boolean false is written between the command byte and the task sid; the reply is
        // handled under "removeBuildLevelUpTask".
        WindowLoadingManager.OpenLoading();
        ByteBuffer bb = new ByteBuffer();
        bb.writeByte(QueueAccessPortDef.REMOVE_TASK);
        bb.writeBoolean(false);
        bb.writeInt(task.getSid());

        ActionEvent action = new ActionEvent(this, "removeBuildLevelUpTask");
        action.setTemp(task);
        DataAccessHandler.instance.access(TcpManager.connect, 1009, bb, action);
    }

    /// <summary>
    /// No sid is attached to the event; on success the reply handler reads the sid and index from
    /// selectView instead, so selectView must point at the building being removed.
    /// </summary>
    public void removeBuild(int sid, int index)
    {
        Log.debug("Remove Build : [sid=" + sid + ",index=" + index + "]");

        int type = Build.getBuildType(sid);

        int errorCode = Player.self.getManorBases().checkDeleteBuild(type, index, sid, Player.self);

        string message = string.Empty;
        if(errorCode == 0)
        {
            WindowLoadingManager.OpenLoading();
            ByteBuffer bb = new ByteBuffer();	
            bb.writeByte(SceneCityPortDef.DELETE_BUILD);
            bb.writeShort(sid);
            bb.writeByte(index);

            ActionEvent action = new ActionEvent(this, "removeBuild");
            DataAccessHandler.instance.access(TcpManager.connect, 1002, bb, action);
        }
        else
        {
            message = "@delete build error,error" + errorCode;
        }

        if(errorCode != 0)
        {
            Tips.show(message);
        }
    }

    public void removeBuild(int sid, int index, string windowName)
    {
        removeBuild(sid, index);
        WindowManager.closeWindow(windowName, true);
    }


    /// <summary>
    /// As with removal, the reply handler takes the sid and index from selectView, not from these
    /// arguments.
    /// </summary>
    public void levelUp(int sid, int index)
    {
        Log.debug("LevelUp Build : [sid=" + sid + ",index=" + index + "]");

        int type = Build.getBuildType(sid);

        int errorCode = Player.self.getManorBases().checkUpLevelBuild(type, index, sid, Player.self);

        string message = string.Empty;
        if(errorCode == 0)
        {
            WindowLoadingManager.OpenLoading();
            ByteBuffer bb = new ByteBuffer();	
            bb.writeByte(SceneCityPortDef.LEVELUP_BUILD);
            bb.writeShort(sid);
            bb.writeByte(index);

            ActionEvent action = new ActionEvent(this, "levelUp");
            DataAccessHandler.instance.access(TcpManager.connect, 1002, bb, action);
        }
        else
        {
            message = "@upLevel build error,error" + errorCode;
        }

        if(errorCode != 0)
        {
            // Upgrade failures use an alert dialog, while add and remove failures use a tip.
            Alert.show("@alert",message);
        }
    }

    /// <summary>
    /// Stores the window so a successful reply calls its update method. The field is never cleared
    /// here, so later upgrades also refresh it.
    /// </summary>
    public void levelUp(int sid, int index, NGUI_windowBase window)
    {
        this.window = window;
        levelUp(sid, index);
    }

    public void levelUp(int sid, int index, string windowName)
    {
        levelUp(sid, index);
        WindowManager.closeWindow(windowName,true);
    }

    public int getFixedSid(int index)
    {
        return FUNCTION_BUILDS_SIDS[index];
    }

	/// <summary>
	/// Success handlers close the loading indicator, apply costs or queue changes, and then raise a
	/// change: 54 for add, 55 for level up, 53 for remove, 57 for task removal. On failure the
	/// loading indicator is not closed here; the error is passed to NetErrorManager. After any
	/// action, update re-indexes the buildings and refreshes their views.
	/// </summary>
	public void action(ActionEvent actionEvent) {

        string action = (string)actionEvent.action;

        if (action == "addBuild")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                Tips.show("@create build success");
                // The sid was stored as the event's temp value when the request was sent.
                int sid = int.Parse(actionEvent.getTemp().ToString());
                Build build = Build.factory.getSample(sid) as Build;
                Log.debug("sid=" + sid);
                int type = Build.getBuildType(sid);
                if(type == Build.FUNCTIONBUILD_TYPE)
                {
                    Player.self.getManorBases().decrFunctionBuildCost(build);
                }
                else
                {
                    Player.self.getManorBases().decrResourceVariableBuildCost(build); 
                }

                ByteBuffer bb = (ByteBuffer)actionEvent.parameter;
                // The reply payload is the new build queue, read into the player's queue.
                Player.self.getManorBases().getBuildQueue().bytesRead(bb);
                listeners.change(this, 54);
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;                
                // e is null if the parameter is not a DataAccessException, and then e.Message
                // throws.
                Log.error("Add build error ,message=" + e.Message,e);
				NetErrorManager.Instance.NetErrorPrograss(e);
            }



        }
        else if (action == "levelUp")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                Tips.show("@LevelUp Build Success");

                int sid     = selectView.GetComponent<BuildView>().fixedSid;
                int index   = selectView.GetComponent<BuildView>().fixedIndex;
                int type    = Build.getBuildType(sid);

                Player.self.getManorBases().decrUpLevelBuildCost(type, index, sid, Player.self);

			    ByteBuffer bb = (ByteBuffer)actionEvent.parameter;
			    Player.self.getManorBases().getBuildQueue().bytesRead(bb);
                if (window != null)
                {
                    window.update();
                }
                
			    listeners.change(this, 55);
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("LevelUp build error ,message=" + e.Message,e);
				NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
        else if (action == "removeBuild")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                Tips.show("@WindowDTitle6");
                int sid = selectView.GetComponent<BuildView>().fixedSid;
                int index = selectView.GetComponent<BuildView>().fixedIndex;
                int type = Build.getBuildType(sid);
                //删除 Player中和Manor中的Build
                Player.self.getManorBases().deleteBuild(type, index, sid, Player.self);
                listeners.change(this, 53);
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Add build error ,message=" + e.Message,e);
				NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
        else if (action == "removeBuildLevelUpTask")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                BuildLevelUpTask task = actionEvent.getTemp() as BuildLevelUpTask;
                Player.self.getManorBases().getBuildQueue().removeTask(task.getSid(),Player.self);
                listeners.change(this, 57);
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("removeBuildLevelUpTask error ,message=" + e.Message,e);
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }

        update();
    }
    /// <summary>
    /// Get the Build from Player's ManorBases Use the sid and index.
    /// if the Build is not find in the ManorBases, the function will return a new Build.
    /// </summary>
    /// <param name="sid">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <param name="index">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <returns>
    /// A <see cref="Build"/>
    /// </returns>
    public Build getBuild(int sid, int index)
    {
        // Only function builds get a new sample when the slot is empty: level 1 for sid 14, level
        // 0 for all others. Resource builds return null for an empty slot, as does an unknown
        // type.
        int type = Build.getBuildType(sid);
        ManorBases manorBase = Player.self.getManorBases();
        Build build = null;
        if (type == Build.FUNCTIONBUILD_TYPE)
        {
            build = manorBase.getFunctionBuild(index);
            if (build == null) 
            {
                build = Build.factory.newSample(sid) as Build;
                //除了城堡为1外，其他的都为0
                if (sid == 14)
                    build.setLevel(1);
                else
                    build.setLevel(0);
                build.setIndex(index);
            }
        }
        else if (type == Build.RESOURCEVARIABLEBUILD_TYPE)
        {
            build = manorBase.getResourceVariableBuild(index);
        }
        else if (type == Build.RESOURCEFIXEDBUILD_TYPE)
        {
            build = manorBase.getResourceFixedBuild(index);
        }
        return build;
    }
    /// <summary>
    /// Get the function build from Player's ManorBase.
    /// </summary>
    /// <param name="sid">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <returns>
    /// A <see cref="Build"/>
    /// </returns>
    public Build getFunctionBuild(int sid)
    {
        // Returns the first non-null function build with this sid, or null if the sid is not a
        // function build type or none is found.
        int type = Build.getBuildType(sid);
        ManorBases manorBase = Player.self.getManorBases();
        if (type == Build.FUNCTIONBUILD_TYPE)
        {
            Build[] builds = manorBase.getFunctionBuilds();
            for (int i = 0; i < builds.Length; i++) {
	            if (builds[i] == null)
                    continue;
	            if(builds[i].getSid() == sid)
		            return builds[i];
            } 
        }
        return null;
    }
    /// <summary>
    /// Get the resource variable build from Player's ManorBase.
    /// </summary>
    /// <param name="index">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <returns>
    /// A <see cref="Build"/>
    /// </returns>
    public Build getResourceVariableBuild(int index)
    {
        ManorBases manorBase = Player.self.getManorBases();
        return manorBase.getResourceVariableBuild(index);
    }
    /// <summary>
    /// Get the resource fixed build from Player's ManorBase.
    /// </summary>
    /// <param name="index">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <returns>
    /// A <see cref="Build"/>
    /// </returns>
    public Build getFiexedResource(int index)
    {
        ManorBases manorBase = Player.self.getManorBases();
        return manorBase.getResourceFixedBuild(index);
    }
    
    /// <summary>
    /// Function builds come first, then resource variable builds, then resource fixed builds. Empty
    /// slots are skipped.
    /// </summary>
    public List<Build> getBuilds()
    {
        ManorBases manorBase = Player.self.getManorBases();

        List<Build> builds = new List<Build>();

        for(int i = 0; i < manorBase.getFunctionBuilds().Length ; i ++)
        {
            if(manorBase.getFunctionBuilds()[i] != null)
            {
                builds.Add(manorBase.getFunctionBuilds()[i]);
            }
        }

        for(int i = 0; i < manorBase.getResourceVariableBuilds().Length ; i ++)
        {
            if(manorBase.getResourceVariableBuilds()[i] != null)
            {
                builds.Add(manorBase.getResourceVariableBuilds()[i]);
            }
        }

        for(int i = 0; i < manorBase.getResourceFixedBuilds().Length ; i ++)
        {
            if(manorBase.getResourceFixedBuilds()[i] != null)
            {
                builds.Add(manorBase.getResourceFixedBuilds()[i]);
            }
        }
        return builds;
    }

    /// <summary>
    /// Keeps each build's stored index equal to its slot in its array, so lookups by index stay
    /// consistent.
    /// </summary>
    public void updateIndex()
    {
        ManorBases manorBase = Player.self.getManorBases();

        for (int i = 0; i < manorBase.getFunctionBuilds().Length; i++)
        {
            if (manorBase.getFunctionBuilds()[i] != null)
            {
                manorBase.getFunctionBuilds()[i].setIndex(i);
            }
        }

        for (int i = 0; i < manorBase.getResourceVariableBuilds().Length; i++)
        {
            if (manorBase.getResourceVariableBuilds()[i] != null)
            {
                manorBase.getResourceVariableBuilds()[i].setIndex(i);
            }
        }

        for (int i = 0; i < manorBase.getResourceFixedBuilds().Length; i++)
        {
            if (manorBase.getResourceFixedBuilds()[i] != null)
            {
                manorBase.getResourceFixedBuilds()[i].setIndex(i);
            }
        }
    }

    /// <summary>
    /// Returns Vector3.zero when no row matches the sid.
    /// </summary>
    public static Vector3 getPosionOffset(int sid)
    {
        for (int i = 0; i < BUILD_POSITION_OFFSET.Length; i++)
        {
            if (BUILD_POSITION_OFFSET[i][3] == sid)
            {
                return new Vector3(BUILD_POSITION_OFFSET[i][0], BUILD_POSITION_OFFSET[i][1], BUILD_POSITION_OFFSET[i][2]);
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Views that are null are skipped.
    /// </summary>
    public void update()
    {
        updateIndex();

        for (int i = 0; i < buildViewVOList.Count; i++)
        {
            if (buildViewVOList[i].view != null)
            {
                buildViewVOList[i].view.update();
            }
        }
    }

}
