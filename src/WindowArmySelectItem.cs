/*
 * References to one row's icon, name, count and selected highlight, used by WindowArmySelect to
 * fill and toggle the row.
 */
using UnityEngine;

public class WindowArmySelectItem : MonoBehaviour {

		public UISprite icon;
		public UILabel name;
		public UILabel num;
		public UISprite selectedSprite; 
}
