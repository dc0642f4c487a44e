/*
 * Fills one row of a prisoner-camp list from either an EnemyRole or a Mercenary. It sets the name
 * and level label, the portrait, a cost or reward text, the fight value, and a command string on
 * the row's button. The shown record is stored in the button's data so the click handler can read
 * it back. Rows alternate between two background sprites by index.
 */
using UnityEngine;

public class HelpContentMessage : MonoBehaviour {
	public static int HELPCONTENT=1;
	public  static int RESCUECONTENT=2;
	public static int CONQUESTCONTENT=3;
	private int contentStatus;
	public UISprite backSprite;
	public UILabel nameLevLabel;
	public UILabel changeflagLabel;
	public UILabel changeNumLable;
    public UILabel fightLabel;
	public NGUI_buttonBase button;
	public UILabel buttonLabel;
	public EnemyRole enemyRole; 
	public Mercenary mercenary;
	public IconGrid iconGrid;
	/// <summary>
	/// status selects the layout: 1 is help, 2 is rescue and 3 is conquest, which match the three
	/// static constants. Any other value leaves the flag, button and count labels as they were.
	/// </summary>
	public void setData(int status,EnemyRole erole,int index)
	{


		enemyRole=erole;
		nameLevLabel.text=Translator.trans("camp_PlayNameLevel",enemyRole.getName(),enemyRole.getLevel()+"");
		iconGrid.spriteName = erole.getSex()==1? "icon_head_male2" : "icon_head_female2";
		switch(status)
		{
		case 1:
			changeflagLabel.text="@message_consume";
			buttonLabel.text="@message_distressButton";
			button.cmd="CMD_POWCAMP_HELP_BUTTON";
			changeNumLable.text=Translator.trans("powcamp_coume",enemyRole.ToString());
			break;
		case 2:
			changeflagLabel.text="@message_get";
			buttonLabel.text="@pow_rescue";
			button.cmd="CMD_POWCAMP_RESCUE_BUTTON1";
			changeNumLable.text=Translator.trans("powcamp_getRew",enemyRole.getRenown()+"");
			break;
		case 3:
			changeflagLabel.text="@message_union";
			buttonLabel.text="@pow_conquest";
			button.cmd="CMD_POWCAMP_CONQUEST_BUTTON1";
			changeNumLable.text=enemyRole.getUnionName();
			break;
		}
        fightLabel.text = StringKit.intToThousand(enemyRole.getFightCount());
		button.data=enemyRole;
		// Even indexes get box_1 and odd ones get box_2, so 0,1,2 come out as 1,2,1 and rows
		// stripe.
		if(index%2==0)
		{
			backSprite.spriteName="icon_bg_box_1";
			
		}else{
			backSprite.spriteName="icon_bg_box_2";
		}
		
	}
	/// <summary>
	/// Always builds a help row. The button text is set through the first UILabel under the button
	/// rather than through buttonLabel.
	/// </summary>
	public void setData(int status,Mercenary mercenaryc,int index)
	{		
		mercenary=mercenaryc;
		nameLevLabel.text=Translator.trans("camp_PlayNameLevel",mercenary.getName(),mercenary.getLevel()+"");
		changeflagLabel.text="@message_consume";
		button.gameObject.GetComponentInChildren<UILabel>().text="@message_distressButton";
		button.cmd="CMD_POWCAMP_HELP_BUTTON";
		iconGrid.spriteName="icon_angle_head1";
		changeNumLable.text=Translator.trans("powcamp_coume",mercenary.getNeedMoney()+"");
		fightLabel.text=mercenary.getFightCount().ToString();
		button.data=mercenary;
		if (index % 2 == 0) {
			backSprite.spriteName="icon_bg_box_1";
		}else{
			backSprite.spriteName="icon_bg_box_2";
		}
	}
}
