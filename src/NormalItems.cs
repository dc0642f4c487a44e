/*
 * Fills the daily task panel from an array of DailyTask objects. It first resets the player's
 * daily counters when the stored task time is on another day. Each slot then gets its name, state,
 * stars and sprite, and unused slots are shrunk. If a task is accepted or finished, only that
 * slot's button stays visible, with progress text, and the discard button appears. Once the daily
 * count reaches 5, all buttons hide and reset replaces refresh. The title shows the daily count.
 */
using System;
using UnityEngine;

public class NormalItems : MonoBehaviour
{
    public DisItem_Child[] disItems;
    public UILabel titleLabel;//title
    public object[] dts;
    public GameObject discardButton;
    public GameObject resetButton;
    public GameObject refershButton;

    [HideInInspector]
    public int dis = -1;

    /// <summary>
    /// 确定每日任务面板显示状态
    /// </summary>
    /// <param name="dta"></param>
    public void showItems(object[] dta)
    {
        dts = dta;
        dis = -1;
        int nowTime = TimeKit.getSecondTime();
        int lastTime = Player.self.getDailyTaskTime();
        //重置每日任务
        if (!DateKit.isInSameDay(nowTime, lastTime))
        {
            Player.self.setDailyTaskCount(0);
            Player.self.setResetDailyTaskNum(0);
            Player.self.setDailyTaskTime(nowTime);
        }

        for (int i = 0; i < disItems.Length; i++)
        {
            // Stops early when there are fewer tasks than slots.
            if (i == dts.Length)
            {
                break;
            }
            DailyTask dt = dts[i] as DailyTask;
            if (dt.getIsAccept() || dt.getIsFinish())
            {
                // Later matches overwrite earlier ones, so with two active tasks the higher index
                // wins.
                dis = i;
            }

            
            disItems[i].transform.localScale = Vector3.one;
            disItems[i].button.transform.localScale = Vector3.one;
            string str = string.Empty;
            str = dt.getName();
            // Not accepted gives HasNotBegin. Accepted but not finished gives HasBegin. Accepted
            // and finished gives Over.
            CurTaskState curTaskState = CurTaskState.HasNotBegin;
            if (!dt.getIsAccept())
            {
                curTaskState = CurTaskState.HasNotBegin;
            }
            else if (!dt.getIsFinish())
            {
                curTaskState = CurTaskState.HasBegin;
            }
            else
            {
                curTaskState = CurTaskState.Over;
            }
            
            int starNum = starNum = dt.getStarLevel();
            disItems[i].dailyTask = dt;
            disItems[i].SetData(str, curTaskState, starNum, dt.getTaskSprite());
        }

        if (dts.Length < disItems.Length)
        {
            for (int i = dts.Length; i < disItems.Length; i++)
            {
                // Shrinks only x and y; z stays 1.
                disItems[i].transform.localScale = new Vector3(.001f, .001f, 1);
            }
        }

        if (dis >= 0)
        {
            for (int i = 0; i < disItems.Length; i++)
            {
                if (i == dis)
                {
                    disItems[i].button.transform.localScale = Vector3.one;
                    DailyTask dt = dts[dis] as DailyTask;
                    // Progress text is the translated prefix followed by num/max, for example 2/5.
                    string s = Translator.trans("curStep5") + dt.getNum() + "/" + dt.getMaxNum();
                    disItems[i].InitData(s);
                }
                else
                {
                    disItems[i].button.transform.localScale = new Vector3(.001f, .001f, 1);
                }
            }
            discardButton.gameObject.SetActive(true);
            // This step hides reset, but the daily cap check below runs afterwards and can show it
            // again.
            resetButton.SetActive(false);
        }
        else
        {
            discardButton.gameObject.SetActive(false);
        }
        // Runs last, so reaching the cap of 5 also hides the single active button kept visible
        // above.
        if (Player.self.getDailyTaskCount() >= 5)
        {
            for (int i = 0; i < disItems.Length; i++)
            {
                disItems[i].button.transform.localScale = new Vector3(.001f, .001f, 1);
            }
            resetButton.SetActive(true);
            refershButton.SetActive(false);
        }
        else
        {
            resetButton.SetActive(false);
            refershButton.SetActive(true);
        }
        string str1 = Translator.trans("WindowTaskNormal");
        // Every "x" in the translated text is replaced with the daily count.
        str1 = str1.Replace("x", Player.self.getDailyTaskCount().ToString());
        titleLabel.text = str1;
    }
}
