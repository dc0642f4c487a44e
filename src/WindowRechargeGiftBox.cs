using UnityEngine;

/// <summary>
/// One limited-time gift of WindowRecharge: its name and picture (WindowRecharge.gifts rows).
/// </summary>
public class WindowRechargeGiftBox : MonoBehaviour
{
	public UILabel nameLabel;
	public UISprite icon;

	public void setData(string name, string spriteName)
	{
		nameLabel.text = name;
		icon.spriteName = spriteName;
	}
}
