/*
 * Fills one bonus row in the UI with an icon, a title and a current/total text, and shows a marker
 * unless the ratio is close to full.
 */
using UnityEngine;

public class MagicdragonAttribute : MonoBehaviour
{
    //伤害加成图标
    public UISprite iconSprite;
    //图标名称
    public UILabel title;
    //伤害加成到上限百分比
    public UILabel updateValue;
    public GameObject addSprite;

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="title">文本ID</param>
    /// <param name="currentNum">当前进度</param>
    /// <param name="TotleNum">总进度</param>
    public void setData(string style, string title, int currentNum, int TotleNum)
    {
        iconSprite.spriteName = style;
        this.title.text = title;
        updateValue.text = currentNum + "/" + TotleNum;
        // The marker is hidden only within 5% of full: 20/20 gives 1.0 and hides it, while 10/20
        // gives 0.5 and shows it. A zero total gives infinity or NaN, which falls outside the
        // range, so the marker shows.
        float r = (float)currentNum / (float)TotleNum;
        if (r > 0.95f && r < 1.05f)
        {
            addSprite.SetActive(false);
        }
        else
        {
            addSprite.SetActive(true);
        }
    }

}
