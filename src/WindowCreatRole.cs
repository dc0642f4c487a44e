/*
 * Role creation window: the player types a name and picks a sex, and the create button hands off
 * to LoginManager.createRole. init starts loading three comma-separated name lists in a chain,
 * where each finished file's callback advances index and starts the next. The files therefore load
 * one at a time in the order of paths. Update pulses the two selection borders and trims names
 * that go past the length limit.
 */
using System;
using System.Text;
using UnityEngine;

public class WindowCreatRole : NGUI_windowBase
{
    public static readonly int CREATE_ROLE = 1;

    private int index = 0;

    public UIInput userNameInput;

    public GameObject selectBorder1;
    public GameObject selectBorder2;


    // 性别选择
    public UISprite sex1;
    public UISprite sex2;

    public GameObject male;
    public GameObject female;


    private int sex = 1; // 1:male 2:female
    private string initname; // 初始化的名字
    private string username;

    /// <summary>
    /// Loaded in this order; texts holds each file's raw text at the same index.
    /// </summary>
    private string[] paths = new string[]{
        "roleName/name.txt",
        "roleName/boySurName.txt",
        "roleName/girlSurName.txt"
    };
    private String[] texts = new String[]{
        string.Empty,
        string.Empty,
        string.Empty
    };


    private string[] names = { };

    private string[] boySurNames = { };

    private string[] girlSurNames = { };


    public override void init()
    {
        base.init();
        loadStart();
        SceneManager.instance.getScene().addListener(this);
        WindowLoadingManager.ImmediatelyOpenLoading();
        sex = 2;
        // The input starts with a placeholder key; Update leaves both the key and its translation,
        // initname, out of the length check.
        userNameInput.text = "@inputplayerName";
        initname = Translator.trans("inputplayerName");

        WindowLoadingManager.CloseLoading();
      
    }

    /// <summary>
    /// Events 6 and 7 pick male and female and toggle their images, 9 creates the role and 12
    /// closes the window.
    /// </summary>
    public override void change(object source, int type)
    {
        if (type == 6)
        {
            sex = 1;
            male.SetActive(true);
            female.SetActive(false);
        }
        else if (type == 7)
        {
            sex = 2;
            male.SetActive(false);
            female.SetActive(true);
        }
        else if (type == 9)
        {
            // A name made only of spaces counts as empty and stops creation before the loading
            // screen opens.
            if (userNameInput.text.Trim().Equals(string.Empty))
            {
                Alert.show("@alert", "@inputplayerName");
                return;
            }
            WindowLoadingManager.ImmediatelyOpenLoading();
            LoginManager.instance.createRole();
        }
        else if (type == 12)
        {
            WindowManager.closeWindow(this.name, true);
        }

    }

    private void loadStart()
    {
        ResourceManager.instance.loadFile(paths[index], new Loader.callBack(callBack));
    }

    /// <summary>
    /// On done, takes the bytes from either kind of loader, decodes them as UTF-8 and splits them
    /// on commas into the list for the current index. For example, "a,b,c" gives three entries.
    /// Files 0 and 1 then advance index and load the next file; file 2 closes the loading screen
    /// and ends the chain.
    /// </summary>
    private void callBack(ActionEvent action)
    {
        if ((String)action.action == "done")
        {
            Loader loader = action.source as Loader;
            byte[] bytes = null;
            if (loader is FileLoader)
            {
                FileLoader fl = loader as FileLoader;
                bytes = fl.getBytes();
            }
            else if (loader is WWWLoader)
            {
                WWWLoader wl = loader as WWWLoader;
                bytes = wl.getWWW().bytes;
            }
            texts[index] = Encoding.UTF8.GetString(bytes);

            switch (index)
            {
                case 0:
                    {
                        names = texts[index].Split(',');
                        Log.debug("names " + names.Length);
                        break;
                    }
                case 1:
                    {
                        boySurNames = texts[index].Split(',');
                        break;
                    }
                case 2:
                    {
                        girlSurNames = texts[index].Split(',');
                        // 文本加载完毕
                        WindowLoadingManager.CloseLoading();
                        return;
                    }
            }
            index++;
            loadStart();
        }
        else if ((String)action.action == "error")
        {
            // On error the chain stops at this file, and the source is read as a FileLoader to get
            // its URL.
            Alert.show("@error", ((FileLoader)action.source).getUrl());
        }
    }
    /// <summary>
    /// 随机姓名
    /// </summary>
    /// <param name="sex"></param>
    /// <returns></returns>
    private string getRandomName(int sex)
    {
        // Joins a random given name with a random surname from the list for sex 1 or 2; any other
        // sex yields the given name alone.
        string name = names[RandomKit.randomValue(0, names.Length)];
        string surName = string.Empty;
        if (sex == 1)
        {
            surName = boySurNames[RandomKit.randomValue(0, boySurNames.Length)];
        }
        else if (sex == 2)
        {
            surName = girlSurNames[RandomKit.randomValue(0, girlSurNames.Length)];
        }
        return name + surName;
    }

    public string getRoleName()
    {
        return userNameInput.text;
    }

    public int getRoleSex()
    {
        return sex;
    }

    /// <summary>
    /// KeyWordKit.isKeyWords returns the matched word, or null when there is none; a match is shown
    /// in an alert and the name is rejected.
    /// </summary>
    public bool checkRoleName()
    {
        string name = getRoleName();

        string keyWord = KeyWordKit.isKeyWords(name);
        if (keyWord != null)
        {
            Alert.show("@alert", Translator.trans("can not be use", keyWord));
            return false;
        }
        return true;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        SceneManager.instance.getScene().removeListener(this);
    }

    private float alphaSpeed = -0.02f;

    /// <summary>
    /// Border1's alpha sets the direction for both borders: going from 1 down to 0.3 takes 35
    /// frames at 0.02 each, then the alpha climbs back. A name longer than 24 by TextKit.getLength
    /// loses its last character and shows a tip on every frame until it fits.
    /// </summary>
    public void Update()
    {
        float alpha = selectBorder1.GetComponent<UITexture>().alpha;
        if (alpha >= 1f)
        {
            alphaSpeed = -0.02f;
        }
        else if (alpha <= 0.3f)
        {
            alphaSpeed = 0.02f;
        }
        selectBorder1.GetComponent<UITexture>().alpha += alphaSpeed;
        selectBorder2.GetComponent<UITexture>().alpha += alphaSpeed;

        username = userNameInput.text;
        if (username != "@inputplayerName" && username != initname && TextKit.getLength(username) > 24)
        {
            Tips.show("@chatinputErrorname");
            userNameInput.text = username.Substring(0, username.Length - 1);
        }
    }
}
