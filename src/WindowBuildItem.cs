/*
 * Holds one requirement row's icon, tick and three labels; setData fills them all at once, showing
 * the tick only when okname is true.
 */
using UnityEngine;

public class WindowBuildItem : MonoBehaviour
{
    public UISprite iconSprite;
    public UISprite okSprite;

    public UILabel kindLabel;
    public UILabel needLabel;
    public UILabel haveLabel;

    public void setData(string namesprite, bool okname, string kind, string need, string havel)
    {
        iconSprite.spriteName = namesprite;
        okSprite.alpha = okname ? 1 : 0;
        kindLabel.text = kind;
        needLabel.text = need;
        haveLabel.text = havel;
    }
}
