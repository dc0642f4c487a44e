/*
 * One row in a mission chapter list. setData shows the row's number and name, and reads the
 * player's MissionInfo for each mission to total earned and possible stars. It then sets the state
 * icon and either a star progress label or an award button. isAllPass and getStarNum both read the
 * missions array set at the start of setData, so setData must assign it first.
 */
using UnityEngine;

public class WindowMissionBox_1 : MonoBehaviour
{
	public UISprite spriteNum;
	public UISprite stateSprite;
	public UILabel missionName;
	public UILabel proLabel;
	public GameObject starItem;
	//奖励按钮
	public GameObject awardButton;
	
	private Mission[] missions;
	
	public void setData (int index, string name, Mission[] missions, int chapterIndex)
	{
		this.missions = missions;

		missionName.text = name;
		// The index is zero-based, so row 0 shows the sprite "icon_ui_VIP1".
		spriteNum.spriteName = "icon_ui_VIP" + (index+1);
		bool allPass = isAllPass ();
		if (!allPass)
		{
			stateSprite.spriteName = "icon_mission_new";
		}
		
		int[] star = getStarNum ();	
		if(MissionManager.AWARDSWITCH)
			{
				// This branch runs when stars are not full, for example [7, 9], which shows "7/9".
				// The "new" icon set above stays unless every mission is passed.
				if (star [0] != star [1])
				{//星级不满
					awardButton.SetActive (false);
					proLabel.text = star[0] + "/" + star[1];
					starItem.SetActive (true);
					if (allPass)
					{
						stateSprite.spriteName = "icon_mission_pass";
					}
				}
				else
				{
					//星级满了
					if (!Player.self.checkMissionMaxStarAward (chapterIndex, index))
					{
						stateSprite.spriteName = "icon_mission_pass";
					}
					else
					{
						starItem.SetActive (false);
						awardButton.SetActive (true);
						stateSprite.spriteName = "icon_mission_canget";
						// The button carries the row index, so its handler knows which box's award
						// to claim.
						awardButton.GetComponent<NGUI_buttonBase>().data = index;
					}
				}
			}else{
				awardButton.SetActive (false);
				proLabel.text = star[0] + "/" + star[1];
				starItem.SetActive (true);
				if (allPass)
				{
					stateSprite.spriteName = "icon_mission_pass";
				}

			}
	}
	
	/// <summary>
	/// 获取星级数量
	/// </summary>
	/// <returns>
	/// 星级数量.
	/// </returns>
	private int[] getStarNum ()
	{
		MissionInfo missionInfo = null;
		int playerStarNum = 0;
		int totalStarNum = 0;
		for (int i = 0; i < missions.Length; i ++)
		{
			// Missions the player has no MissionInfo for add nothing to the earned total, but
			// their maximum still counts toward the possible total.
			missionInfo = Player.self.getMissionInfo (missions[i].getSid ());
			if (missionInfo != null)
			{
				playerStarNum += missionInfo.getStarLevel ();
			}
			totalStarNum += missions [i].getMaxStarLevel ();
		}
		return new int[2] {playerStarNum, totalStarNum};
	}
	
	/// <summary>
	/// 判断是否打完所有关卡
	/// </summary>
	/// <returns>
	/// 打完返回true，反之返回false.
	/// </returns>
	private bool isAllPass ()
	{
		// Only the last mission is checked: having progress on it counts as clearing the row.
		// missions must not be empty, or this index is out of range.
		MissionInfo missionInfo = Player.self.getMissionInfo (missions [missions.Length - 1].getSid ());
		return !(missionInfo == null);
	}
}
