/*
 * Shows a Prop as the sprite named by its sid in the atlas assigned in Awake. Assigning prop does
 * not redraw, so callers must call update.
 */
using UnityEngine;

/// <summary>
/// 道具显示 使用图集的方式。
/// </summary>
public class PropGird : MonoBehaviour
{
    private Prop _prop;
    public UIAtlas atlas;
    public UISprite icon;

    public void Awake()
    {
        icon.atlas = atlas;
    }

    public Prop prop
    {
        get { return _prop; }
        set
        {
            _prop = value;
        }
    }

    public void update()
    {
        // With no prop set, the current sprite is left unchanged.
        if (_prop != null)
        {
            icon.spriteName = _prop.getSid().ToString();
        }
    }
}
