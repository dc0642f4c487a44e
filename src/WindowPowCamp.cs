/*
 * Runs a building window whose four panels, powCampMessage, rescueW, conquestW and powEnslave, are
 * shown one at a time through the roots in showGameobjects. init registers the window and the four
 * panels as scene listeners. It refreshes the stalag count when its last refresh was on another
 * day, then opens panel 0. Scene events 6003 to 6006, or setFunction, switch panels and refresh
 * the chosen one. close and destroy both call removeListener to undo those registrations.
 */
using System;
using UnityEngine;
public class WindowPowCamp : NGUI_windowBase {

    /// <summary>
    /// Static, so the value outlives any one window instance. setMode stores the build's index
    /// here.
    /// </summary>
    public static int fixedIndex;
    public PowCampMessage powCampMessage;
    public PowRescueOrConquest rescueW;
    public PowRescueOrConquest conquestW;
    public PowEnslave powEnslave;

    /// <summary>
    /// Static record of the panel last selected through change or setFunction.
    /// </summary>
    public static int functionIndex;
    public NGUI_TapContentBase groupTaps;
    public static bool isPowCampBattle;
    public GameObject[] showGameobjects = new GameObject[4];

    public GameObject[] powCampGuides = new GameObject[6];

    public WindowPowCamp(){}

    public static Build mode = null;

    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        SceneManager.instance.getScene().addListener(powCampMessage);
        SceneManager.instance.getScene().addListener(rescueW);
        SceneManager.instance.getScene().addListener(conquestW);
        SceneManager.instance.getScene().addListener(powEnslave);
        // Refreshes the count when now and the stored refresh time fall on different days.
        if (!DateKit.isInSameDay(TimeKit.getSecondTime(), Player.self.getManorBases().getStalag().getRefreshTime())) {
            Player.self.getManorBases().getStalag().updateCount();
        }
        SetGameObjectTrue(0, true);
        powCampMessage.update();
    }

    public void setMode(Build build) {
        mode = build;
        fixedIndex = mode.getIndex();
    }

    public override void change(System.Object source,int type)
    {
        
        // Events 6003 to 6006 select panels 0 to 3 in order. When a uiCamera-tagged object exists
        // and its RunFunctionGuide is in the camp guide, IsNext is set so the guide moves on.
        if(type==6003){
            SetGameObjectTrue(0, true);
            powCampMessage.update();
            functionIndex=0;
            //引导
            if(GameObject.FindWithTag("uiCamera")!=null){
                RunFunctionGuide runFunctionScript=GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
                if(runFunctionScript.IsPowCamp){
                    runFunctionScript.IsNext=true;
                }
            }
        }else if(type==6004){
            SetGameObjectTrue(1, true);
            rescueW.setStatus(2);
            functionIndex=1;
            if(GameObject.FindWithTag("uiCamera")!=null){
                RunFunctionGuide runFunctionScript=GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
                if(runFunctionScript.IsPowCamp){
                    runFunctionScript.IsNext=true;
                }
            }
        }else if(type==6005){
            SetGameObjectTrue(2, true);
            conquestW.setStatus(3);
            functionIndex=2;
            if(GameObject.FindWithTag("uiCamera")!=null){
                RunFunctionGuide runFunctionScript=GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
                if(runFunctionScript.IsPowCamp){
                    runFunctionScript.IsNext=true;
                }
            }
        }else if(type==6006){
            SetGameObjectTrue(3, true);
            powEnslave.update();
            functionIndex=3;
            if(GameObject.FindWithTag("uiCamera")!=null){
                RunFunctionGuide runFunctionScript=GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
                if(runFunctionScript.IsPowCamp){
                    runFunctionScript.IsNext=true;
                }
            }
        }
    }

    public void setFunction(int index)
    {
        functionIndex=index;
        // Unlike change, this also moves the tab group to the button at index. Any index other
        // than 0, 1 or 2 refreshes powEnslave.
        groupTaps.changeTapPage(groupTaps.tapButtonList[index]);
        if(index==1){ 
            SetGameObjectTrue(1, true);
            rescueW.setStatus(2);
        }else if(index==2){ 
            SetGameObjectTrue(2, true);
            conquestW.setStatus(3);
        }else if(index==0){ 
            SetGameObjectTrue(0, true);
            powCampMessage.update();
        }else { 
            SetGameObjectTrue(index, true);
            powEnslave.update();
        }
    }

    public void removeListener()
    {
        SceneManager.instance.getScene().removeListener(this);
        SceneManager.instance.getScene().removeListener(powCampMessage);
        SceneManager.instance.getScene().removeListener(rescueW);
        SceneManager.instance.getScene().removeListener(conquestW);
        SceneManager.instance.getScene().removeListener(powEnslave);
    }

    /**
	 * 关闭窗口,重写父类close方法 
	 */
    public override void close()
    {
        base.close();
        removeListener();
    }

    public override void destroy()
    {
        base.destroy();
        removeListener();
    }

    /// <summary>
    /// 设置当前显示的gameObject由index下标指定。
    /// </summary>
    /// <param name="index">下标</param>
    /// <param name="isshow">设置是否显示</param>
    public void SetGameObjectTrue(int index, bool isshow) { 
        // Sets the chosen object to isshow and all others to its opposite, so with true only
        // showGameobjects[index] stays active. An index outside the array matches no element, so
        // every object gets !isshow.
        for (int i = 0; i < showGameobjects.Length; i++) {
            if (i == index) {
                showGameobjects[index].SetActive(isshow);
            }else {
                showGameobjects[i].SetActive(!isshow);
            }
        }
    }
}
