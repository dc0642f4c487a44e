/*
 * Owns the NGUI root, camera and scale root found by fixed hierarchy paths, computes scale factors
 * from the screen size, and swaps the single current scene. InitScreenscreens must run first:
 * initRoot caches the objects that resize, SetMask, addToRoot and getChildByName use. speedRun and
 * the one-argument run replace the scene at once, while run with a callback hands runDelay and the
 * callback to SceneMask.start. runDelay destroys the old scene, records its name, instantiates the
 * prefab under scenes/ and parents it under the scale root.
 */
using UnityEngine;
using LitJson;

public class SceneManager : System.IDisposable
{
    private static SceneManager _instance;
    private SceneBase _currentScene;
    private UIRoot _nguiRoot;
    private GameObject _sceneRoot;
	private GameObject _camera;
    private GameObject _scaleRoot;
    /// <summary>
    /// Private so the only instance is the one created lazily by the instance property.
    /// </summary>
    private SceneManager() { }
    /// <summary>
    /// Screen width divided by height; compared with 0.667 to choose whether the height or the
    /// width ratio drives the uniform scale.
    /// </summary>
    public float _fScreenHW;
    /// <summary>
    /// _scaleX and _scaleY hold per-axis screen-to-design ratios, while scale_x and scale_y hold
    /// one ratio applied to both axes.
    /// </summary>
    private float _scaleX = 1f;
    private float _scaleY = 1f;
    public float scale_x = 1f;
    public float scale_y = 1f;
    private float _scaleZ = 1f;
    /// <summary>
    /// Written by runDelay from the scene being replaced and read by prevScene.
    /// </summary>
    private string _previousSceneName = string.Empty;
    private string _currentSceneName = string.Empty;
    public TimeLockManager timeLockManager;
    private SceneMask _mask;
    public delegate void CallBack(float localx);
    public event CallBack callBack;

    public void InitScreenscreens()
    {
        initRoot();
        // Both steps depend on initRoot having cached the UIRoot and scale root first.
        resize(ConstantStage.STAGE_STANDARD_WIDTH, ConstantStage.STAGE_STANDARD_HEIGHT);
    }

    public void initRoot()
    {
        _camera = GameObject.Find("/UI Root/Camera");
        _scaleRoot = GameObject.Find("/UI Root/Camera/UIScaleRoot");
        _sceneRoot = GameObject.Find("UI Root");
        _nguiRoot = _sceneRoot.GetComponent<UIRoot>();
		_mask = GameObject.Find("/UI Root/Camera/UIScaleRoot/FrontMask").GetComponent<SceneMask>();
        timeLockManager = _sceneRoot.GetComponent<TimeLockManager>();
    }

    public void resize(float width, float height)
    {
        _nguiRoot.maximumHeight = Screen.height;
        _nguiRoot.minimumHeight = Screen.height;
        _nguiRoot.manualHeight = Screen.height;
        // This branch sets fixed ratios and a fixed aspect, and leaves scale_x and scale_y at
        // their previous values.
        if (Screen.width == 512 && Screen.height == 768)
        {
            _scaleX = 512 / width;
            _scaleY = 768 / height;
            _scaleZ = 1;
            _fScreenHW = 0.6666667F;
        }
        else if (Screen.width == 1536 && Screen.height == 2048 || Screen.width == 768 && Screen.height == 1024)
        {
            _scaleX = Screen.width / width;
            _scaleY = Screen.height / height;
            _fScreenHW = (float)Screen.width / Screen.height;
            // Wider than about 2:3 means height limits the fit, so both axes take the height
            // ratio; otherwise both take the width ratio. Example: 1536x2048 has aspect 0.75, so
            // both become 2048 divided by height.
            if (_fScreenHW > 0.667f)
            {
                scale_y = Screen.height / height;
                scale_x = scale_y;
            }
            else
            {
                scale_x = Screen.width / width;
                scale_y = scale_x;
            }
        }
        else if (Screen.width == 640 && Screen.height == 1136)
        {
            _scaleX = 640 / width;
            _scaleY = 1136 / height;
            // The fixed aspect is below 0.667, so this branch always takes the width ratio for
            // both axes.
            _fScreenHW = 0.5633803f;
            if (_fScreenHW > 0.667f)
            {
                scale_y = Screen.height / height;
                scale_x = scale_y;
            }
            else
            {
                scale_x = Screen.width / width;
                scale_y = scale_x;
            }
        }
        else
        {
            // Example: 1080x1920 gives aspect 0.5625, so scale_x and scale_y both become 1080
            // divided by width.
            _scaleX = Screen.width / width;
            _scaleY = Screen.height / height;
            _fScreenHW = (float)Screen.width / Screen.height;
            if (_fScreenHW > 0.667f)
            {
                scale_y = Screen.height / height;
                scale_x = scale_y;
            }
            else
            {
                scale_x = Screen.width / width;
                scale_y = scale_x;
            }
        }

        _scaleZ = 1;
        // Runs last because SetMask reads the scale values and aspect just computed.
        SetMask();
    }

    /// <summary>
    /// Looks up the four-sided mask on every call and stretches the transition mask by the uniform
    /// scale, keeping its z. It scales the frame by one per-axis ratio chosen with the same 0.667
    /// test, and resets the sides to white.
    /// </summary>
    public void SetMask()
    {
        m_maskRect.body = GameObject.Find("/UI Root/Camera/UIScaleRoot/MaskFour").transform;
        m_maskRect.left = GameObject.Find("/UI Root/Camera/UIScaleRoot/MaskFour/left").GetComponent<UISprite>();
        m_maskRect.right = GameObject.Find("/UI Root/Camera/UIScaleRoot/MaskFour/right").GetComponent<UISprite>();
        m_maskRect.top = GameObject.Find("/UI Root/Camera/UIScaleRoot/MaskFour/up").GetComponent<UISprite>();
        m_maskRect.bottom = GameObject.Find("/UI Root/Camera/UIScaleRoot/MaskFour/down").GetComponent<UISprite>();

        mask.transform.localScale = new Vector3(scale_x, scale_y, mask.transform.localScale.z);
        if (_fScreenHW > 0.667f)
        {
            m_maskRect.body.localScale = new Vector3(_scaleY, _scaleY, 1);
        }
        else
        {
            m_maskRect.body.localScale = new Vector3(_scaleX, _scaleX, 1);
        }
        m_maskRect.top.color = Color.white;
        m_maskRect.left.color = Color.white;
        m_maskRect.bottom.color = Color.white;
        m_maskRect.right.color = Color.white;
    }

    /// <summary>
    /// Created on first access; every static scene helper goes through this instance.
    /// </summary>
    public static SceneManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SceneManager();
            }
            return _instance;
        }
    }

    /**
     * root node for the game
     */
    public GameObject root
    {
        get
        {
            return _sceneRoot;
        }
        set
        {
            // Replacing the root also re-reads its UIRoot, so later resize calls act on the new
            // one.
            _sceneRoot = value;
            _nguiRoot = _sceneRoot.GetComponent<UIRoot>();
        }
    }

    public static void speedRun(string sceneName)
    {
        SceneManager.speedRun(sceneName, null);
    }

    /// <summary>
    /// The one-argument form also calls speedRun, so it switches at once; only the two-argument run
    /// goes through the mask.
    /// </summary>
    public static void run(string sceneName)
    {
        SceneManager.speedRun(sceneName, null);
    }
    /// <summary>
    /// Converts the world position of a into the local space of the object found as UI Root, not
    /// the scale root; returns the zero vector while no root is set.
    /// </summary>
    public static Vector3 objToUIscaleRootPosition(Transform a)
    {

        if (SceneManager.instance._sceneRoot == null)
        {
            return Vector3.zero;
        }
        return SceneManager.instance._sceneRoot.transform.transform.worldToLocalMatrix.MultiplyPoint3x4(a.position);

    }
    public static void speedRun(string sceneName, SceneMask.DoneFun doneFun)
    {
        // Stored before runDelay, which loads the prefab named by currentSceneName.
        SceneManager.instance.currentSceneName = sceneName;
        runDelay();
        if (doneFun != null)
        {
            // The callback runs only after the new scene's init has returned.
            doneFun();
        }
    }

    public static void run(string sceneName, SceneMask.DoneFun doneFun)
    {
        SceneManager.instance.currentSceneName = sceneName;
        // runDelay is passed to the mask rather than called here, and it reads currentSceneName
        // only when it runs.
        SceneManager.instance.mask.start(0.100f, runDelay, doneFun);
    }

    private static void runDelay()
    {
		// Skipped on the first load, so previousSceneName keeps its value then; detaching takes
		// the old scene out of the scale root's children before destroy.
		if(SceneManager.instance.getScene() != null)
		{
			SceneManager.instance.previousSceneName = SceneManager.instance.getScene().name;
			SceneManager.instance.getScene().transform.parent = null;
			SceneManager.instance.getScene().destroy();
            
		}
		
        
		// The prefab must carry a SceneBase component, since the result is used without a null
		// check.
		SceneBase sceneBase = ResourceManager.instance.creatGameObject("scenes/" + instance.currentSceneName).GetComponent<SceneBase>();
        instance.setScene(sceneBase);
        instance.addToRoot(sceneBase.gameObject);
        // The scene is registered first because resetSceneDepth and init both read the current
        // scene.
        instance.resetSceneDepth();
        instance.getScene().init();
    }

    /// <summary>
    /// Goes back through the one-argument run, so it switches at once; after it, previousSceneName
    /// holds the scene just left, so two calls toggle between two scenes.
    /// </summary>
    public static void prevScene()
    {
        if (!string.IsNullOrEmpty(SceneManager.instance.previousSceneName))
        {
            run(SceneManager.instance.previousSceneName);
        }
    }
    /**
     * @param name child name
     */
    public GameObject getChildByName(string name)
    {
        // Searches under the scale root, where addToRoot places scenes.
        Transform child = _scaleRoot.transform.FindChild(name);
        return child != null ? child.gameObject : null;
    }

    public void resetSceneDepth()
    {
        // Only the z is taken from DepthKit; x and y are reset to the scale root's origin.
        _currentScene.transform.localPosition = new Vector3(0.0f, 0.0f, DepthKit.SceneDepth);
    }

    /**
     * add node to root
     * @param child the node that should display
     */
    public void addToRoot(GameObject child)
    {
        // Assigning transform.parent keeps the world scale by changing localScale, so it is reset
        // to 1 to make the child follow the scale root's scale.
        child.transform.parent = _scaleRoot.transform;
        child.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }
	
	/**
     * compare scene
     * @param sceneName
     * @return compare
     */
	public bool compareScene(string sceneName){
		// Needs a current scene, since _currentScene is read without a check.
		return _currentScene.name.Equals(sceneName);
	}

    /**
     * get current scene
     */
    public SceneBase getScene()
    {
        return _currentScene;
    }

    /**
     * set current scene
     * @param scene the scene that should display
     */
    private void setScene(SceneBase scene)
    {
        _currentScene = scene;
    }
	
	/**
     * get camera
     */
    public GameObject getCamera()
    {
        return _camera;
    }
	
	public float getScaleX(){
		return _scaleX;
	}
	
	public float getScaleY(){
		return _scaleY;
	}
	
	public float getScaleZ(){
		return _scaleZ;
	}

    public string previousSceneName
    {
        get
        {
            return _previousSceneName;
        }
        set
        {
            _previousSceneName = value;
        }
    }

    public string currentSceneName
    {
        get
        {
            return _currentSceneName;
        }
        set
        {
            _currentSceneName = value;
        }
    }

    private SceneMask mask
    {
        get
        {
            return _mask;
        }
        set
        {
            _mask = value;
        }
    }
    /// <summary>
    /// Parent and four sides of the rectangular mask, filled by SetMask; being a struct held in a
    /// field, its members are written in place.
    /// </summary>
    private struct maskRect
    {
        public Transform body;
        public UISprite top;
        public UISprite left;
        public UISprite right;
        public UISprite bottom;
    }

    private maskRect m_maskRect;

    public void Dispose()
    {
		
	}
}
