/*
 * Draws a texture through the UITexture found in Awake. setSize writes the object's local scale.
 */
using UnityEngine;

/**
 * 用于图片的绘制
 * 使用纹理来进行绘制
 * **/
public class Image : MonoBehaviour
{
    protected UITexture texture;

    public void Awake()
    {
        texture = GetComponent<UITexture>();
    }

    public void setTextture(Texture2D texture)
    {
        this.texture.mainTexture = texture;
    }

    public void setSize(Vector3 v3)
    {
        this.transform.localScale = v3;
    }
}
