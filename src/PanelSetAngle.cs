/*
 * Shows the player's recruited angles as draggable items and fills up to five lineup slots, then
 * handles drops that add, swap or remove angles. A drop reaches change, which copies the current
 * lineup into s, edits the copy by hit-testing the dragged item's rectangle against each slot, and
 * sends it with setAngles. The reply reaches action, which on success applies that same s locally;
 * update then redraws both lists. Because s is shared between change and action, it must still
 * hold the sent lineup when the reply arrives. Drops from the recruited list can also start a
 * guide coroutine.
 */
using UnityEngine;
using System.Collections;

public class PanelSetAngle : MonoBehaviour, IView,ActionListener ,ChangeListener
{

	public WindowBase window;
	public UIGrid content;
	/// <summary>
	/// Both arrays are indexed by lineup slot, and updateFightingAngle writes indexes up to 4, so
	/// each needs at least five entries.
	/// </summary>
	public UISprite[] angleGrids;
	public UILabel[] angleNames;
	private Angle _angle;
	/// <summary>
	/// Working copy of the lineup: five sids, with 0 for an empty slot. change builds it and action
	/// reapplies it after a successful send.
	/// </summary>
	private int[] s;

	/// <summary>
	/// Set to true by updateFightingAngle when some slot is filled; the guide coroutine reads it.
	/// </summary>
	private bool issuc=false;



	void Awake ()
	{
		window.addListener (this);
	}

	void OnDestroy ()
	{
		window.removeListener (this);
	}
	/// <summary>
	/// Rebuilds everything from Player state: clears the recruited grid, refills it, then redraws
	/// the slots.
	/// </summary>
	public void update ()
	{
		clearGrid();
		updateWaitingAngle ();
		updateFightingAngle ();
	}
	
	public void updateWaitingAngle ()
	{
		// Each recruited angle is marked isSword when its sid is also in the lineup. Recruited [7,
		// 9] with lineup [9, 0, 0, 0, 0] marks only 9.
		int[] angles = Player.self.getRecruitAngleSids ();

		int[] angleIndex=Player.self.getManorBases().getAngleSids();
		// A null recruited list leaves the grid empty. The lineup array is read without a null
		// check.
		if(angles!=null)
		{
			for(int i=0;i<angles.Length;i++)
			{
				bool isSword=false;
				for(int j=0;j<angleIndex.Length;j++)
				{
					if(angleIndex[j]== angles[i])
					{
						isSword=true;
						break;
					}
				}

				creatAngleItem(angles[i],isSword);
			}
		}
		
		content.repositionNow = true;
	}

	private void creatAngleItem (int  sid, bool issword)
	{
		GameObject item = ResourceManager.instance.creatGameObject ("scenes/windows/angle/AngleSetItem");
		Angle angle = Angle.factory.newSample (sid) as Angle;
		AngleSetItem angleItem = item.GetComponent<AngleSetItem> ();
		angleItem.angle = angle;
		angleItem.isSword= issword;
		
		// The drag icon is parented to the window so it can move across the whole window, and its
		// size follows the window body's scale.
		angleItem.dragIcon.parent = window.transform;
		// The row's name is the sort value padded to six digits, so 42 becomes "000042" and name
		// order follows sort order.
		angleItem.name = angleItem.angle.getSort ().ToString ("D6");
		angleItem.dragIcon.size = window.transform.FindChild ("@body").localScale.x;
		angleItem.update ();
		angleItem.dragIcon.data = angle;
		
		item.transform.parent = content.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = Vector3.zero;
	}
	
	public void updateFightingAngle ()
	{
		int[] angles = Player.self.getManorBases().getAngleSids ();
		for (int i = 0; i < angles.Length; i++) {	
			if (angles [i] != 0) {
				Angle angle = Angle.factory.newSample (angles [i]) as Angle;
				
				angleGrids [i].spriteName = angle.getStyle ();
				angleGrids [i].transform.localPosition = new Vector3 (angleGrids [i].transform.localPosition.x, angleGrids [i].transform.localPosition.y, -250);
				angleNames [i].text = ColorKit.setLabelColor (angle.getName (), angle.getQuality ());
				
				// The drag component is added only when the slot lacks one, so repeated updates
				// never stack components. Its data, command and parent are set only at that point.
				if (angleGrids [i].GetComponent<DragIcon> () == null) {
					
					DragIcon dragIcom= angleGrids[i].gameObject.AddComponent<DragIcon>();
					dragIcom.data = angle;
					dragIcom.cmd = ButtonCommand.CMD_WINDOW_ARMY_ANGLE_SWITCH;
					dragIcom.parent = window.transform;
				}
				issuc=true;
				
			} else {
				// An empty slot (sid 0) shows the frame sprite, clears its name and loses its drag
				// component, so it cannot be dragged.
				angleGrids [i].spriteName = "icon_kuang_ui";
				angleNames [i].text = string.Empty;
				DragIcon oldDrag = angleGrids [i].GetComponent<DragIcon> ();
				if (oldDrag != null) {
					Destroy (oldDrag);
				}
			}
			
			
		}
		// Slots past the lineup's length are blanked too; a lineup of length 3 blanks slots 3 and
		// 4.
		for (int i = angles.Length; i < 5; i++) {
			angleGrids [i].spriteName = "icon_kuang_ui";
			angleNames [i].text = string.Empty;
		}
	}

	/// <summary>
	/// Static, so the flag is shared by every panel instance. Once the guide has advanced with a
	/// filled slot, change stops starting the coroutine.
	/// </summary>
	private static bool isRun=false;
	/// <summary>
	/// After the delay, if the angle guide is active: with a filled slot the guide advances and is
	/// marked done. With no filled slot it steps the guide back two, advances, and clears both run
	/// flags so it can run again.
	/// </summary>
	IEnumerator FunctionGuide (float time)
	{ 
		yield return new WaitForSeconds (time); //执行
		if (GameObject.FindWithTag ("uiCamera") != null) {
			if (!isRun) {
				RunFunctionGuide runGuide = GameObject.FindWithTag ("uiCamera").GetComponent ("RunFunctionGuide") as RunFunctionGuide;
			
				if (runGuide.IsAngleGuide && issuc) {
					runGuide.IsNext = true;
					isRun=true;
				} else if (runGuide.IsAngleGuide && !issuc) {
					runGuide.angleGuide.guideStep-=2;
					runGuide.IsNext=true;

					//重置技能拖拽
					DragIcon.isRun=false;
					isRun=false;


				}
			}
		}
	}
	
	public void clearGrid(){
		TransformKit.destroyImmediateChilds (content.transform);
	}
	

	
	/// <summary>
	/// On success the lineup in s is applied locally through lineupAngle; on failure the server
	/// message is shown. The redraw and loading-window close happen for every action.
	/// </summary>
	public void action (ActionEvent actionEvent)
	{
		var action = (string)actionEvent.action;
		var data = actionEvent.parameter as ByteBuffer;
		if (action == "setAngles") {
			if (actionEvent.isOK ()) {
				Player.self.getManorBases().lineupAngle(Player.self,s);
				
			} else {
				var exception = actionEvent.parameter as DataAccessException;
				Log.error ("setAngles is error,message="+exception.Message,exception);
				Alert.show("@error", exception.Message);
			}

		}

		update ();
		WindowManager.closeWindow ("WindowLoading");
	}


	
	public void change (object source, int type)
	{
		// Type 4010 is a drop from the recruited list onto a slot.
		if (type == 4010) {
			int[] angles = Player.self.getManorBases().getAngleSids ();
			// s is always five long; copying the lineup into it requires the lineup to have at
			// most five entries.
			s = new int[5];
			for (int i = 0; i < angles.Length; i++) {
				s [i] = angles [i];
			}


			FollowGird gird = (FollowGird)source;
			
			Vector3 sourcePosition = gird.transform.position;
			Vector3 scale = gird.transform.lossyScale;
			_angle = gird.data as Angle;
			
			// The dragged item's rectangle comes from its world position and lossy scale, and is
			// tested against each slot built the same way. The first slot hit wins.
			Rectangle sourceSt = new Rectangle (sourcePosition.x, sourcePosition.y, scale.x, scale.y);
			if (!isRun) {
				StartCoroutine(FunctionGuide (1.2f));
			}
			for (int i =0; i<angleGrids.Length; i++) {
				
				Vector3 targetPosition = angleGrids [i].transform.position;
				Vector3 targetScale = angleGrids [i].transform.lossyScale;
				Rectangle targetSt = new Rectangle (targetPosition.x, targetPosition.y, targetScale.x, targetScale.y);
				
				if (Rectangle.isHit (sourceSt, targetSt)) {
					
					// The hit slot is replaced by the dropped sid and checked with checkAddAngle.
					// Code 0 sends the new lineup; any other code shows "@angle set error" plus
					// the code. Either way the method returns, and a drop that hits no slot sends
					// nothing.
					s [i] = _angle.getSid ();
					int result = Player.self.getManorBases().checkAddAngle(Player.self,s);
					if(result == 0)
					{
						Log.debug(TextKit.toString(s));
						setAngles(s);
					}else
					{
						Alert.show("@alert", "@angle set error" + result);
					}
					
					return;
				}
				
				

			}
		} else if (type == 3030) {
			
			int[] angles = Player.self.getManorBases().getAngleSids ();
			
			s = new int[5];
			for (int i = 0; i < angles.Length; i++) {
				s [i] = angles [i];
			}
			
			// Type 3030 is a drag from a lineup slot. sourceIndex is the first slot holding the
			// dragged sid, and stays 0 if none does.
			int sourceIndex = 0;
			int targetIndex = 0;
			FollowGird gird = (FollowGird)source;
			Vector3 sourcePosition = gird.transform.position;
			Vector3 scale = gird.transform.lossyScale;
			_angle = gird.data as Angle;
			for (int i = 0; i < s.Length; i++) {
				if (s [i] == _angle.getSid ()) {
					sourceIndex = i;
					break;
				}
				
			}
			
			Rectangle sourceSt = new Rectangle (sourcePosition.x, sourcePosition.y, scale.x, scale.y);
			
			for (int i = 0; i < angleGrids.Length; i++) {
				
				Vector3 targetPosition = angleGrids [i].transform.position;
				Vector3 targetScale = angleGrids [i].transform.lossyScale;
				Rectangle targetSt = new Rectangle (targetPosition.x, targetPosition.y, targetScale.x, targetScale.y);
				
				if (Rectangle.isHit (sourceSt, targetSt)) {
					
					targetIndex = i;
					// Dropping onto another slot swaps the two: s = [4, 8, 0, 0, 0], dragging 4
					// onto slot 2, gives [0, 8, 4, 0, 0]. A drop on the angle's own slot does not
					// return here.
					if (sourceIndex != targetIndex) {
						int temp = s [sourceIndex];
						s [sourceIndex] = s [targetIndex];
						s [targetIndex] = temp;
						
						setAngles (s);
						
						return;
					}
					
				}
				
				
				
			}
			
			// A drop that hits no other slot, including one back on its own slot, empties the
			// source slot and removes the angle from the lineup.
			s [sourceIndex] = 0;
			setAngles (s);
			
		}
	}
	
	/// <summary>
	/// The event is named "setAngles" so that action can recognise the reply.
	/// </summary>
	private void setAngles (int[] s)
	{
		ActionEvent actionEvent = new ActionEvent (this, "setAngles");
		AngleManager.setAngles (actionEvent, s);
	}
	
	/// <summary>
	/// Satisfies ChangeListener; the overloads from here on ignore their input.
	/// </summary>
	public void change (object source, int type, int value)
	{
	}

	public void change (object source, int type, int v1,int v2)
	{
	}

	public void change (object source, int type, int v1,int v2, int v3)
	{
}

	
	public void change (object source, int type, int v1,long v2, int v3)
	{
	}
	
	
	public void change (object source, int type, object  value)
	{
	}	
	
	public void change (object source, int type, object  v1,object v2)
	{
	}
	
	
	public void change (object source, int type, object  v1,object v2,object v3)
	{
	}

}
