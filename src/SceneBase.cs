/*
 * Base scene component. init finds the "backGround" child and may start background music. The
 * addListener, removeListener and change overloads forward to a private ChangeListenerList.
 * OnDestroy frees cached textures and atlases. destroy removes listeners, closes every window and
 * destroys the scene object.
 */
using UnityEngine;

public class SceneBase : MonoBehaviour
{
    protected GameObject backGround;
    private ChangeListenerList eventDispacher = new ChangeListenerList();

    public static float waitTime = 0;

    protected string bgAudioPath = "sounds/bg1";

    public virtual void init()
    {
        Log.debug("The Scene [" + this.ToString() + "] has be inited.");
        // init needs a child named "backGround". Subclasses that override init should call this to
        // get backGround set and the music started.
        backGround = transform.FindChild("backGround").gameObject;
        initBGM();
    }

    public virtual void OnDestroy()
    {
        Log.debug("The Scene [" + this.ToString() + "] has be Destroy.");
        // Cleanup failures raising SystemException are swallowed so that the scene's destruction
        // continues.
        try
        {
            ResourceManager.instance.clearTextures();
            ResourceManager.instance.clearUIAtlas();
            // Unused assets are unloaded before the garbage collection runs.
            Resources.UnloadUnusedAssets();
            //释放内存
            System.GC.Collect();  
		}
        catch (System.SystemException)
        {}
    }


    protected virtual void initBGM()
    {
        var _ins = Player.self;
        int systemSwitch = _ins.getManorBases().getSystemSwitch();
        // Music plays only when SystemSwitchManager accepts the player's switch value with 32.
        // Subclasses can set bgAudioPath before init runs.
        if (SystemSwitchManager.checkSystemSwitch(systemSwitch, 32))
        {
            AudioManager.instance.playBGM(bgAudioPath);
        }
    }

    #region eventDispacher
    public void addListener(ChangeListener listener)
    {
        eventDispacher.addListener(listener);
    }
    public virtual void removeListener(ChangeListener listener)
    {
        eventDispacher.removeListener(listener);
    }

    public virtual void removeListeners()
    {
        eventDispacher.removeListeners();
    }

    public virtual void change(object source, int type)
    {
        // Each overload passes its arguments unchanged to the dispatcher, which notifies the
        // registered listeners.
        eventDispacher.change(source, type);
    }
    public virtual void change(object source, int type, int value)
    {
        eventDispacher.change(source, type, value);
    }
    public virtual void change(object source, int type, int v1, int v2)
    {
        eventDispacher.change(source, type, v1, v2);
    }
    public virtual void change(object source, int type, int v1, int v2, int v3)
    {
        eventDispacher.change(source, type, v1, v2, v3);
    }
    public virtual void change(object source, int type, int v1, long v2, int v3)
    {
        eventDispacher.change(source, type, v1, v2, v3);
    }
    public virtual void change(object source, int type, object value)
    {
        eventDispacher.change(source, type, value);
    }
    public virtual void change(object source, int type, object v1, object v2)
    {
        eventDispacher.change(source, type, v1, v2);
    }
    public virtual void change(object source, int type, object v1, object v2, object v3)
    {
        eventDispacher.change(source, type, v1, v2, v3);
    }

    #endregion

    public virtual void destroy()
    {
        // Listeners are cleared before the windows close and the object is destroyed. Unity's
        // Destroy takes effect at the end of the frame.
        removeListeners();
        WindowManager.closeAll(true);
        Destroy(gameObject);
        Destroy(this);
    }
}
