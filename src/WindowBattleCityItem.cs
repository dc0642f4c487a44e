/*
 * Draws one attacker-versus-defender line in the city battle list, giving each name its fight
 * power in brackets in the given color, and alternating the row background.
 */
using UnityEngine;

public class WindowBattleCityItem : MonoBehaviour {
	
	public UILabel leftLabel;
	public UILabel rightLabel;
	
	public UISprite bg;
	
	public UIDragPanelContents dragPanelContents;
	
	public void setPlayers(string attackName,int attackFightPower,string defendName,int defendFightPower,UILabelColor color,int index)
	{
		// An empty or null name blanks that side instead of showing empty brackets.
		if(!string.IsNullOrEmpty(attackName))
		{
			string tempStr = ColorKit.setLabelColor(attackName,UILabelColor.NUMBERLABEL);
			tempStr+= ColorKit.setLabelColor(" (" + StringKit.intToThousand(attackFightPower) + ")",color);
			
			leftLabel.text = tempStr;
		}
		else
		{
			leftLabel.text = string.Empty;
		}
		
		if(!string.IsNullOrEmpty(defendName))
		{
			string tempStr = ColorKit.setLabelColor(defendName,UILabelColor.NUMBERLABEL);
			tempStr += ColorKit.setLabelColor(" (" + StringKit.intToThousand(defendFightPower) + ")",color);
			
			rightLabel.text = tempStr;
		}
		else
		{
			rightLabel.text = string.Empty;
		}
		
		// Even indices use the first background and odd ones the second, for example 3 gives
		// box_2.
		if(index%2==0)
		{
			bg.spriteName = "icon_bg_box_1";
		}
		else
		{
			bg.spriteName = "icon_bg_box_2";
		}
	}
}
