/*
 * Fills one row of the saved-positions list. The view button carries the location itself. The
 * delete button carries a LocationMsg holding the row's index and list type, which
 * WindowRecordPosition reads back when the row is deleted or viewed.
 */
using UnityEngine;

public class RecordMessageBox : MonoBehaviour {
    public UILabel nameLabel;
    public int indexBox;
	public NGUI_buttonBase viewBase;
	public NGUI_buttonBase deleteBase;
    public UISprite backSprite;
    public UILabel locationLabel;

    public void InitSetData(LocationXY locationxy,int index,int type)
    {
        viewBase.data = locationxy;
        LocationMsg loca = new LocationMsg();
        loca.index = index;
        loca.type = type;
        deleteBase.data = loca;
        nameLabel.text = locationxy.getStr();
        // The coordinates are wrapped in NGUI colour markup, so they draw in that colour up to the
        // closing [-].
        locationLabel.text = Translator.trans("WindowBasesInfo1") + " [d7cb2b]("+locationxy.getX()+","+locationxy.getY()+")[-]";
        indexBox = index;

        // The background sprite alternates by index: row 0 gets icon_bg_box_1, row 1 gets
        // icon_bg_box_2, row 2 gets icon_bg_box_1 again.
        if (index % 2 == 0 )
        {
            backSprite.spriteName = "icon_bg_box_1";
        }
        else
        {
            backSprite.spriteName = "icon_bg_box_2";
        }
    }
    
}
