/*
 * Displays one tavern general as a list box. The angle property holds the general. update writes
 * its colored name, level, every effect name (one per line) and style sprite into the labels and
 * icon. update changes nothing when angle is null. SetData only toggles spriteIcon.
 */
using UnityEngine;

public class WindowTavern_box : MonoBehaviour, IView
{
    public IconGrid icon;
    public UILabel labelName;
    public UILabel labelLevel;
    public UILabel labelAttack;
    public UILabel labelDefense;
    public UISprite spriteIcon;

    private Angle _angle;
    public Angle angle
    {
        get
        {
            return _angle;
        }
        set
        {
            _angle = value;
        }
    }

    public UISprite sprite;
    public int index = 1;//位置

    public void SetData(bool hasReturn,int indexf)
    {
        if (hasReturn)
        {
            spriteIcon.gameObject.SetActive(true);
        }
        else
        {
            spriteIcon.gameObject.SetActive(false);
        }
    }

    public void update()
    {
        if (_angle != null)
        {
            labelName.text = ColorKit.setLabelColor(_angle.getName(), _angle.getQuality());
            labelLevel.text = StringKit.toLevel(_angle.getLevel());//等级
            int[] l = _angle.getEffectSids();
            string s = string.Empty;
            for (int i = 0; i < l.Length; i++)
            {
                ChangeAttributeEffect ci = ChangeAttributeEffect.factory.newSample(l[i]) as ChangeAttributeEffect;
                // Each name is followed by a newline, so two effects give two lines and a trailing
                // newline.
                s += ci.getName() + "\n";
            }
            labelAttack.text = s;
            icon.spriteName = _angle.getStyle();
        }
    }
}
