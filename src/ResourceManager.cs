/*
 * MonoBehaviour singleton that finds and loads game resources. Textures, atlases and audio clips
 * from Resources are cached in per-type hashtables keyed by path. Files, XML and asset bundles are
 * loaded through Loader subclasses whose start coroutines this component runs.
 * returnStreamingAssetsPath picks a download or cache directory when the file exists there and
 * otherwise falls back to the packaged or persistent data location. init must attach the component
 * before instance is read.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 资源管理器
/// </summary> 
public class ResourceManager : MonoBehaviour
{

    private static ResourceManager _instance;
    private static List<AssetBundle> AssetBundleList = new List<AssetBundle>();
    private Hashtable textures = new Hashtable();
    private Hashtable UIAtlasList = new Hashtable();
    private Hashtable audioList = new Hashtable();
    /// <summary>
    /// Prepended to the paths that returnStreamingAssetsPath returns when package is false.
    /// </summary>
    public static readonly string FILE_PREFIX = "file://";

    public static string PACKAGE_PATH = "D:/xmlloader/";
    public static string CACHE_PATH = "D:/xmlloader/";
    public const string SCENES_PATH = "scenes/";
    public static readonly string PACKAGE_LOACLPATH = Application.streamingAssetsPath + "/";
    public static readonly string CACHE_LOCALPATH = Application.persistentDataPath + "/StreamingAssets/";


    public static readonly string[] EX_INCLUDE = new string[] { };

    /// <summary>
    /// Called on every instance access, so a value assigned to either root elsewhere lasts only
    /// until the next access.
    /// </summary>
    public static void initPath()
    {
        PACKAGE_PATH = "D:/xmlloader/";
        CACHE_PATH = "D:/xmlloader/";
    }

    private ResourceManager()//构造方法
    { }

    public static ResourceManager instance
    {
        get
        {
            // Throws instead of creating the component, because a MonoBehaviour has to be attached
            // to a GameObject, which init does.
            if (_instance == null)
            {
                throw new System.ArgumentNullException(typeof(ResourceManager) + ",_instance is must init");
            }
            initPath();
            return _instance;
        }
    }
    public static void init(GameObject gameObject)
    {
        // AddComponent creates the instance; calling init a second time replaces the stored
        // instance with a new component.
        _instance = gameObject.AddComponent(typeof(ResourceManager)) as ResourceManager;
    }

    /// <summary>
    /// 测试字体转换成紋理
    /// </summary>
    public static void formatFontTexture()
    {
        TextAsset file  = Resources.Load("font/4000") as TextAsset;
        GameRoot.self.mainFont.characterInfo = null;
        // Asks the main font to place every character of the text asset loaded from "font/4000" in
        // its texture.
        GameRoot.self.mainFont.RequestCharactersInTexture(file.text);
    }
    public GameObject creatGameObject(string name)
    {
        GameObject originalObject = null;
        try
        {
            // Any failure here, such as Instantiate throwing on a missing resource, is logged, and
            // null is returned.
            originalObject = GameObject.Instantiate(Resources.Load(name)) as GameObject;
            originalObject.name = StringKit.getLastWord(name, "/");
        }
        catch (System.Exception e)
        {
            Log.error("Resource cant find the path : " + name, null);
        }
        return originalObject;
    }
    /// <param name="path">路径。</param>
    public AudioClip creatAudio(string path)
    {
        AudioClip audio = null;
        // A cache hit returns the stored clip. A miss loads from Resources and is cached only when
        // found, so a bad path is looked up and logged again on every call.
        if (audioList.Contains(path))
        {
            audio = audioList[path] as AudioClip;
        }
        else
        {
            audio = Resources.Load(path, typeof(AudioClip)) as AudioClip;
            if (audio == null)
            {
                Log.error("Error : the audio path :[" + path + "] is error", null);
                return null;
            }
            audioList.Add(path, audio);
        }
        return audio;
    }

    public Texture2D getTexture(string path)
    {
        Texture2D texture = null;
        // Same caching as creatAudio, keyed by the Resources path.
        if (textures.Contains(path))
        {
            texture = textures[path] as Texture2D;
        }
        else
        {
            texture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
            if (texture == null)
            {
                Log.error("Error : the texture path :[" + path + "] is error", null);
                return null;
            }
            textures.Add(path, texture);
        }
        return texture;
    }

    public UIAtlas getUIAtlas(string path)
    {
        UIAtlas uiAtlas = null;

        if (UIAtlasList.Contains(path))
        {
            uiAtlas = UIAtlasList[path] as UIAtlas;
        }
        else
        {
            uiAtlas = Resources.Load(path, typeof(UIAtlas)) as UIAtlas;
            if (uiAtlas == null)
            {
                Log.error("Error : the atlas path :[" + path + "] is error", null);
                return null;
            }
            UIAtlasList.Add(path, uiAtlas);
        }
        return uiAtlas;
    }

    //资源释放
    public void clearTextures()
    {
        // Keys are collected first and removed after the loop, because changing a Hashtable while
        // enumerating it throws.
        List<string> list = new List<string>();
        foreach (DictionaryEntry d in textures)
        {
            // Unloads each cached texture; the cache is then emptied, so later getTexture calls
            // load the textures again.
            Resources.UnloadAsset(d.Value as Texture);
            list.Add(d.Key as string);
        }

        foreach (string key in list)
        {
            textures.Remove(key);
        }
    }
    public void clearUIAtlas()
    {
    }

    public string returnStreamingAssetsPath(string fileName, bool package)
    {
        if (package)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (File.Exists(PACKAGE_PATH + fileName))
                    return PACKAGE_PATH + fileName;
                else
                    return PACKAGE_LOACLPATH + fileName;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (File.Exists(PACKAGE_PATH + fileName))
                    return PACKAGE_PATH + fileName;
                else
                    return PACKAGE_LOACLPATH + fileName;
            }
            else if (Application.platform == RuntimePlatform.OSXEditor)
            {
                if (File.Exists(PACKAGE_PATH + fileName))
                    return PACKAGE_PATH + fileName;
                else
                    return PACKAGE_LOACLPATH + fileName;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (File.Exists(PACKAGE_PATH + fileName))
                    return PACKAGE_PATH + fileName;
                else
                    return PACKAGE_LOACLPATH + fileName;
            }
            else
            {
                return fileName;
            }
        }
        else
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // File.Exists is tested on the unprefixed path; the prefix is added only to the
                // returned string.
                if (File.Exists(CACHE_PATH + fileName))
                    return FILE_PREFIX + CACHE_PATH + fileName;
                else
                    return FILE_PREFIX + CACHE_LOCALPATH + fileName;
            } else if (Application.platform == RuntimePlatform.Android)
            {
                if (File.Exists(CACHE_PATH + fileName))
                    return FILE_PREFIX + CACHE_PATH + fileName;
                else
                    return FILE_PREFIX + CACHE_LOCALPATH + fileName;
            } else if (Application.platform == RuntimePlatform.OSXEditor)
            {
                if (File.Exists(CACHE_PATH + fileName))
                    return FILE_PREFIX + CACHE_PATH + fileName;
                else
                    return FILE_PREFIX + CACHE_LOCALPATH + fileName;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (File.Exists(CACHE_PATH + fileName))
                    return FILE_PREFIX + CACHE_PATH + fileName;
                else
                    return FILE_PREFIX + CACHE_LOCALPATH + fileName;
            }
            else
            {
                return fileName;
            }
        }
    }
    /// <summary>
    /// Resources path of the text asset that languageCN passes to its callback.
    /// </summary>
    private static string cnUrl = "Language/cn";


    public void addAssetBundle(AssetBundle ab)
    {
        AssetBundleList.Add(ab);
    }

    /// <summary>
    /// The name is logged before unloading, while mainAsset is still readable. Unload(true) also
    /// destroys objects loaded from the bundle, and UnloadUnusedAssets then frees anything left
    /// unreferenced.
    /// </summary>
    public void removeAssetbundle(AssetBundle ab)
    {
        Log.warning("I begin unload " + ab.mainAsset.name);
        AssetBundleList.Remove(ab);
        ab.Unload(true);
        DestroyImmediate(ab, true);
        Resources.UnloadUnusedAssets();
    }


    //实例化资源池并且返回
    public GameObject InstantiateObj(AssetBundle ab, string Name)
    {
        // The cast requires the bundle's main asset to be a GameObject; the copy is renamed and
        // its local position reset to the origin.
        GameObject obj = (GameObject)Instantiate(ab.mainAsset);
        if (obj != null)
        {
            obj.name = Name;
            obj.transform.localPosition = Vector3.zero;
        }
        return obj;
    }

    public void loadXml(string fileName, Loader.callBack call)
    {
        // Tries the cache location first. If no file is there, Android reads the packaged copy
        // through WWW, because streaming assets on Android sit inside the APK and cannot be opened
        // as plain files; other platforms read it directly.
        Loader loader = new XmlLoader(returnStreamingAssetsPath(fileName, false), call);
        if (!loader.isExists())
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                loader = new WWWLoader(returnStreamingAssetsPath(fileName,true), call);
            }
            else
            {
                loader = new XmlLoader(returnStreamingAssetsPath(fileName, true), call);
            }
        }
        StartCoroutine(loader.start());
    }
    public void loadFileCN(string fileName, Loader.callBack call)
    {
        Loader loader = new FileLoader(returnStreamingAssetsPath(fileName, false), call);
        languageCN(call);
    }

    public void loadFile(string fileName, Loader.callBack call)
    {
        Loader loader = new FileLoader(returnStreamingAssetsPath(fileName, false), call);
        if (!loader.isExists())
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                loader = new WWWLoader(returnStreamingAssetsPath(fileName, true), call);
            }
            else
            {
                loader = new FileLoader(returnStreamingAssetsPath(fileName, true), call);
            }
        }
        StartCoroutine(loader.start());
    }
    /// <summary>
    /// Calls back synchronously with DONE and passes the TextAsset itself as the event source, not
    /// a Loader, so the callback cannot cast the source to Loader.
    /// </summary>
    void languageCN(Loader.callBack call)
    {
        TextAsset text = (TextAsset)Resources.Load(cnUrl);
         ActionEvent actionEvent = new ActionEvent(text, Loader.DONE);
                        call(actionEvent);
    }
    public void loadAssetBundle(string fileName, Loader.callBack call)
    {
        Loader loader = new AssetBundleLoader(returnStreamingAssetsPath(fileName, false), call);
        // Unlike loadXml and loadFile, every platform falls back to WWW here, and that loader
        // hands back a WWW, not an AssetBundle.
        if (!loader.isExists())
        {
            loader = new WWWLoader(returnStreamingAssetsPath(fileName, true), call);
        }
        StartCoroutine(loader.start());
    }




}
