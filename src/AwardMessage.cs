/*
 * Sets up one sign-in reward box. It stores a one-based index and the description in awardIndex,
 * hands that object to the button as its data, and picks the box sprite and day-label colour from
 * intStyle.
 */
using System;
using UnityEngine;

public class AwardMessage : MonoBehaviour
{
    private String desc;
    public UISprite sprite;
    public UILabel labelDay;
    public NGUI_buttonBase button;
    public AwardIndex awardIndex = new AwardIndex();
    public  void setData(String descc, string days,int index,int intStyle)
    {
        desc = descc;
        // The caller's index is zero-based and the stored one is one higher, so index 0 becomes 1.
        awardIndex.index = index + 1;
        awardIndex.awardDesc = desc;
        button.data = awardIndex;


        string str = Translator.trans(days);
        // Style 1 shows the can-get box with a green label, 0 the cannot-get box with a red label,
        // and any other value the already-got box.
        if(intStyle==1)
        {
          
            sprite.spriteName = "icon_sign_box_canget";
            labelDay.text = ColorKit.setLabelColor(str, UILabelColor.GREEN);
            
        }else if(intStyle==0)
        {
            sprite.spriteName = "icon_sign_box_cantget";
            labelDay.text = ColorKit.setLabelColor(str, UILabelColor.RED);
         
        }else
        {
            sprite.spriteName = "icon_sign_box_hadget";
            labelDay.text = ColorKit.setLabelColor(str, UILabelColor.BODYLABEL);
           
        }
    }
}
