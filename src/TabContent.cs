using System.Collections.Generic;
using UnityEngine;
//每个tab相当于分页标签

//用以界面管理,对于克隆生成内容进行显示隐藏处理
public class TabContent : MonoBehaviour
{
    public Pages pages;
    public Transform child1;
    public Transform child2;
    public Transform child3;


    /// <summary>
    /// 初始化页面所有组件
    /// </summary>
    public void SetChildLocalPosition()
    {
        // Fixed layout for child1; a reused page restores its own values with setChild1Transform.
        child1.localPosition = new Vector3(-266.7397f, -275.0842f, 0);
        child1.GetComponent<UIPanel>().clipRange = new Vector4(262.5949f, -242.3f, 605.47f, 705.9f);
    }

    /// <summary>
    /// 获取每日任务child1 组件的位置信息
    /// </summary>
    /// <returns></returns>
    public Vector3 getChild1LocalPosition()
    {
        return child1.localPosition;
    }

    /// <summary>
    /// 获取每日任务child1 组件的面板信息
    /// </summary>
    /// <returns></returns>
    public Vector4 getChild1PanelRange()
    {
        return child1.GetComponent<UIPanel>().clipRange;
    }

    /// <summary>
    /// 设置child1组件位置尺寸信息,使其适应页面复用的适配
    /// </summary>
    /// <param name="localposition"></param>
    /// <param name="panelRange"></param>
    public void setChild1Transform(Vector3 localposition,Vector4 panelRange)
    {
        child1.localPosition = localposition;
        child1.GetComponent<UIPanel>().clipRange = panelRange;
    }

    /// <summary>
    /// 显示tab界面
    /// </summary>
    public void ShowTabContent()
    {
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 隐藏tab界面
    /// </summary>
    public void HideTabContent()
    {
        // Hidden by shrinking to near zero rather than deactivating, so the content stays active.
        transform.localScale = new Vector3(0.001f,0.001f,0.001f);
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    /// <param name="pdata"></param>
    /// <param name="tabIndex"></param>
    public void UpdateData(List<PageData> pdata,int tabIndex)
    {
        if(pages != null)
            pages.CreatePages(pdata,tabIndex);
    }


}
