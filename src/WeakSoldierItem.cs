/*
 * One wounded-soldier row showing name, head icon, count, and the gold and money needed to cure
 * the whole count. PanelCureArmy sets soldier and then calls update.
 */
using UnityEngine;

public class WeakSoldierItem : MonoBehaviour,IView {



	public Soldier soldier {
		get {
			return _soldier;
		}
		// Besides storing the soldier, the setter puts it in both buttons' data so that
		// PanelCureArmy.change knows which soldier was clicked.
		set {
			_soldier = value;
			cureGoldButton.data = _soldier;
			cureMoenyButton.data = _soldier;
		}
	}
	private Soldier _soldier;

	public UILabel nameLabel ;
	public UILabel amountLabel ;
	public UILabel goldlLabel;
	public UILabel moneyLabel ;

	public IconGrid icon ;
	public NGUI_buttonBase cureGoldButton;
	public NGUI_buttonBase cureMoenyButton ;
	
	public void update ()
	{
	
		if (_soldier!=null) {
			ManorBases manorBases = Player.self.getManorBases ();
			int gold = manorBases.getCostGold (_soldier, _soldier.getNums ());
			// A gold cost of zero or less is shown as 1, matching PanelCureArmy's prompt.
			gold = gold <= 0 ? 1 : gold;
			nameLabel.text = _soldier.getName();
			icon.spriteName = _soldier.getHeadStyle();

			amountLabel.text = _soldier.getNums ().ToString ();
			goldlLabel.text = StringKit.intToThousand (gold)+Translator.trans("gold");
			moneyLabel.text = StringKit.intToThousand (manorBases.getCostMoney (_soldier, _soldier.getNums ())) + Translator.trans ("money");
		}
		
		
	
	}

}
