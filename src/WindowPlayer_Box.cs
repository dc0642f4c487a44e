/*
 * Row for a building in the player window that is not upgrading. The help button opens
 * WindowNeedHelp for it, and the up button checks the upgrade locally and then sends a request
 * whose reply arrives in action. A successful reply deducts the cost, reloads the build queue from
 * the reply buffer and rebuilds the window's tab.
 */
using System;
using UnityEngine;

public class WindowPlayer_Box : MonoBehaviour,ActionListener
{
	public UIEventListener helpButton;
	public UIEventListener upButton;

	public UISprite imageIco;
	public UILabel labelName;
	public UILabel labelTime;

	private Build build;
	private WindowPlayer window;
	public UISprite sprite;
	private bool isUpdate =false;

	private void helpButtonClick (GameObject g)
	{
		
		NGUI_windowBase needHelp = WindowManager.openWindow ("player/WindowNeedHelp") as NGUI_windowBase;
		WindowNeedHelp win = needHelp as WindowNeedHelp;
		win.SetData (build);
		
		
	}
	private void upButtonClick (GameObject g)
	{
		// The request writes the command byte, then index as a short, then sid as a byte, in that
		// order.
		int sid = build.getIndex ();		
		int index = build.getSid ();		
		int buildType = Build.getBuildType (build);
		int errorCode = Player.self.getManorBases ().checkUpLevelBuild (buildType, sid, index,Player.self);
		String indexStr = "@alert";
		string message = string.Empty;
		// Only a zero error code sends the request; any other code shows a tip with the code
		// appended.
		if (errorCode == 0) {
			WindowLoadingManager.OpenLoading();
			ByteBuffer data = new ByteBuffer ();
			data.writeByte (SceneCityPortDef.LEVELUP_BUILD);
			data.writeShort (index);
			data.writeByte (sid);
			ActionEvent actionEvent = new ActionEvent (this, "levelUp");
			DataAccessHandler.instance.access (TcpManager.connect, 1002, data, actionEvent);
		} else {
			message = "@upLevel build error,error" + errorCode;
		}
		
		if (errorCode != 0) {
			Tips.show (message);
		}
	}
	
	public void action (ActionEvent actionEvent)
	{
		
		if (actionEvent.action == "levelUp") {
			if (actionEvent.isOK ()) {	
				WindowLoadingManager.CloseLoading();
				Tips.show ("@LevelUp Build Success");
				
				
				int index = build.getSid ();		
				int sid = build.getIndex ();		
				int buildType = Build.getBuildType (build);
				// The cost is deducted only after the server confirms the upgrade.
				Player.self.getManorBases ().decrUpLevelBuildCost (buildType, sid, index,Player.self);
				
				ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
				// The reply buffer carries build queue data, which is read straight into the
				// manor's build queue.
				Player.self.getManorBases ().getBuildQueue ().bytesRead (buffer);
				
				window.InitBuildTabContent ();
			} else {
				DataAccessException dataException = actionEvent.parameter as DataAccessException;
				Log.error ("LevelUp build error ,message=" + dataException.Message, dataException);
				NetErrorManager.Instance.NetErrorPrograss(dataException);
			}
		}
		// Runs after every action, whether it succeeded or failed.
		BuildManager.instance.update ();
	}

	
	/// <summary>
	/// One frame after SetData, any UIPanel on this object is removed with DestroyImmediate.
	/// </summary>
	void Update(){
		if(isUpdate){
			UIPanel p = GetComponent<UIPanel>();
			if(p!=null)
				DestroyImmediate(p);
			isUpdate = false;
		}	
	}
	
	public void SetData (Build b, WindowPlayer win)
	{
		helpButton.onClick = helpButtonClick;
		upButton.onClick = upButtonClick;
		int level = b.getLevel ();
		// Buildings at the max level hide the help button, since there is no next level to show.
		if (level >= Player.MAX_LEVEL) {
			helpButton.gameObject.SetActive(false);
		}
		build = b;
		window = win;
		imageIco.spriteName = IconKit.getBuildIconName (b.getType ());
		
		isUpdate = true;
		
		labelName.text = b.getName () + StringKit.toLevel (level);
		labelTime.text = DateKit.toString (b.getUpLevelTime ());
	}
}
