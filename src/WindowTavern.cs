using System;
using UnityEngine;
using SmoothMoves;
/// <summary>
/// Tavern window logic: three tab panels switched by button name, a paid dice cast sent to the
/// server, and a timed dice animation that hands the server's reply to the result window. setMode
/// must run before update, since update looks up the build again from its sid and index.
/// </summary>
public class WindowTavern : NGUI_windowBase,ActionListener 
{

    private Build mode;
    #region 指定窗体对象
    public GameObject leftGroup;
    public PanelTavern centerGroup;
    public PanelTavern rightGroup;
    public GameObject leftTap;
    public GameObject centerTap;
    public GameObject rightTap;
    public GameObject tavernGuide;
    public GameObject tavernGuide3;
    public GameObject tavernGuide4;
	public GameObject tavernGuide5;
    #endregion
    [HideInInspector]
    public Int32 fixedIndex;//固定的位置,即不能删除的位置
    public GameObject ptDice; //普通骰子
    public GameObject smDice; //触发时会变大的骰子
    public BoneAnimation dice1;
    public BoneAnimation dice2;
    public BoneAnimation dice3;
    /// <summary>
    /// Frames counted since the cast began; Update advances it only while isLoading is true.
    /// </summary>
    private int time;
    /// <summary>
    /// Server reply for the current cast; null until the action callback stores it.
    /// </summary>
    private ByteBuffer datas;
    private bool isLoading;
    /// <summary>
    /// Starts true and is cleared once the server answers OK, so further casts are ignored until
    /// Update opens the result window and sets it back.
    /// </summary>
    private bool isCasting = true;
    /// <summary>
    /// Set on each cast request; while true and the result window is open, Update calls
    /// FunctionGuide every frame until that clears it.
    /// </summary>
    private bool isGuide;
    /// <summary>
    /// 需要的酒馆碎片
    /// </summary>
    [HideInInspector]
    public int[] need = new int[6];
    /// <summary>
    /// 已有的酒馆碎片
    /// </summary>
    [HideInInspector]
    public int[] have=new int[6];

    public override void init()
    {
        base.init();
        smDice.SetActive(false);
        ptDice.SetActive(true);
        isLoading = false;
        SceneManager.instance.getScene().addListener(this);
    }

    public override void update()
    {
        base.update();
        smDice.SetActive(false);
        ptDice.SetActive(true);
        isLoading = false;
        // Reloads the build so the panels show current data rather than the copy passed to
        // setMode.
        mode = BuildManager.instance.getBuild(mode.getSid(), mode.getIndex());
        showUI();
    }

    public void showUI()
    {
        centerGroup.update();
        rightGroup.update();
    }

    public void setMode(Build build)
    {
        mode = build;
        leftGroup.SetActive(true);
        centerGroup.gameObject.SetActive(false);
        rightGroup.gameObject.SetActive(false);
        fixedIndex = mode.getIndex();
        showUI();
    }

    public override void change(object source, int type)
    {
        base.change(source, type);
        // Type 14 is a tab button; the pressed button's object name chooses which of the three
        // groups stays visible.
        if (type == 14)
        {
            if ((source as ButtonBase).gameObject.name == "buildButton1")
            {
                leftGroup.SetActive(true);
                centerGroup.gameObject.SetActive(false);
                rightGroup.gameObject.SetActive(false);
            }
            else if( (source as ButtonBase).gameObject.name == "buildButton2")
            {
                leftGroup.SetActive(false);
                centerGroup.gameObject.SetActive(true);
                rightGroup.gameObject.SetActive(false);
                FunctionGuide();//性能引导骰子
            }
            else if((source as ButtonBase).gameObject.name == "buildButton3")
            {
                leftGroup.SetActive(false);
                centerGroup.gameObject.SetActive(false);
                rightGroup.gameObject.SetActive(true);
                FunctionGuide();//性能引导骰子
            }
           
        }
        else if (type == 12)
        {
            if(WindowManager.getWindow("WindowBeginnerGuide")!=null)
            {
                WindowBeginnerGuide BeginnerGuide = WindowManager.getWindow("WindowBeginnerGuide") as WindowBeginnerGuide;
                NGUIPosition.ChangeMyPartent(BeginnerGuide.selectAreaGameObject, BeginnerGuide.mainParents.gameObject);

            }
            FunctionGuide();//性能引导骰子
            WindowManager.closeWindow(this.name, true);
        }
        else if (type == 2003)
        {
            if (!isCasting) {return;}
            isGuide = true;
            // A nonzero code blocks the cast; code 3 gets a recharge prompt showing the missing
            // gold, for example cost 500 with 320 gold shows 180.
            int tipsCode = AngleManager.checkRecuit(Player.self, TimeKit.getSecondTime());
            if(tipsCode != 0 ){
                if(tipsCode == 3){
                    Alert.show("@alert", Translator.trans("BuildUpError1_1",(AngleManager.getCostRecuit(Player.self, TimeKit.getSecondTime())-Player.self.getGold()).ToString()), new Alert.YesFun(RechargeGold), "@windowGoRecharge", "@cancle");
                }else{
                    Tips.show("@hotel dice error"+tipsCode);
                }
                return;
            }
            Alert.show("@alert", Translator.trans("hotel get angle desc1",AngleManager.getCostRecuit(Player.self, TimeKit.getSecondTime()).ToString()), new Alert.YesFun(getDice), new Alert.NoFun(noFun));
        }
        else if (type == 2100)//打开粉碎界面
        {
            WindowManager.openWindow("WindowTavernDissolution");
        }
    }

    private void RechargeGold()
    {
        WindowManager.openWindow("WindowRecharge");
    }

    /// <summary>
    /// Advances the tavern guide only if the UI camera has a RunFunctionGuide with IsTavernGuide
    /// set; otherwise nothing changes, isGuide included.
    /// </summary>
    private void FunctionGuide()//性能引导
    {
        if( GameObject.FindWithTag("uiCamera") != null )
        {
           RunFunctionGuide tavern = GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
            if (tavern.IsTavernGuide)
            { 
                tavern.IsNext = true;//下一步引导
                isGuide = false;//不需要点击引导
            }
        }
    }

    void noFun() { }
    public void getDice()
    {
        // Random.Range with integers excludes the upper bound, so these give 1, 3 and 5 on every
        // cast.
        int r1 = UnityEngine.Random.Range(1,2);
        int r2 = UnityEngine.Random.Range(3, 4);
        int r3 = UnityEngine.Random.Range(5, 6);
        smDice.SetActive(true);
        ptDice.SetActive(false);
        changDice(r1, r2, r3);
        // Starts the frame count and clears old data so Update waits for this cast's reply.
        isLoading = true;
        time = 0;
        datas = null;
        ActionEvent e = new ActionEvent(this, "getDice");
        AngleManager.getDice(e);
    }
    public void action(ActionEvent actionEvent)
    {
        string action = actionEvent.action as string;
        // Only the "getDice" reply is handled; a failed reply closes the window and passes the
        // error to NetErrorManager.
        if (action == "getDice")
        {
            if (actionEvent.isOK())
            {
                FunctionGuide();//性能引导
                isCasting = false;
                ByteBuffer buffer = actionEvent.parameter as ByteBuffer;
                datas = buffer;
            }
            else
            {
                DataAccessException dae = actionEvent.parameter as DataAccessException;
                Log.error("getDice is error,message=" + dae.Message, dae);
                WindowManager.closeWindow(this.name, true);
                NetErrorManager.Instance.NetErrorPrograss(dae);
            }
        }
    }

    public override void destroy()
    {
        base.destroy();
    }

    /// <summary>
    /// Plays the clip named "a" plus each number, so the values from getDice select "a1", "a3" and
    /// "a5".
    /// </summary>
    void changDice(int t1, int t2, int t3)
    {
        dice1.Play("a" + t1);
        dice2.Play("a" + t2);
        dice3.Play("a" + t3);
    }

    /// <summary>
    /// Timing is counted in frames, not seconds, so the waits below get longer or shorter with the
    /// frame rate.
    /// </summary>
    void Update()
    {
        if (isLoading)
        {
            time++;
        }
        
        // Data that arrives after frame 200 is shown on the first frame it is present; the result
        // window gets this window and the reply buffer.
        if (time >= 200 && datas != null)
        {
            time = 0;
            isLoading = false;
            smDice.SetActive(false);
            ptDice.SetActive(true);
			Windowtavern_win  win= WindowManager.openWindow("Windowtavern_win") as Windowtavern_win;
            isCasting = true;
			win.fawin = this;
			win.getDice(datas);
        }

        // With no reply by frame 400, the dice stop and a network error tip appears; isCasting
        // stays as it was.
        if (time >= 400 && datas == null)
        {
            time = 0;
            isLoading = false;
            smDice.SetActive(false);
            ptDice.SetActive(true);
            Tips.show("@error_internet");
        }

        if(WindowManager.getWindow("Windowtavern_win") != null && isGuide){
            FunctionGuide();//性能引导
        }

    }
}
