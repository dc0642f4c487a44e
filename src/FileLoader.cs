/*
 * Reads a whole local file into a byte array and reports the result through the loader callback.
 * start opens the file, sizes the buffer from the stream length and reads it synchronously.
 * endRead then calls readFileOK, which closes the stream and raises DONE, while any exception
 * raises ERROR with its message instead. Subclasses override readFileOK to process the bytes
 * before announcing completion.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class FileLoader : Loader, TimerListener
{

    protected FileInfo file;
    protected byte[] bytes;
    protected FileStream fs;
    private int oldTime;
    private TimerEvent timerEvent;
    public FileLoader(string url, Loader.callBack call)
        : base(url, call)
    { 
        file = new FileInfo(url);
    }

    public override IEnumerator start()
    {
        bool isError = false;
        try
        {
            fs = file.OpenRead();
            // A file longer than int range fails here or in Convert.ToInt32 below, and the catch
            // turns that into ERROR.
            bytes = new byte[fs.Length];
            timerEvent = new TimerEvent(this, "fixtimer", 500);
            // Unity's Mono completes BeginRead on a non-async stream at once, on the calling (main)
            // thread; .NET would finish it on a pool thread, so the read is done here the same way.
            fs.ReadExactly(bytes, 0, Convert.ToInt32(fs.Length));
            endRead(null);
            
        }
        catch (Exception error)
        {
            ActionEvent actionEvent = new ActionEvent(this, 0, Loader.ERROR,error.Message);
            call(actionEvent);
            isError = true;
        }
        yield return null;
    }


    private void endRead(System.IAsyncResult result) {
        TimerCenter.timerCenter.removeEvent(timerEvent);
       readFileOK();
    }
 
    public void onTimer(TimerEvent timerEvent) {
        int i = 1;
        ManagerLoading.self.runSceneLogin(i);
    }

    public override void Dispose()
    {
        if (fs != null)
        {
            fs.Close();
            fs.Dispose();
            TimerCenter.timerCenter.removeEvent(timerEvent);
        }
    }

    public override bool isExists()
    {
        return file.Exists;
    }
    public byte[] getBytes()
    {
        return bytes;
    }

    protected virtual void readFileOK()
    {
        // Dispose closes only the stream; the bytes stay in the field, so getBytes still works
        // inside the DONE callback.
        Dispose();
        ActionEvent actionEvent = new ActionEvent(this, Loader.DONE);
        call(actionEvent);
    }
}
