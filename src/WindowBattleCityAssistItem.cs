/*
 * Row in the city-battle assist list showing a union's name, power and army count, an alternating
 * background and a defend or attack marker. Index, state and union are set through write-only
 * properties before update. A row whose union or union name is null or empty is left unchanged.
 */
using UnityEngine;

public class WindowBattleCityAssistItem : MonoBehaviour,IView{
	

	public UILabel unionNameLabel;
	
	public UILabel powerLabel;
	
	public UILabel armyLabel;
	
	public UILabel partyLabel;

	public NGUI_buttonBase assistButton;

	public UILabel assistLabel;
	public UIDragPanelContents content;
	
	public UISprite bg;
	public UISprite icon;
	
	private UnionEntry _unionEntry;
	
	private int _index ;

	private int _state ;



	public UnionEntry unionEntry {
		set {
			_unionEntry = value;
		}
	}

	public int index {
		set {
			_index = value;
		}
	}

	public int state {
		set {
			_state = value;
		}
	}

	public void update ()
	{
		if(_unionEntry!=null && !string.IsNullOrEmpty(_unionEntry.getUnionName()))
		{
			unionNameLabel.text = _unionEntry.getUnionName();
			
			powerLabel.text =StringKit.intToThousand( _unionEntry.getFightPower());
			
			armyLabel.text = _unionEntry.getArmyNum().ToString();


			// Even indexes use box 1 and odd indexes use box 2, so neighbouring rows alternate.
			if(_index%2==0)
			{
			bg.spriteName = "icon_bg_box_1";
				
			}else
			{
				bg.spriteName = "icon_bg_box_2";
			}



			// State 0 marks the defending side; any other value marks the attacking side.
			if(_state==0)
				{
				icon.spriteName = "icon_tenacity_small";
				partyLabel.text = "@window city battle defend party";
				}else
				{
					icon.spriteName = "icon_attack_small";
					partyLabel.text = "@window city battle attack party";
				}



		}
	}
		
}
