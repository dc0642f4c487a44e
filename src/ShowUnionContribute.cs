/*
 * Shows the union's stored resource totals and wires six donate buttons. update takes the union
 * from the player's manor data and then sets labels and click handlers, so it must run before any
 * button is clicked. Buttons 1 to 5 each open the ShowUnionContributeUI popup with a resource type
 * code and this view as its parent; the popup calls update again after a successful donation.
 * Button 0 shows a tip instead of opening the popup.
 */
using UnityEngine;

//联盟科技捐献
public class ShowUnionContribute : MonoBehaviour,IView,ActionListener,ChangeListener
{
    private Union union;
    public WindowUnionScience fawin;
    
	public UIEventListener[] conButtons=new UIEventListener[6];
    public UILabel[] label_A;
	public UILabel[] label_B_need;
	public UILabel[] label_B_add;
	
	
	
	public void update()
	{
	   union=Player.self.getManorBases().getUnion();
	   ShowUI();
	}
 
    #region 业务逻辑
    private void ShowUI()
	{
		// Labels pair with resource indexes as 0→1, 1→3, 2→5, 3→4 and 4→2. These are the same type
		// codes that conButtons[1..5] pass to setMode, so label_A[k] shows the total for the
		// button at k+1.
		label_A[0].text=StringKit.intToThousand(union.getResources()[1]);
		label_A[1].text=StringKit.intToThousand(union.getResources()[3]);
		label_A[2].text=StringKit.intToThousand(union.getResources()[5]);
		label_A[3].text=StringKit.intToThousand(union.getResources()[4]);
		label_A[4].text=StringKit.intToThousand(union.getResources()[2]);	
		
		// Each update assigns these handlers rather than adding to them, so repeated refreshes do
		// not stack click handlers.
		conButtons[0].onClick=conButton0;
		conButtons[1].onClick=conButton1;
		conButtons[2].onClick=conButton3;
		conButtons[3].onClick=conButton5;
		conButtons[4].onClick=conButton4;
		conButtons[5].onClick=conButton2;
	}	
	
    public void action(ActionEvent actionEvent)
	{
		string action=(string)actionEvent.action;
	   
	}  
	
	
	/**
	* 贡献按钮 黄金
	*/
	void conButton0(GameObject g)
	{
	   // This button opens no popup, so type 0 is never passed to setMode from this view.
	   Tips.show("@UnionContrMsg2");
	}
	
	void conButton1(GameObject g)
	{
	  var fa = WindowManager.openWindow("ShowUnionContributeUI") as ShowUnionContributeUI;
	  // Setting fawin lets the popup call update on this view after a successful donation.
	  fa.fawin=this;
	  fa.setMode(union,1);
	}	
	void conButton2(GameObject g)
	{
	  var fa = WindowManager.openWindow("ShowUnionContributeUI") as ShowUnionContributeUI;
	  fa.fawin=this;
	  fa.setMode(union,2);
	}	
	void conButton3(GameObject g)
	{
	  var fa = WindowManager.openWindow("ShowUnionContributeUI") as ShowUnionContributeUI;
	  fa.fawin=this;
	  fa.setMode(union,3);
	}	
	void conButton4(GameObject g)
	{
	  var fa = WindowManager.openWindow("ShowUnionContributeUI") as ShowUnionContributeUI;
	  fa.fawin=this;
	  fa.setMode(union,4);
	}	
	void conButton5(GameObject g)
	{
	  var fa = WindowManager.openWindow("ShowUnionContributeUI") as ShowUnionContributeUI;
	  fa.fawin=this;
	  fa.setMode(union,5);
	}
	#endregion
	
	#region ChangeListener implementation
	public void change (object source, int type)
	{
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
