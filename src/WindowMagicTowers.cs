/*
 * Lists guards by category and handles their upgrades. Four menus share one scroller: setShowMenu
 * shows the menu object for the index and hides the detail panel. It then rebuilds the list from
 * guardSids[menuIndex], using the player's owned guard where one exists and a sample otherwise.
 * Button events in change open or close the detail panel, show help text, or send an upgrade to
 * server command 1043. The reply applies the upgrade locally and refreshes both the list and the
 * detail panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class WindowMagicTowers : NGUI_windowBase, ActionListener {

	public NGUI_TapContentBase tap;
	public TowersContent towerContent;
	public DietScrollerV allDietScroller;
	public GameObject[] menuObjs;
	public UIGrid[] grids;
	private int menuIndex;
	public static  int MENU_SOLDIER_SHOW = 1 ;  
	public static  int MENU_ARCHER_SHOW = 2 ;  
	public static  int MENU_MAGIC_SHOW = 3 ;  
	public static  int MENU_GUARD_SHOW = 0 ; 
	/// <summary>
	/// The rows are indexed by the menu constants, so their order has to match those values.
	/// </summary>
	public static   int[][] guardSids;
	public static   int TYPE1 = 1  ; 
	private List<Guard> guards = new List<Guard>();

	public override void init(){
			base.init();
			SceneManager.instance.getScene().addListener(this);
			setShowMenu(menuIndex);
	}

	public void pleaseData(int level) {   
			WindowLoadingManager.OpenLoading();
			ByteBuffer bb = new ByteBuffer();  
			// Sub-type 12, followed by a level, goes to command 1033; the reply only closes the
			// loading indicator or reports the error.
			bb.writeByte(12);
			bb.writeShort(level);
			ActionEvent handle = new ActionEvent(this, "showhelpMessage");
			DataAccessHandler.instance.access(TcpManager.connect, 1033, bb, handle);
			 
	} 

	public void setShowMenu(int index){
			for(int i = 0 ; i < menuObjs.Length ; i++){
					if(i == index){
							menuObjs[i].SetActive(true);
							towersContent(false,null);
							loadItem(); 
					}else{
							menuObjs[i].SetActive(false);
					}
			}
	}

	/// <summary>
	/// Row callback for the scroller: it binds the i-th built guard to the row, so guards must be
	/// filled before updateAllData runs.
	/// </summary>
	public void refereshData(GameObject obj,int i){
		obj.GetComponent<Towersoldier_box>().setData(guards[i]);
	}

	public void loadItem(){ 
			// A grid that already has children is left alone, so a menu is built only once unless
			// loadCreate is called directly.
			if(grids[menuIndex].transform.GetChildCount() > 0){
					return;
			}
			loadCreate();
	}
	
	private void loadCreate(){
			Transform parent = grids[menuIndex].transform;
			TransformKit.destroyChilds(parent);
			int[] sids = guardSids[menuIndex];
			Guard guard = null; 
			Guard needGuard = null;
			guards.Clear();
			for(int i = 0 ; i< sids.Length ; i++){
					ChangeAttributeEffect effectMe = null; 
					ManorBases manorBases= Player.self.getManorBases(); 
					guard = manorBases.getGuard(sids[i]);
					if(guard == null){
							// A guard the player does not own is shown as a sample.
							guard = Guard.factory.newSample(sids[i]) as Guard;
					}
					guards.Add(guard);
			}
			allDietScroller.updateAllData(new CallBackGI(refereshData), guards.Count,true);
	}

	public void onClickGroup(int index){
		tap.changeTapPage(tap.tapButtonList[index]);
		// Tab indices 0 to 3 map to guard, soldier, archer and magic; any other index changes the
		// tab page but leaves the menu as it is.
		switch(index){ 
			case 0 : 
				menuIndex = WindowMagicTowers.MENU_GUARD_SHOW;
				setShowMenu(menuIndex);
				break;
			case 1 : 
				menuIndex = WindowMagicTowers.MENU_SOLDIER_SHOW;
				setShowMenu(menuIndex);
				break;
			case 2 : 
				menuIndex = WindowMagicTowers.MENU_ARCHER_SHOW; 
				setShowMenu(menuIndex);
				break;
			case 3 : 
				menuIndex = WindowMagicTowers.MENU_MAGIC_SHOW;
				setShowMenu(menuIndex);
				break;
		}
	}
	
	public override void change(object source, int type) {
		NGUI_buttonBase sender = source as NGUI_buttonBase;
		// Type 14 picks the menu from the sender's object name.
		if(type == 14){ 
			if(sender.name.Equals("buildButton1")){
				menuIndex = WindowMagicTowers.MENU_GUARD_SHOW;
				setShowMenu(menuIndex);
			}else if(sender.name.Equals("buildButton2")){
				menuIndex = WindowMagicTowers.MENU_SOLDIER_SHOW;
				setShowMenu(menuIndex);
			}else if(sender.name.Equals("buildButton3")){
				menuIndex = WindowMagicTowers.MENU_ARCHER_SHOW;
				setShowMenu(menuIndex);
			}else if(sender.name.Equals("buildButton4")){
				menuIndex = WindowMagicTowers.MENU_MAGIC_SHOW;
				setShowMenu(menuIndex);
			}
		}else if(type == 10050){
				NGUI_buttonBase but = (NGUI_buttonBase)source;
				Guard g = (Guard)but.data;
				towersContent(true, g);
		}else if(type == 10051){
			towersContent(false, null);
		} else if (type == 55) {
			// The guard is read from the button data that TowersContent set on its upgrade button.
			applyUpLevel ((Guard)((NGUI_buttonBase)source).data);
		}else if (type == 17) {
			NGUI_buttonBase but = (NGUI_buttonBase)source;
			Guard g = (Guard)but.data;
			WindowRoleHelpTips windowContent = (WindowRoleHelpTips)WindowManager.openWindow ("WindowRoleHelpTips");   
			windowContent.addLabel (g.getDescribe());
		}
	}

	public void applyUpLevel(Guard guard){
		WindowLoadingManager.OpenLoading();
		ByteBuffer bb = new ByteBuffer();  
		bb.writeByte(TYPE1);
		bb.writeShort(guard.getSid());
		bb.writeShort(guard.getLevel()); 
		ActionEvent handle = new ActionEvent(this, "towersoldieruplevel");
		// The guard travels with the event so that the reply knows which guard to upgrade.
		handle.setTemp(guard);
		DataAccessHandler.instance.access(TcpManager.connect, 1043, bb, handle);  
	}

	public void towersContent(bool isShow, Guard guard){
		towerContent.gameObject.SetActive(isShow);
		if(isShow){
			towerContent.setGuard(guard);
		}
		// The detail panel and the list are never visible at the same time.
		allDietScroller.gameObject.SetActive(!isShow);
	}


	public void action(ActionEvent actionEvent) {
		string action = (string) actionEvent.action;
		if (action == "showhelpMessage") {
				if (actionEvent.isOK ()) {
						WindowLoadingManager.CloseLoading ();
				} else {
						DataAccessException e = actionEvent.parameter as DataAccessException;
						NetErrorManager.Instance.NetErrorPrograss (e);
				}
		} else if (action == "towersoldieruplevel") {
				if (actionEvent.isOK ()) {
						WindowLoadingManager.CloseLoading (); 
						Guard guard = (Guard) actionEvent.getTemp(); 
						// Props are deducted for the current level before incrLevel raises it,
						// matching the cost the detail panel showed.
						Player.self.getBundle().decrProp(guard.getPropSid (), guard.getPropNum (guard.getLevel ()));
						guard.incrLevel ();
						guard.addEffect (Player.self.getManorBases ());
						Player.self.getManorBases ().addGuard (guard);
						// The list is rebuilt so the row shows the new level, and then the detail
						// panel is refreshed for the same guard.
						loadCreate ();  
						towerContent.setGuard(guard);
						Tips.show ("@upSuccess");
				} else {
						DataAccessException e = actionEvent.parameter as DataAccessException;
						NetErrorManager.Instance.NetErrorPrograss (e);
				}
		}
	}
}
