/*
 * Builds an AssetBundle from a file's bytes. After FileLoader has read them, readFileOK starts
 * creating the bundle from memory and registers a timer. onTimer then polls that request until it
 * finishes, stores the bundle and raises DONE.
 */
using UnityEngine;

public class AssetBundleLoader : FileLoader, TimerListener
{
    protected AssetBundle assetBundle;
    private AssetBundleCreateRequest request;
	public AssetBundleLoader(string url,Loader.callBack call):base(url,call)
	{
	}

    public void onTimer(TimerEvent timerEvent)
    {
        if (request.isDone)
        {
            TimerCenter.timerCenter.removeEvent(timerEvent);
            assetBundle = request.assetBundle;
            ActionEvent actionEvent = new ActionEvent(this, DONE);
            call(actionEvent);
        }
    }
    /// <summary>
    /// Null until onTimer has seen the creation request finish.
    /// </summary>
    public AssetBundle getAssetBundle()
    {
        return assetBundle;
    }

    protected override void readFileOK()
    {
        request = AssetBundle.CreateFromMemory(bytes);
        TimerCenter.timerCenter.addEvent(new TimerEvent(this, "timer", TimerCenter.timerCenter.getFrame64()));
    }
}
