/*
 * Shows the total gold and money needed to cure every wounded soldier, refreshed on Start and by
 * PanelCureArmy.update. Gold is shown as at least 1, matching the cure-all prompt.
 */
using UnityEngine;

public class WeakAllSoldierItem : MonoBehaviour,IView {



	public UILabel goldLabel ;
	public UILabel moneyLabel ;
	
	void Start () {
		update ();
	}
	
	public void update ()
	{
		Player player = Player.self;
		ManorBases manorBases = player.getManorBases ();

		int gold = manorBases.getAllCostGold ();
		gold = gold <= 0 ? 1 : gold;
		goldLabel.text = StringKit.intToThousand (gold) +Translator.trans("gold");
		moneyLabel.text = StringKit.intToThousand (manorBases.getAllCostMoney()) + Translator.trans ("money");
	}

}
