using UnityEngine;
using System.Collections;

public class WWWLoader : Loader,TimerListener
{

    private WWW www;

    private TimerEvent timerEvent;

    public WWWLoader(string url, Loader.callBack call)
      : base(url, call)
    {

    }
    public override IEnumerator start()
    {
        timerEvent = new TimerEvent(this, "timer",TimerCenter.timerCenter.getFrame64());
        TimerCenter.timerCenter.addEvent(timerEvent);
        www = new WWW(url);

        yield return www;

        TimerCenter.timerCenter.removeEvent(timerEvent);

        if (string.IsNullOrEmpty(www.error))
        {
            ActionEvent actionEvent = new ActionEvent(this, Loader.DONE);
            call(actionEvent);
        }
        else
        {
            ActionEvent actionEvent = new ActionEvent(this, Loader.ERROR);
            call(actionEvent);
        }
    }
    public WWW getWWW()
    {
        return www;
    }


    /// <summary>
    /// Reports true, so callers cannot tell before starting that a remote file is missing.
    /// </summary>
    public override bool isExists()
    {
        return true;
    }

    public void onTimer(TimerEvent timerEvent)
    {
        if (www.progress <= 1)
        {
            ActionEvent actionEvent = new ActionEvent(this, Loader.PROGRESS);
            call(actionEvent);
        }
    }

    public override void Dispose()
    {
        if (www != null)
        {
            TimerCenter.timerCenter.removeEvent(timerEvent);
            www.Dispose();
        }
    }
}
