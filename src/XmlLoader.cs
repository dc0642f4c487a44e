/*
 * Loads an XML file into an XmlDocument, either from disk in start or from a URL through
 * startRemote. startRemote runs a WWWLoader on the given MonoBehaviour and parses its text in
 * wwwLoadOK. Success goes through readFileOK, which closes the file stream and raises DONE;
 * failures raise ERROR with the exception or download error message. External resolution is
 * disabled on each document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class XmlLoader : FileLoader
{
    private XmlDocument doc;
    public XmlLoader(string url, Loader.callBack call)
        : base(url, call)
    { 
        
    }
    public void startRemote(MonoBehaviour obj)
    {
        WWWLoader loader = new WWWLoader(url, wwwLoadOK);
        obj.StartCoroutine(loader.start());
    }
    public override IEnumerator start()
    {
        bool isError = false;
        try
        {
            fs = file.OpenRead();
            doc = new XmlDocument();
            doc.XmlResolver = null;
            // Parsed straight from the stream, so bytes stays null for an XmlLoader.
            doc.Load(fs);
        }
        catch (Exception error)
        {
            ActionEvent actionEvent = new ActionEvent(this,0,Loader.ERROR,error.Message);
            call(actionEvent);
            isError = true;
        }
        if (!isError)
        {
            // readFileOK runs only when no exception occurred, so the callback receives exactly
            // one of DONE or ERROR.
            readFileOK();
        }
        yield return null;
    }
    public XmlDocument getXmlDocument()
    {
        return doc;
    }

    private void wwwLoadOK(ActionEvent actionEvent)
    {
        String action = actionEvent.action as string;
        WWWLoader loader = actionEvent.source as WWWLoader;
        if (action == Loader.DONE)
        {
            doc = new XmlDocument();
            doc.XmlResolver = null;
            // A LoadXml failure here disposes the loader and raises ERROR.
            try
            {
                doc.LoadXml(loader.getWWW().text);
            }
            catch (Exception error)
            {
                loader.Dispose();
                ActionEvent errorEvent = new ActionEvent(this, 0, Loader.ERROR, error.Message);
                call(errorEvent);
                return;
            }
            loader.Dispose();
            readFileOK();
        }  
        else if (action == Loader.ERROR)
        {
            ActionEvent actionEvent2 = new ActionEvent(this, 0, Loader.ERROR, loader.getWWW().error);
            call(actionEvent2);
        }
    }

}
