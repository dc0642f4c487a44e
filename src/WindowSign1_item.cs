/*
 * Sign-in calendar cell. setData stores the one-based award index and description on the button,
 * then picks its visuals from the state codes described above it.
 */
using UnityEngine;

public class WindowSign1_item : MonoBehaviour {

    public UILabel dayLabel;

    public UISprite getSprite;
    public UISprite backSprite;
    public UIImageButton imageButton;

    public NGUI_buttonBase button;
    public AwardIndex awardIndex = new AwardIndex();


    //判断当前是不是今天签到了   type 0表示今日已签到  1 表示今日未签 2 表示之前已签 3 表示之前未签
    public void setData(int state, int index,string desc) {
        awardIndex.index = index+1;
        awardIndex.awardDesc = desc;
        button.data = awardIndex;
        // States 0 and 1 show the day label; state 1 also colors it green and uses the guide frame
        // as its background.
        if (state == 0 || state == 1) {
            dayLabel.gameObject.SetActive(true);
            getSprite.gameObject.SetActive(false);

            setImageButton("tool_toumin");
            if (state == 1) {
                dayLabel.text = ColorKit.setLabelColor(dayLabel.text, UILabelColor.GREEN);
                setImageButton("Beginning_guid_frame");
            }

        }
        // State 2 swaps the label for the got sprite; state 3 has no branch, so the cell keeps
        // whatever it showed before.
        if (state == 2) {
            setImageButton("tool_toumin");
            dayLabel.gameObject.SetActive(false);
            getSprite.gameObject.SetActive(true);
        }


    }

    private void setImageButton(string image) {
        backSprite.spriteName = image;
        imageButton.normalSprite = image;
        imageButton.hoverSprite = image;
        imageButton.pressedSprite = image;
    }

}
