/*
 * Abstract base for loaders. It holds a url and a callback, and subclasses implement start as a
 * coroutine that reports DONE, PROGRESS or ERROR by calling the callback with an ActionEvent.
 */
using System.Collections;

public abstract class Loader : System.IDisposable
{
    protected string url;
    protected callBack call;
    public const string DONE = "done";
    public const string PROGRESS = "progress";
    public const string ERROR = "error";

    public delegate void callBack(ActionEvent action);

    public abstract IEnumerator start();

    public abstract void Dispose();

    public abstract bool isExists();

    public Loader(string url, Loader.callBack call)
    {
        this.url = url;
        this.call = call;
    }
    private Loader()
    { 
        
    }
    public string getUrl(){
		return url;
	}

}
