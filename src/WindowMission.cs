/*
 * Lets the player browse missions by chapter and part. init registers with the scene as a
 * listener, wires the previous/next buttons and the centring callback, and builds one box per
 * chapter. It then jumps to the highest open chapter, lists that chapter's open parts and hides
 * WindowUI. curIndex is the chapter index shared by the radio sprites, the part list, the scroll
 * position and award requests, so each handler that changes it also redraws the sprites and the
 * part list. Part clicks open the task window, and award clicks send a request whose reply arrives
 * in action.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowMission : NGUI_windowBase , ActionListener
{
    public UISprite[] sps;
    public GameObject content;

    public GameObject missionContent;
    public UIEventListener nextMission;
    public UIEventListener preMission;

    public GameObject guideMissionTarget;
    public GameObject guideCloseTarget;

    public UIScrollBar scrollBar;//guide

    public GameObject[] chapterObjs;

    public UIDraggablePanel dragPanel;

    /// <summary>
    /// The current chapter, 0 at first. It is the first index into missions and into the chapter
    /// list.
    /// </summary>
    private int curIndex;
    private Mission[][][] missions;
    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        nextMission.onClick = nextMissionHandle;
        preMission.onClick = preMissionHandle;
        missionContent.GetComponent<UICenterOnChild>().onFinished = onFinished;
        // missions and MissionManager's chapter list are indexed by the same chapter number, so
        // both must have the same order and length.
        missions = MissionManager.getMissions();

        initChapterData();

        // changeMission runs before initMissionData so that the part list is built for the chosen
        // chapter.
        int index = getMaxOpenIndex();
        changeMission(index);
        initMissionData();

        if (scrollBar != null)
        {
            scrollBar.callBackf = new CallBackF(setCurrentSprite);
        }

        GameObject obj = WindowManager.instance.getShowWindow("WindowUI");
        // WindowUI is hidden while this window is open; getShowWindow must return it for this line
        // to work.
        obj.SetActive(false);
    }
    protected override void begin()
    {
    }
    private void initChapterData()
    {
        // Boxes are named by chapter index and laid out by the UIGrid on its next update.
        TransformKit.destroyChilds(missionContent.transform);
        List<ChapterMission> chapterInfoList = MissionManager.getChapterList();
        chapterObjs = new GameObject[chapterInfoList.Count];
        for (int i = 0; i < chapterInfoList.Count; i++)
        {
            GameObject missionboxObj = ResourceManager.instance.creatGameObject("scenes/windows/mission/WindowMissionBox_2");
            missionboxObj.transform.parent = missionContent.transform;
            missionboxObj.transform.localScale = Vector3.one;
            missionboxObj.transform.localPosition = Vector3.zero;
            missionboxObj.name = "" + i;
            WindowMissionBox_2 missionBox = missionboxObj.GetComponent<WindowMissionBox_2>();
            missionBox.setData(chapterInfoList[i]);
        }
        missionContent.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Only the sprite at index shows the foreground image; an index outside sps leaves every
    /// sprite on the background image.
    /// </summary>
    public void setSprite(int index)
    {
        for (int i = 0; i < sps.Length; i++)
        {
            if (index == i)
            {
                sps[i].spriteName = "icon_radio_fg";
            }
            else
            {
                sps[i].spriteName = "icon_radio_bg";
            }
        }
     }
    /// <summary>
    /// Maps the scrollbar value to five fixed fifths, for example 0.5 to chapter 2 of five. Fewer
    /// chapters scale the value down to their own fifths, and pages past the fifth are never
    /// reached.
    /// </summary>
    public void setCurrentSprite(float values)
    {
        // E.g. with three chapters, 0.9 becomes 0.9 × 3 / 5 = 0.54 and selects chapter 2. The part
        // list is rebuilt only when the chapter actually changes.
        values = values * missions.Length / 5f;
        if (values <= 0.2f)
        {
            if (curIndex != 0)
            {
                curIndex = 0;
                setSprite(0);
                initMissionData();
            }
        }
        else if (values > 0.2f && values <= 0.4f)
        {
            if (curIndex != 1)
            {
                curIndex = 1;
                setSprite(1);
                initMissionData();
            }
        }
        else if (values > 0.4f && values <= 0.6f)
        {
            if (curIndex != 2)
            {
                curIndex = 2;
                setSprite(2);
                initMissionData();
            }
        }
        else if (values > 0.6f && values <= 0.8f)
        {
            if (curIndex != 3)
            {
                curIndex = 3;
                setSprite(3);
                initMissionData();
            }
        }
        else if (values > 0.8f && values <= 1.0f)
        {
            if (curIndex != 4)
            {
                curIndex = 4;
                setSprite(4);
                initMissionData();
            }
        }
      }


    private void initMissionData()
	{
		TransformKit.destroyChilds (content.transform);
		int j = 0;
		// Parts are walked from last to first, and only open ones (whose first mission passes
		// checkMission) get a box, so the newest open part sits at the top. j counts the placed
		// boxes: with parts 0 and 1 open out of four, part 1 goes to y = 0 named "0" and part 0 to
		// y = -116 named "1".
		for(int i=missions[curIndex].Length-1 ; i>=0 ; i--)
		{
            if (Player.self.checkMission(missions[curIndex][i][0]))
            {

                GameObject itemObj = ResourceManager.instance.creatGameObject("scenes/windows/mission/WindowMissionBox_1");
                itemObj.transform.parent = content.transform;
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = new Vector3(0, -116*j , 0);
                itemObj.name = "" + j;
                WindowMissionBox_1 missionBox = itemObj.GetComponent<WindowMissionBox_1>();
                string partName = MissionManager.getChapterMissionByIndex(curIndex).getPartName(i);
                missionBox.setData(i, partName, missions[curIndex][i] ,curIndex );
                NGUI_buttonBase buttonBase = itemObj.GetComponent<NGUI_buttonBase>();
                // The button data is the part index, which change reads back for types 101 and
                // 111.
                buttonBase.data = i;
                j++;
            }
		}
	}

    /// <summary>
    /// Scrolls by 570 units per chapter, moving the clip centre right as the panel moves left by
    /// the same amount; e.g. index 2 gives clip x 1140 and panel x -1140. Returns early when the
    /// index is already current, leaving the sprites as they are.
    /// </summary>
    private void changeMission(int index)
    {
        if (index == curIndex) return;

        sps[curIndex].spriteName = "icon_radio_bg";
        curIndex = index;
        Vector4 ve = dragPanel.transform.GetComponent<UIPanel>().clipRange;

        dragPanel.transform.GetComponent<UIPanel>().clipRange = new Vector4(570 * curIndex, ve.y, ve.z, ve.w);
        dragPanel.transform.localPosition = new Vector3(-570 * curIndex, dragPanel.transform.localPosition.y, dragPanel.transform.localPosition.z);
        sps[curIndex].spriteName = "icon_radio_fg";
    }

    private int getMaxOpenIndex()
    {
        // Searches from the last chapter down and returns the first chapter whose first part's
        // first mission is open, or 0 when none is open. Every chapter and every first part must
        // be non-empty.
        for (int i = missions.Length - 1; i >= 0; i--)
        {
            if (Player.self.checkMission(missions[i][0][0]))
            {
                return i;
            }
        }

        return 0;
    }

    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == 101)
        {
            NGUI_buttonBase button = source as NGUI_buttonBase;
            int index = (int)button.data;
            WindowSubTask subTask = WindowManager.openWindow("WindowSubTask", this) as WindowSubTask;
            ChapterMission chapterMission = MissionManager.getChapterMissionByIndex(curIndex);
            // setIndex stores the part on the shared ChapterMission, so getPartName() without an
            // argument returns this part.
            chapterMission.setIndex(index);
            subTask.setMission(chapterMission, missions[curIndex][index]);
            int[] guideId = { 11 };
            NGUIPosition.ContinueGuide(guideId);
        }
        else if (type == 111)
        {
            NGUI_buttonBase button = source as NGUI_buttonBase;
            int index = (int)button.data;
            getAward(index);
        }
    }

	private void nextMissionHandle(GameObject obj)
	{
		// The handlers step curIndex within the limits, list its parts, and centre on it.
		if (curIndex+1 >= MissionManager.getMaxScene()) 
			return;

        curIndex++;
        setSprite(curIndex);
        initMissionData();
        changeChapterShow();
    }

	private void preMissionHandle(GameObject obj)
	{
		if (curIndex == 0) 
			return ;

        curIndex--;
        setSprite(curIndex);
        initMissionData();
        changeChapterShow();
	}
    /// <summary>
    /// Springs the chapter strip so that child curIndex sits at the clip centre. The centre is
    /// found in world space from the panel position plus the clip offset, both it and the child are
    /// taken into panel space, and their difference is the distance to move. Axes the draggable
    /// panel cannot scroll, where its scale is zero, stay put. missionContent needs more than
    /// curIndex children.
    /// </summary>
    private void changeChapterShow()
    {
        UICenterOnChild co = missionContent.GetComponent<UICenterOnChild>();

        UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(co.gameObject);
        Vector4 clip = panel.panel.clipRange;
        Transform panelTrans = panel.panel.cachedTransform;
        Vector3 localPos = panelTrans.localPosition;
        localPos.x += clip.x;
        localPos.y += clip.y;
        localPos = panelTrans.parent.TransformPoint(localPos);

        Transform trans = missionContent.transform;
        Vector3 b = panelTrans.InverseTransformPoint(trans.GetChild(curIndex).position);
        Vector3 c = panelTrans.InverseTransformPoint(localPos);
        Vector3 pickStatus = b - c;

        if (panel.scale.x == 0f) pickStatus.x = 0f;
        if (panel.scale.y == 0f) pickStatus.y = 0f;
        if (panel.scale.z == 0f) pickStatus.z = 0f;

        // The move uses the centring component's spring strength.
        SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - pickStatus, co.springStrength);
    }
	
	void onFinished()
	{
		UICenterOnChild co = missionContent.GetComponent<UICenterOnChild>();
		GameObject go = co.centeredObject;
		// Returns when no child is centred.
		if (go == null) return ;

		Transform trans = missionContent.transform;
		for (int i = 0, imax = trans.childCount; i < imax; ++i)
		{
			Transform child = trans.GetChild(i);
			if( go == child.gameObject)
			{
				break ;
			}
		}
	}
    #region ----------------------打开按钮点击响应方法---------------------
    /// <summary>
    /// 获取奖励
    /// </summary>
    private void getAward(int index)
    {
        // The loading overlay opened here is closed in action when the reply succeeds.
        WindowLoadingManager.OpenLoading();
        ByteBuffer bb = new ByteBuffer();
        // The request body is three bytes: the GETAWARD code, the chapter index and the part
        // index. It is sent as message 1004, and the ActionEvent named getAward routes the reply
        // to action.
        bb.writeByte(MissionManager.GETAWARD);
        bb.writeByte(curIndex);
        bb.writeByte(index);
        ActionEvent action = new ActionEvent(this, "getAward");
        DataAccessHandler.instance.access(TcpManager.connect, 1004, bb, action);
    }
    #endregion

    #region -------------------------响应数据服务器后数据返回调用方法--------------------
    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        #region -------------------获得奖励--------
        if (action == "getAward")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer bb = actionEvent.parameter as ByteBuffer;
                // The reply's first unsigned byte is the result. 0 shows nothing; any other value
                // shows the tip whose key ends in that number, e.g. 3 gives
                // "@WindowMission_getAwardResult3".
                int result = bb.readUnsignedByte();
                if (result != 0)
                {
                    Tips.show("@WindowMission_getAwardResult" + result);
                }
            }
            else
            {
                // On failure, the parameter is handed to the network error manager as a
                // DataAccessException.
                DataAccessException dae = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(dae);
            }
        }
        #endregion
    }
    #endregion
}
