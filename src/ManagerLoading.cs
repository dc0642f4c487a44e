/*
 * Drives a loading screen's progress slider and label from a shared static percentage, and
 * destroys the screen's GameObject when the value reaches exactly 100. initManagerLoading must run
 * first. It stores the instance in self, which the progress methods call through, and scales the
 * backgrounds to the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManagerLoading:MonoBehaviour
{
    public static bool isRun;
    private int oldValue = 0;

    public UISlider proccessSlider;
    public UILabel proccessLabel;
    public static  int proccessValue = 0;
    public GameObject bodyScreen;
    public GameObject backScreen;

    public static ManagerLoading self;

    public void initManagerLoading()
    {
        self = this;
        setScreen();
    }

    private int MAX_VALUE = 100;
    private int oldTime = 0;
    //新的进度加载方法
    public  void timeManagerUpdate(int v)
    {
        proccessValue = v;
        if (this != null && base.gameObject == null)
        {
            return;
        }
        setProcess(proccessValue);
        // Only exactly 100 closes the screen; the callers clamp the value so it never passes 100.
        if (proccessValue == 100)
        {
            closeGameobect();
        }
    }
    /**
     * 用于Login加载
     */
    public void runSceneLogin()
    {
        // Adds one percent every 0.02 seconds from the current value, so starting at 0 the screen
        // closes after about 2 seconds.
        InvokeRepeating("updateProccessValue", 0, 0.02f);
    }

    /**
        * 用于Login加载
        */
    public void runSceneLogin(int fix)
    {
        proccessValue += fix;
        // Capped at 99 so this path never closes the screen; a later 100 from another path does.
        proccessValue = (proccessValue >= 100) ? 99 : proccessValue;
        self.timeManagerUpdate(proccessValue);
    }

    private IEnumerator runSceneLogin(float time)
    {
        // Jumps to 80, climbs through 81 to 99 in 19 steps 0.1 s apart, and finally sends 100 to
        // close.
        proccessValue = 80;
        for (int i = 0; i < 19; i++)
        {
            self.timeManagerUpdate(++proccessValue);
            yield return new WaitForSeconds(0.1f);
        }
       self.timeManagerUpdate(100);
    }

    private void updateProccessValue()
    {
        proccessValue ++;
        proccessValue = (proccessValue >= 100) ? 100 : proccessValue;
        self.timeManagerUpdate(proccessValue);
    }
    /***
 * 设置背景
 */
    void setScreen()
    {
        float scalex = (float)Screen.width / 640f;
        float scaley = (float)Screen.height / 960f;
        if (backScreen != null)
        {
            backScreen.transform.localScale = new Vector3(scalex, scaley, 1);
        }

        float nowscale = (float)Screen.width / (float)Screen.height;

        // Wider than 2:3 fits by height, otherwise by width; for example 1080x1920 has ratio
        // 0.5625, so both scales become 1080/640 = 1.6875.
        if (nowscale > 0.667f)
        {//宽屏，宽高比大于2:3
            scaley = (float)Screen.height / 960f;
            scalex = scaley;
        }
        else
        {
            scalex = (float)Screen.width / 640f;
            scaley = scalex;
        }

        if (bodyScreen != null)
        {
            bodyScreen.transform.localScale = new Vector3(scalex, scaley, 1);
        }
    }

    void setProcess(int process)
    {
        proccessLabel.text = process.ToString();
        // For example, 45 maps to 0.45 on the slider.
        proccessSlider.sliderValue = (float)process / MAX_VALUE;
    }
    void closeGameobect()
    {
        oldValue = 0;
        // Resetting the static value lets the next loading screen start at 0.
        proccessValue = 0;
        if (base.gameObject != null)
        {
            Destroy(base.gameObject);
        }
    }
}
