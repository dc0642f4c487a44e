/*
 * Runs the dice-roll window. begin starts three dice animations, sends a getDice request with this
 * window as listener, and resets a frame counter. action stores the returned buffer on success, or
 * closes the window with a tip on failure. Update waits until at least 60 frames have passed and
 * the data has arrived. It then closes this window and hands the buffer to a newly opened
 * Windowtavern_win.
 */
using UnityEngine;
using System.Collections;
using SmoothMoves;

public class WindowTavern_Choose : NGUI_windowBase, ActionListener
{
    public BoneAnimation dice1;
    public BoneAnimation dice2;
    public BoneAnimation dice3;
    private int time = 0;
    private ByteBuffer datas = null;
    protected override void begin()
    {
        base.begin();
        // The integer Random.Range excludes its maximum, so t1, t2 and t3 are always 1, 3 and 5,
        // which play "a1", "a3" and "a5".
        int t1 = UnityEngine.Random.Range(1, 2);
        int t2 = UnityEngine.Random.Range(3, 4);
        int t3 = UnityEngine.Random.Range(5, 6);
        changDice(t1, t2, t3);
        getDice();
        time = 0;
    }

    private void changDice(int t1,int t2,int t3)
    {
        dice1.Play("a" + t1);
        dice2.Play("a" + t2);
        dice3.Play("a" + t3);
    }

    private void Update()
    {
        // Counts frames, not seconds, so the wait depends on frame rate; at 30 fps, 60 frames take
        // two seconds.
        time++;
        if (time >= 60 && datas != null)
        {
            // Both conditions are needed: the animation gets its minimum time, and the result
            // window only opens with data.
            WindowManager.closeWindow(this.name, true);
            Windowtavern_win win = WindowManager.openWindow("Windowtavern_win") as Windowtavern_win;
            win.getDice(datas);
        }
    }

    public void getDice()
    {
        ActionEvent action = new ActionEvent(this, "getDice");
        AngleManager.getDice(action);
    }


    #region 延时调用接口
    private System.Collections.IEnumerator OpenLoad(float wtime)
    {
        //打开loading动画
        yield return new WaitForSeconds(wtime);

        WindowManager.openWindow("WindowLoading");
    }
    #endregion

    public void action(ActionEvent actionEvent)
    {
        string action = actionEvent.action as string;
        // Matches the action name given to the ActionEvent in getDice.
        if (action == "getDice")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer data = actionEvent.parameter as ByteBuffer;
                datas = data;

            }
            else
            {
                DataAccessException da = actionEvent.parameter as DataAccessException;
                Log.error("getDice is error,message=" + da.Message, da);
                WindowManager.closeWindow(this.name, true);
                Tips.show("getDice is error,message=" + da.Message);
            }
        }
    }

}
