/*
 * Sets up the city scene. After the base init it opens the building, weather and main UI windows
 * and closes the loading overlay. It then either opens the beginner guide, when the player has no
 * logout time and the guide start flag is set, or closes a guide window that is still open. builds
 * is a static list shared by every instance, and addBuild appends to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneCity : SceneBase
{
	public static List<BuildViewVO> builds = new List<BuildViewVO>();

	public SceneCity()
	{
	}

	public override void init()
	{
		base.init();

		WindowManager.openWindow("WindowBuilding");
		WindowLoadingManager.CloseLoading();
		WindowWeather weather = WindowManager.openWindow("WindowWeather").GetComponent<WindowWeather>();
		weather.setSeason(ManorBases.SEASON);
		WindowManager.openWindow("WindowUI");
		// At guide steps 0, 18 or 36, when a window tagged windowbeginguide exists,
		// NGUIPosition.isnext is set; other steps leave it as it was.
		if(Player.self.getLogoutTime() == 0 && WindowBeginnerGuide.isStartGride)
		{
			WindowManager.openWindow("WindowBeginnerGuide");
			if (GameObject.FindWithTag("windowbeginguide") != null && WindowBeginnerGuide.a == 0)
			{
				NGUIPosition.isnext = true;
			}
			else if (GameObject.FindWithTag("windowbeginguide") != null && WindowBeginnerGuide.a == 18) {
				NGUIPosition.isnext = true;
			}
			else if (GameObject.FindWithTag("windowbeginguide") != null && WindowBeginnerGuide.a == 36)
			{
				NGUIPosition.isnext = true;
			}
		}
		else if (GameObject.FindWithTag("windowbeginguide") != null)
		{
			WindowManager.closeWindow("WindowBeginnerGuide", true);
		}
		Log.debug("player data : \n name : " + Player.self.getName() + "\n pid : "
		                + Player.self.getPid() + "\n plantid : " + Player.self.getPlantID()
		                + "\n serverid : " + Player.self.getServerID() + "\n sid : " + Player.self.getSid());
		
		EffectDestory.setState(7);
	}

	IEnumerator CloseLoading(float wtime)
	{
		yield return new WaitForSeconds(wtime);
        WindowManager.closeWindow("WindowLoading");
	}

	IEnumerator disconnect()
	{
		// Waits five seconds and then disposes the shared TCP connection.
		yield return new WaitForSeconds(5F);
		
		Log.debug("tcp manager disconnect!");
		TcpManager.connect.Dispose();
	}
	/// <summary>
	/// Adds the build.
	/// </summary>
	/// <param name='build'>
	/// Build.
	/// </param>
	public static void addBuild(BuildViewVO build)
	{
		builds.Add(build);
	}
	/// <summary>
	/// Change the specified source and type.
	/// </summary>
	public override void change( object source , int type )
	{
		base.change(source , type);

		// Type 41 shows an alert with the source object's name, so source must be a MonoBehaviour
		// or the cast throws.
		if(type == 41)
		{
			Alert.show("@alert", ((MonoBehaviour)source).name);
		}
	}
}
