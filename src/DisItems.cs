/*
 * Builds and refreshes one page's list of task icons. CreateItems clones a hidden DisItem template
 * once per DisData, keeping the list order. ResetData later pushes new DisData into those same
 * items by position. Both methods use starNum to pick the SetData overload with or without stars.
 * SetScale shows or shrinks items by changing their scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisItems : MonoBehaviour
{
    public Pages pages;
    public UISprite backSriteTemplate;
    public Transform parents2;
    public GameObject itemTemplate;
    [HideInInspector]
    public List<DisItem> disItems;

    //自定义方法
    //重置数据
    public void ResetData(List<DisData> disDatas)
    {
        // Refreshing needs exactly one DisData per existing item, matched by index. If the counts
        // differ, it logs and leaves every item unchanged.
        if (disDatas.Count != disItems.Count)
        {
            Debug.LogError("not ==");
            return;
        }
        for (int i = 0; i < disItems.Count; i++)
        {
            DisData d = disDatas[i];
            // A DisData with starNum 0 or more goes to the overload that takes the star count. The
            // default of -1 goes to the overload without stars.
            if (d.starNum >= 0)
            {
                disItems[i].SetData(d.taskName, d.state, d.starNum, d.taskSprite);
            }
            else
            {
                disItems[i].SetData(d.taskName, d.state, d.taskSprite);
            }
        }
    }

    /// <summary>
    /// The item at index gets a scale of zero and every other item gets 0.001. An index outside the
    /// list leaves all items at 0.001.
    /// </summary>
    public void SetScale(int index)
    {
        for (int i = 0; i < disItems.Count; i++)
        {
            if (index == i)
            {
                disItems[i].transform.localScale = Vector3.zero;
            }
            else
            {
                disItems[i].transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            }
        }
    }
    void Awake()
    {
    }

    /// <summary>
    /// 行为创建
    /// </summary>
    /// <param name="disDatas"></param>
    public void CreateItems(List<DisData> disDatas, int tabIndex, int pageIndex)
    {
        //初始化克隆模板和静态数据
        disItems = new List<DisItem>();
        // The template is hidden so that only clones that are turned on below appear.
        itemTemplate.gameObject.SetActive(false);

        //删除子物体
        foreach (Transform t in transform)
        {
            bool canDestroy = true;
            if (canDestroy)
            {

                // Every child of this transform is removed before the new items are created.
                Destroy(t.gameObject);
            }
        }


        // With no data, parents2 is moved to a fixed local y and keeps its x and z.
        if (disDatas.Count == 0)
        {
            parents2.transform.localPosition = new Vector3(parents2.transform.localPosition.x, -185.2f, parents2.transform.localPosition.z);
        }

        //创建新子物体
        for (int i = 0; i < disDatas.Count; i++)
        {
            //克隆对象并设置数据
            GameObject go = Instantiate(itemTemplate, itemTemplate.transform.position, itemTemplate.transform.rotation) as GameObject;
            // Each clone is named after its index, so the first item is named "0".
            go.name = i.ToString();
            DisItem item = go.GetComponent<DisItem>();


            DisData data = disDatas[i];
            if (data.starNum >= 0)
            {
                item.SetData(data.taskName, data.state, data.starNum, data.taskSprite);
            }
            else
            {
                item.SetData(data.taskName, data.state, data.taskSprite);
            }

            go.transform.parent = transform;
            // Passes the tab, page and item index so each item knows its position.
            item.SetIndex(tabIndex, pageIndex, i);

            go.SetActive(true);

            // disItems grows in the same order as disDatas, which ResetData relies on when it
            // matches entries by index.
            disItems.Add(item);
        }
    }

}

//_________________创建tableitem
public class IconSubTask:NGUI_buttonBase
{
    public UISprite[] stars;
    public UISprite mainIcon;
}

/// <summary>
/// Plain record of one task icon's display values, read by DisItems and built into PageData lists.
/// </summary>
public class DisData
{
    public string taskName;
    public CurTaskState state;
    public string taskSprite;
    /// <summary>
    /// 设置这个数字大于等于0显示星级，反之不显示
    /// </summary>
    public int starNum = -1;
}
