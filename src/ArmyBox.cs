/*
 * Unity component that holds the name label, icon sprite and count label for one army entry.
 */
using UnityEngine;

public class ArmyBox : MonoBehaviour {
	public UILabel name;
	public UISprite icon;
	public UILabel num;
}
