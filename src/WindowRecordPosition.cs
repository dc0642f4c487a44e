/*
 * Window listing the player's saved map positions under three tabs: resource, enemy and friend.
 * Each tab rebuilds its rows from the matching Player list by cloning the recordBox template under
 * that tab's root. Tapping a row's view button centres the world map near it and closes the
 * window. Tapping a row's delete button asks for confirmation, then sends a delete request, and on
 * success removes the entry locally and rebuilds the tab. msgType tracks the tab on screen, and
 * msg holds the row awaiting deletion.
 */
using System;
using UnityEngine;

public class WindowRecordPosition : NGUI_windowBase,ActionListener,ChangeListener
{

    public GameObject recordBox;
    public Transform[] parentsRoots;
    public UIDragPanelContents dragContents;

    private Transform parentRoot;
    private ArrayListYK listRecord;
    private LocationXY[] recordPosS;
    private int msgType;
    private LocationMsg msg = new LocationMsg();

    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        clickResource();
    }

    public override void change(object source,int type)
    {
        NGUI_buttonBase temp = source as NGUI_buttonBase;
		if(type == (int)Tab2FuncType.tabClick){
            NGUI_buttonBase baseData = source as NGUI_buttonBase;
            LocationXY locationXY = (LocationXY)baseData.data;
            int x = locationXY.getX();
            int y = locationXY.getY();
			// Coordinates are clamped to 0 to 500 and then offset by +2 on x and +4 on y, so
			// (600,-3) becomes (500,0) and is then searched as (502,4).
			if(x>500){
				x = 500;
			}
			if(x<0){
				x=0;
			}
			if(y>500){
				y = 500;
			}
			if(y<0){
				y=0;
			}
            x += 2;
            y += 4;
            WindowWorldBackGround windswBackground = GameObject.FindWithTag("WindowWorldBackGround").GetComponent<WindowWorldBackGround>();
			windswBackground.SearchOtherPosition(x,y);
            WindowManager.closeWindow("WindowRecordPosition",true);
		}
        else if(type == (int)Tab2FuncType.BUTTONCLICK){
            NGUI_buttonBase data = source as NGUI_buttonBase;
            // The LocationMsg is the one that RecordMessageBox.InitSetData put on the row's delete
            // button, and it holds that row's index and type.
            msg = (LocationMsg)data.data;
            Alert.show("@alert","@deletePositionRecord",yesFunction,"@ok","@cancle");
        }else if(type == 14) {
            if (temp.name.Equals("aresource")) {
                clickResource();
            }else if (temp.name.Equals("benemy"))
            {
                clickEnemy();
            }else if (temp.name.Equals("cfriends"))
            {
                clickFriends();
            }
        }
    }
    private void clickResource() {
        setParentRoot(0);
        msgType = (int)LocationTypeData.RESOURCE;
        listRecord = Player.self.getLocationXY();
        // The array is sized to the list so that SetRecordBox can copy every entry into it.
        recordPosS = new LocationXY[listRecord.size()];
        SetRecordBox();
    }

    private void clickEnemy() {
        setParentRoot(1);
        msgType = (int)LocationTypeData.ENEMY;
        listRecord = Player.self.getLocationXYForEnemy();
        recordPosS = new LocationXY[listRecord.size()];
        SetRecordBox();
    }

    private void clickFriends() {
        setParentRoot(2);
        msgType = (int)LocationTypeData.FRIEND;
        listRecord = Player.self.getLocationXYForFriend();
        recordPosS = new LocationXY[listRecord.size()];
        SetRecordBox();
    }

    /// <summary>
    /// Only the root at the given index stays active and becomes parentRoot; all the other tab
    /// roots are hidden.
    /// </summary>
    private void setParentRoot(int index) {
        for (int i = 0; i < parentsRoots.Length;i++ )
        {
            if (index == i)
            {
                parentsRoots[i].gameObject.SetActive(true);
                parentRoot = parentsRoots[i];
            }else{
                parentsRoots[i].gameObject.SetActive(false);
            }
        }
    }
    public void yesFunction() {
       DeleteRecordMessage();
    }

    public void SetRecordBox() {
        // The old rows are removed immediately, so the grid repositions only the new rows.
        TransformKit.destroyImmediateChilds(parentRoot);
        listRecord.toArray(recordPosS);
        for (int i = 0; i < recordPosS.Length; i++)
        {
            GameObject o =  Instantiate(recordBox,recordBox.transform.localPosition,recordBox.transform.rotation) as GameObject;
            o.transform.parent = parentRoot;
            o.transform.localPosition = recordBox.transform.localPosition;
            o.transform.localScale = new Vector3(1,1,1);
            // Zero-padded names sort in index order, for example "000002" before "000010".
            o.name = i.ToString("D6");
            // Each row receives the tab's msgType, so a later delete request carries the list the
            // row came from.
            o.GetComponent<RecordMessageBox>().InitSetData(recordPosS[i],i,msgType);
            o.SetActive(true);
        }
        // Pointing the drag contents at the tab root's parent panel lets rows of the active tab
        // scroll that panel.
        parentRoot.GetComponent<UIGrid>().repositionNow = true;
        dragContents.draggablePanel = parentRoot.parent.GetComponent<UIDraggablePanel>();

    }
    public void DeleteRecordMessage()
    {
        // When msg.type is 0, no request is sent.
        if (msg.type == 0)
        {
            return;
        }
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        // Command code 21 deletes a record; the index and type follow, each written as a single
        // byte.
        data.writeByte(21);
        data.writeByte(msg.index);
        data.writeByte(msg.type);
        ActionEvent e = new ActionEvent(this,"deleterecordMessage");
        DataAccessHandler.instance.access(TcpManager.connect,1002,data,e);
    }

    public void ErrorFun()
    {
        LoginManager.instance.dispose();
        TcpManager.instance.Dispose();
        TcpManager.connect.Dispose();
        if(!SceneManager.instance.compareScene("SceneLogin")){
            SceneManager.run("SceneLogin");
        }
        WindowManager.closeWindow("WindowLoading",true);
    }

    public void action(ActionEvent actionEvent){
        String action = (String)actionEvent.action;
        if("deleterecordMessage".Equals(action)){
            if(actionEvent.isOK()){
                WindowLoadingManager.CloseLoading();
                // The entry is removed from the list of the tab currently shown, and the tab is
                // rebuilt, so the remaining rows are renumbered from 0.
                if(msgType == (int)LocationTypeData.RESOURCE){
                    Player.self.removeLocationXY(msg.index);
                    clickResource();
                }else if (msgType == (int)LocationTypeData.ENEMY)
                {
                    Player.self.removeLocationXYForEnemy(msg.index);
                    clickEnemy();
                }
                else if (msgType == (int)LocationTypeData.FRIEND)
                {
                    Player.self.removeLocationXYForFriend(msg.index);
                    clickFriends();
                }
            }else{
                DataAccessException e = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
    }
}
