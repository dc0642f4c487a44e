/*
 * Holds widget references for one resource row, which PanelResourceList fills; its update is
 * empty.
 */
using UnityEngine;

public class GridResource : MonoBehaviour, IView
{
    public UISprite headIcon;
    public UILabel percentLabel;
    public UILabel outputLabel;
    public UISlider percentSlider;
    public UILabel nameLabel;
    public UISprite sprite;
    public NGUI_buttonBase buttonBase;
    public void update()
    {
        
    }
}
