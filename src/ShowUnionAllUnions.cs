/*
 * Shows a ranking list of all unions. update sends a GET_UNIONS request on port 1016, action
 * parses the reply into Union objects, and initXBOX rebuilds one row per union under contentXBOX.
 * Change type 1513 swaps the parent window's right-hand groups and then triggers that refresh.
 * Change type 1514 opens WindowOtherUnion for the union stored on the clicked row button. The
 * reply comes back through the action callback, and only that callback replaces the list.
 */
using UnityEngine;

//联盟排行左边
public class ShowUnionAllUnions : MonoBehaviour,IView,ActionListener,ChangeListener
{	public WindowUnion fawin;
	public UITable contentXBOX;
	
	public void update()
	{    
	     GetAllUnions();
    }
    private void GetAllUnions()
    {
	        ByteBuffer Buff = new ByteBuffer ();
			Buff.writeByte(UnionPortDef.GET_UNIONS);
			// action() matches the string "getAllUnion" to route the reply back to this view.
			ActionEvent e = new ActionEvent(this,"getAllUnion");
			DataAccessHandler.instance.access(TcpManager.connect, 1016,Buff,e);
    }
    public void action(ActionEvent actionEvent)
	{
		string action=(string)actionEvent.action;
		if(action=="getAllUnion")
		{
			if (actionEvent.isOK()){
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				// Reply layout: an unsigned short count, then that many union records, each read
				// in order with bytesSimpleRead.
				int size = data.readUnsignedShort ();
				ObjectArray unionList=new ObjectArray();
				for (int i = 0; i < size; i++) {
					Union ion = new Union ();
		       		ion.bytesSimpleRead (data);
					unionList.add(ion);
				}
				// An empty reply skips the rebuild, so the rows from the previous load stay on
				// screen.
				if(unionList.size()!=0){
					initXBOX(unionList);
				}
			} else {
				var e = actionEvent.parameter as DataAccessException;
				NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}
	}
	void  initXBOX(ObjectArray unionList)
	{
		// Old rows are destroyed before the new ones are added. Unity's Destroy only takes effect
		// at the end of the frame.
		foreach(Transform child in contentXBOX.transform)
		{
			Destroy (child.gameObject);
		}
		
		Union[] a=new Union[unionList.size()];
		unionList.toArray(a);
		for (int i=0; i<a.Length; i++) {
			WindowUnion_LookUnionBOX bo = ResourceManager.instance.creatGameObject("scenes/windows/union/WindowUnion_LookUnionBOX").GetComponent<WindowUnion_LookUnionBOX>() as WindowUnion_LookUnionBOX;
			bo.transform.parent = contentXBOX.transform;
			bo.transform.localPosition=new Vector3(0f,0f,-10f);
			bo.transform.localScale=new Vector3(1f,1f,1f);
			bo.window=gameObject;
			// Rows with odd ranks get the alternate background, which stripes the list.
			if(a[i].getRanking()%2==1){
				bo.bg.spriteName="icon_bg_box_2";
			}
			// Ranks below 10 are zero-padded so that names compare in rank order as strings for
			// ranks up to 99. For example, rank 7 becomes "07", which sorts before "10".
			if(a[i].getRanking()<10){
				bo.gameObject.name="0"+a[i].getRanking();
			}else{
				bo.gameObject.name=a[i].getRanking().ToString();
			}
			
			bo.LabelName.text=a[i].getName();
			bo.LabelLevel.text=StringKit.toLevel(a[i].getLevel());
			bo.labelMember.text=a[i].getMemberSize()+"/"+a[i].getMemberMaxSize();
			bo.labelRank.text=a[i].getRanking().ToString();
			// The row button carries its Union, and change() reads it back for type 1514.
			bo.lookButton.data=a[i];
		}
	   contentXBOX.repositionNow=true;
	}   
    
	#region ChangeListener implementation
	public void change (object source, int type)
	{
		if(type==1513)
		{
			fawin.rightGroup_A.SetActive(false);
			fawin.rightGroup_B.SetActive(true);
		    update();
			
		}
		else if(type==1514)
		{
			var fainfo=WindowManager.openWindow("WindowOtherUnion") as WindowOtherUnion;
			// source must be the row's button, whose data is the Union that initXBOX set.
			Union fa=((NGUI_buttonBase)source).data as Union;
			fainfo.setUnion(fa);	
		}
	}
	public void change (object source, int type, int value)
	{
			
	}
	public void change (object source, int type, int v1, int v2)
	{
			
	}
	public void change (object source, int type, int v1, int v2, int v3)
	{
			
	}
	public void change (object source, int type, int v1, long v2, int v3)
	{
			
	}
	public void change (object source, int type, object value)
	{
	}
	
	public void change (object source, int type, object v1, object v2)
	{

	}
	
	public void change (object source, int type, object v1, object v2, object v3)
	{

	}
	#endregion
	
	
}
