/*
 * Sets up the manor scene. After base init it opens the manor window, closes the loading screen,
 * and opens the weather window with the current season. It then opens the main UI, and opens the
 * beginner guide when the player has never logged out and the guide flag is on. It also keeps a
 * static list of build views.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneManor : SceneBase
{
	
	/// <summary>
	/// Static, so entries live across scene loads, and nothing here clears them.
	/// </summary>
	public static List<BuildViewVO> builds = new List<BuildViewVO>();
	
	public override void init ()
	{		
		base.init();	
		
		WindowManager.openWindow("WindowManor");	
		
		WindowLoadingManager.CloseLoading();
		WindowWeather windowWeather = WindowManager.openWindow("WindowWeather").GetComponent<WindowWeather>();
		windowWeather.setSeason(ManorBases.SEASON);
		
		WindowManager.openWindow("WindowUI");
		
		// A logout time of 0 is taken as a first session.
		if(Player.self.getLogoutTime() == 0 && WindowBeginnerGuide.isStartGride) {
			WindowManager.openWindow("WindowBeginnerGuide");	
		}
		
		Log.debug("player data : \n name : " + Player.self.getName()+"\n pid : "+Player.self.getPid() + "\n plantid : "+Player.self.getPlantID() + "\n serverid : "+Player.self.getServerID()+"\n sid : "+Player.self.getSid());
	}
	public static void addBuild(BuildViewVO build){
		builds.Add(build);
	}
}
