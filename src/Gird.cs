/*
 * Grid cell that inherits ButtonBase's throttled click dispatch. It shows a texture on its child
 * "img" and exposes that child's local scale as size. Awake caches the components, so setTexture,
 * size and setDragPanel need Awake to have run first.
 */
using UnityEngine;

/**
 * 用于网格
 * **/
public class Gird : ButtonBase
{
    private UIDragPanelContents dragContent;
    private GameObject img;
    private UITexture texture;

    public void Awake()
    {
        dragContent = this.GetComponent<UIDragPanelContents>();
        img = this.transform.FindChild("img").gameObject;
        texture = img.GetComponent<UITexture>();
    }

    public void setTexture(Texture2D tt2d)
    {
        texture.mainTexture = tt2d;
    }

    public Vector3 size
    {
        get { return img.transform.localScale; }
        set { img.transform.localScale = value; }
    }

    public void setDragPanel(UIDraggablePanel panel)
    {
        dragContent.draggablePanel = panel;
    }
}
