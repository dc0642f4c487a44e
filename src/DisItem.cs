/*
 * Task list row built on NGUI widgets. SetData fills the name, icon and state text from a
 * CurTaskState. OnHasGetAward switches the row to its rewarded text and turns off the button's
 * collider. SetIndex names both buttons by tab, page and row and alternates the row background.
 * Widgets are hidden by scaling them to 0.0001 rather than by deactivating them.
 */
using UnityEngine;

public class DisItem : MonoBehaviour
{
	public UILabel taskNameText;		//specifictask
	public UILabel CurTaskStateText;  //specifictask--point
	public UILabel buttonText;
	
	public UILabel starNumText;
	public Transform starTrans;
	
	public UISprite seprateLineIcon;
	
	public NGUI_buttonBase help_button;
	public NGUI_buttonBase button; 
	public IconGrid iconGrid;
	
	public Task cellTask;

	private void StartTrue() {
		taskNameText.gameObject.SetActive(true);
		CurTaskStateText.gameObject.SetActive(true);
		buttonText.gameObject.SetActive(true);
		starNumText.gameObject.SetActive(true);
		starTrans.gameObject.SetActive(true);
	}
	
	
	public virtual void SetData(string name,CurTaskState state,string taskSprite){
		
		taskNameText.text=name;
		iconGrid.spriteName = taskSprite;
		button.transform.localScale=Vector3.one;
		starTrans.transform.localScale=Vector3.one;
		
		switch (state) {
		case CurTaskState.HasBegin:
			CurTaskStateText.text=Translator.trans("curStep2");
			// An in-progress task has no action, so its button is shrunk out of sight.
			button.transform.localScale=new Vector3(0.0001f,0.0001f,0.0001f);
			break;
		case CurTaskState.Over:
			CurTaskStateText.text=Translator.trans("curStep3");
			buttonText.text=Translator.trans("butState4");
			button.transform.localScale=Vector3.one;
			break;
			
		}
		// The star block is shrunk after every branch, so this overload never shows stars even
		// though it was reset to full scale above.
		starTrans.localScale=new Vector3(0.0001f,0.0001f,0.0001f);
		
	}
	
	public void OnHasGetAward() {
		buttonText.text=Translator.trans("butState3");
		CurTaskStateText.text=Translator.trans("curStep4");
		button.GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Does nothing here; DisItem_Child overrides it to also show the star count.
	/// </summary>
	public virtual void SetData(string name,CurTaskState state,int starValue,string taskSprite){
		
	}
	/// <summary>
	/// Names take the form tab_page_row_ plus 0 for the leftmost button and 1 for the other; e.g.
	/// tab 1, page 0, row 3 with help on the left names help 1_0_3_0 and the button 1_0_3_1.
	/// </summary>
	public void SetIndex(int tabIndex,int pageIndex,int rowIndex){
		string tempIndex=tabIndex.ToString()+"_"+pageIndex.ToString()+"_"+rowIndex.ToString()+"_";
		if(help_button.transform.position.x<=button.transform.position.x){
			help_button.name=tempIndex + "0";
			button.name=tempIndex+"1";
		}else {
			help_button.name=tempIndex + "1";
			button.name=tempIndex+"0";
		}
		if(rowIndex%2==0){
			seprateLineIcon.spriteName = "icon_bg_box_1";
		}else{
			seprateLineIcon.spriteName = "icon_bg_box_2";
		}
	}
}
