/*
 * Shows one gift package row with its translated description and allocation count. It hands a
 * PropAndNums holding the package sid and that count to the button, which is active only when
 * isAllocation is true.
 */
using UnityEngine;

public class AllocationMessage : MonoBehaviour {

	public IconGrid iconSprite;

	public UILabel contentLabel;

	public UILabel allacteDesLabel;

	public UILabel nameLabel;

	public  Prop giftPackage;

	public UISprite backSprite;

	public NGUI_buttonBase button;

	public PropAndNums propNums;

	public void SetData(Prop giftPack,int allocationdes,bool isAllocation,int index){
		giftPackage = giftPack;
		iconSprite.spriteName = giftPackage.getStyle();
		contentLabel.text = Translator.trans("WindowUnion_AllocationContent", giftPackage.getDescribe());
		allacteDesLabel.text = Translator.trans("WindowUnion_AllocationExplation", allocationdes.ToString());
		nameLabel.text = giftPackage.getName();
		// Even indexes get the first background and odd ones the second, e.g. index 3 gets
		// "icon_bg_box_2".
		if(index % 2 == 0){
			backSprite.spriteName = "icon_bg_box_1";
		}else{
			backSprite.spriteName = "icon_bg_box_2";
		}
		propNums = new PropAndNums();
		propNums.propsid = giftPackage.getSid();
		propNums.nums = allocationdes;
		button.data = propNums;
		button.gameObject.SetActive(isAllocation);
	}
}
