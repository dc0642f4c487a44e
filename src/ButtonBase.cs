/*
 * Turns a button click into a scene command. OnClick drops clicks that come too soon after the
 * last accepted one, looks up the ButtonCommand value whose name equals cmd, and passes it to the
 * current scene's change. The name-to-value table is built once and shared by every button.
 */
using UnityEngine;
using System.Collections;

public class ButtonBase : MonoBehaviour
{
    public string cmd;

    private static Hashtable cmdMap = null;

    //用于设置每次点击的间隔，更好的做法是设置界面标志
    private int currentTime = 0;
    public static readonly int IDLE_TIME = 1;

    public virtual void OnClick()
    {
        if (currentTime == 0)
        {
            currentTime = TimeKit.getSecondTime();
        }
        else
        {
            //设置点击间隔为1秒
            if (TimeKit.getSecondTime() - currentTime > IDLE_TIME)
            {
                // A click after the interval records its time and goes through, so the next
                // click is measured from it.
                currentTime = TimeKit.getSecondTime();
            }else{
                return;
            }
        }

        SceneManager.instance.getScene().change(this, getCmdType(this.cmd));
    }



    public static int getCmdType(string key)
    {
        // Built on first lookup from every ButtonCommand member name. A key that is not one of
        // those names gives null, and the int cast then throws.
        if (cmdMap == null)
        {
            cmdMap = new Hashtable();
            foreach (int i in System.Enum.GetValues(typeof(ButtonCommand)))
            {
                string name = System.Enum.GetName(typeof(ButtonCommand), i) as string;
                cmdMap.Add(name, i);
            }
        }
        return (int)cmdMap[key];
    }


}
