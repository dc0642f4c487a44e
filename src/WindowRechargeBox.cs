using UnityEngine;

/// <summary>
/// One top-up offer row of WindowRecharge; selectSprite shows the radio state.
/// </summary>
public class WindowRechargeBox : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel priceLabel;
	public UILabel goldLabel;
	public UILabel descLabel;
	public UISprite icon;
	public UISprite selectSprite;

	public void setData(Good good, bool selected)
	{
		nameLabel.text = good.name;
		priceLabel.text = good.price;
		goldLabel.text = good.gold;
		descLabel.text = good.desc;
		icon.spriteName = good.icon;
		selectSprite.spriteName = selected ? "icon_radio_fg" : "icon_radio_bg";
		// The row is its own button; WindowRecharge.change(110) finds the box from the clicked button's object.
		NGUI_buttonBase button = GetComponent<NGUI_buttonBase>();
		if (button != null)
		{
			button.cmd = "CMD_WINDOWRECHARGE_SELECTITEM";
			button.data = good;
		}
	}
}
