/*
 * Displays an icon sprite. Assigning prop, skill or angle sets spriteName from that object's
 * getStyle, and setting spriteName runs update. update applies the atlas if one is set, sets the
 * sprite, sizes it pixel-perfect and destroys this object's UIPanel.
 */
using UnityEngine;


/// <summary>
/// 用来显示icon的控件，根据传入的对象判断显示的图片。
/// 抽象概括的缺点： 设置一个变量时，其余的都必须清空。现在看起来这个实现存在缺点，由于字面属性的限制。spriteName是string型。无法为其赋对象
/// </summary>
public class IconGrid : MonoBehaviour
{
    public UIAtlas atlas;
    public UISprite icon;

    //data可以是任何东西，通过解析用来设置属性。
    public System.Object data;

    private string _spriteName;
    public string spriteName
    {
        get { return _spriteName; }
        set
        {
            _spriteName = value;
            update();
        }
    }

    private Prop _prop;
    public Prop prop
    {
        get { return _prop; }
        set
        {
            _prop = value;
            spriteName = _prop.getStyle();
        }
    }

    private ChangeAttributeEffect _skill;
    public ChangeAttributeEffect skill
    {
        get { return _skill; }
        set
        {
            _skill = value;
            spriteName = _skill.getStyle();
        }
    }

    private Angle _angle;
    public Angle angle
    {
        get { return _angle; }
        set
        {
            _angle = value;
            spriteName = _angle.getStyle();
        }
    }

    public void update()
    {
        // With no atlas assigned, the sprite name is looked up in whatever atlas icon already has.
        if (atlas != null)
        {
            icon.atlas = atlas;
        }
        icon.spriteName = spriteName;
        icon.MakePixelPerfect();
        // Runs on every sprite change, not just the first one.
        Destroy(this.GetComponent<UIPanel>());
    }
}
