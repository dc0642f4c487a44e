/*
 * Singleton that loads the game's XML configuration into one shared XmlContext and reports the
 * outcome to change listeners as DONE or ERROR. load asks ResourceManager for the file, and loadOK
 * receives the loader's event. On success loadXmlOK parses the document into the context, either
 * taking it ready-parsed from an XmlLoader or parsing the text of a WWWLoader download itself. A
 * parse failure sets parseFailed so that loadOK skips DONE, and loader errors are logged and
 * forwarded as ERROR with the file name and message.
 */
using System;
using System.Xml;
using UnityEngine;


public class ConfigManager : ChangeListenerList
{
    public const int DONE = 1;
    public const int ERROR = 2;

    private XmlContext context = new XmlContext(null);
    private string configFileName;
    /// <summary>
    /// Set by loadXmlOK when a WWW download's text fails to parse; loadOK clears it before each
    /// parse and checks it afterwards.
    /// </summary>
    private bool parseFailed;
    private ConfigManager()
    { 
        
        // Stores the context itself and this manager in the context under the names "context" and
        // "configManager" before any document is parsed.
        context.set("context", context);
        context.set("configManager", this);
    }

    private readonly static ConfigManager _instance = new ConfigManager();
    public static ConfigManager instance
    {
        get {
            return _instance;
        }
    }
    public void load(string configFileName)
    {
        this.configFileName = configFileName;
        loadXml(configFileName, loadOK);
    }

    public XmlContext getXmlContext()
    {
        return context;
    }

    private void loadXml(string configFileName, Loader.callBack call)
    {
        // A null callback means a plain parse with no DONE raised afterwards, which is how
        // parseXml loads its extra files.
        if (call == null)
        {
            call = loadXmlOK;
        }
        ResourceManager.instance.loadXml(configFileName, call);
    }
    private void loadOK(ActionEvent actionEvent)
    {
        String action = actionEvent.action as string;
        Loader loader = actionEvent.source as Loader;
        if (action == Loader.DONE)
        {
            // The document is parsed before DONE is raised, so listeners see a filled context. A
            // parse failure from a WWW source raises ERROR only.
            parseFailed = false;
            loadXmlOK(actionEvent);
            if (!parseFailed)
            {
                change(this, DONE, actionEvent);
            }
        } else if (action == Loader.ERROR)
        {
            Log.error("loadXml error,file=" + loader.getUrl() + ",message="+actionEvent.parameter, null);
            change(this, ERROR, ("loadXml error,file=" + loader.getUrl() + ",message=" + actionEvent.parameter));
        }
    }

    private void loadXmlOK(ActionEvent actionEvent)
    {
        String action = actionEvent.action as string;
        Loader loader = actionEvent.source as Loader;
        if (action == Loader.DONE)
        {
            if ((loader as XmlLoader) != null)
            {
                XmlLoader xmlLoader = loader as XmlLoader;
                XmlDocument doc = xmlLoader.getXmlDocument();
                context.parse(doc);
            } else
            {
                try
                {
                    WWWLoader wwwLoader = loader as WWWLoader;
                    XmlDocument doc = new XmlDocument();
                    // Clearing the resolver stops external entities and DTDs from being fetched
                    // while the downloaded text is parsed.
                    doc.XmlResolver = null;
                    doc.LoadXml(wwwLoader.getWWW().text);
                    context.parse(doc);
                } catch (System.Exception e)
                {
                    parseFailed = true;
                    Log.error("loadXml error,file=" + loader.getUrl() + ",message=" + e.Message, e);
                    change(this, ERROR, ("loadXml error,file=" + loader.getUrl() + ",message=" + e.Message));
                }
            }
        } else if (action == Loader.ERROR)
        {
            Log.error("loadXml error,file=" + loader.getUrl() + ",message=" + actionEvent.parameter, null);
            change(this, ConfigManager.ERROR, ("loadXml error,file=" + loader.getUrl() + ",message=" + actionEvent.parameter));
        }
    }

    private void parseXml(string[] paths) {
        foreach (String path in paths)
        {
            loadXml(path, null);
        }
    }



}
