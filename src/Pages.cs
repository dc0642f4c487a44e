/*
 * Rebuilds a tab's daily task list. CreatePages removes old children but keeps the two hidden
 * templates. For each PageData it clones a title and a DisItems panel under this transform, then
 * asks the UITable to reposition. Clone names come from one six-digit counter, so page 0 gives
 * 000000 and 000001 and page 1 gives 000002 and 000003.
 */
using UnityEngine;
using System.Collections.Generic;
//tap下的pages面板
//用于每日任务列表数据

public class Pages : MonoBehaviour
{
    public UITable curTable;
    public Transform titleTransTemplate;//标题模板
    public DisItems  itemsTemplate;//页面管理类模板(包含 page 的 itemicon )


    /// <summary>
    /// Page count from the latest CreatePages call.
    /// </summary>
    private int LisNum;
    void Awake()
    {
    }

    /// <summary>
    /// 每日任务列表数据创建
    /// </summary>
    /// <param name="pds"></param>
    public void CreatePages(List<PageData> pds, int tabIndex)
    {
        LisNum = pds.Count;

        //初始化克隆模板和静态数据
        titleTransTemplate.gameObject.SetActive(false);
        itemsTemplate.gameObject.SetActive(false);

        //删除子物体
        foreach (Transform t in transform)
        {
            bool canDestroy = true;
            // The templates are children too and must survive, because later calls clone from them
            // again.
            if (t == titleTransTemplate.transform)
            {
                canDestroy = false;
            }
            else if (t == itemsTemplate.transform)
            {
                canDestroy = false;
            }
            if (canDestroy)
            {
                
                Destroy(t.gameObject);
            }
        }
        int num = 0;
        //创建新子物体
        for (int i = 0; i < pds.Count; i++)
        {
            PageData pd = pds[i];
            //克隆分页标签
            GameObject go = Instantiate(titleTransTemplate.gameObject, titleTransTemplate.position, titleTransTemplate.rotation) as GameObject;
            PageTitle p = go.GetComponent<PageTitle>();
            p.title.text = pd.title;
            go.transform.parent = transform;
            // The title takes the current counter and the panel takes the next one, so names
            // follow creation order.
            go.name = num.ToString("D6");
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0);
            num++;
            go.gameObject.SetActive(true);

            //克隆面板管理对象
            GameObject go2 = Instantiate(itemsTemplate.gameObject, itemsTemplate.transform.position, itemsTemplate.transform.rotation) as GameObject;
            go2.name= num.ToString("D6");
            num++;
            DisItems go2ds = go2.GetComponent<DisItems>();
            // Items are built before the panel is parented. The page index i is passed to each
            // item's SetIndex.
            go2ds.CreateItems(pd.PageDatas, tabIndex, i);
            go2ds.transform.parent = transform;
            go2ds.transform.localScale = new Vector3(1, 1, 1);
            // Panels sit at local z -200, while titles sit at z 0.
            go2ds.transform.localPosition = new Vector3(go2ds.transform.localPosition.x, go2ds.transform.localPosition.y, -200);
            go2.SetActive(true);
        }



        //强制更新布局,会导致界面重复布局,开销可以
        curTable.repositionNow = true;

    }


}

/// <summary>
/// One title and its task entries. CreatePages turns this into a title clone and a DisItems panel.
/// </summary>
public class PageData
{
    public string title;
    public List<DisData> PageDatas;
}
