/*
 * Dialog that adds the current map position to the saved list under a category chosen by checkbox.
 * setData must supply the name and coordinates before confirmation. On change type 7014, the
 * chosen category is passed to WindowUI.AddRecordMessage with closeWinow as the callback, or a tip
 * is shown if no box is ticked.
 */
using UnityEngine;

public class WindowSelectRecord : NGUI_windowBase,ChangeListener {
    public Transform allSelectRoot;
    public UICheckbox selectCheck;
    public Transform activeParent;
    public int conditions = 2;
    private Member[] unionmembers;
    private int propsid;
    private Union union;
    public UICheckbox[] checkBoxs;
    private int datax;
    private int datay;
    private string texname;
    public override void init() {
        base.init();
        // destroy() removes the listener added here.
        SceneManager.instance.getScene().addListener(this);
    }

    public void setData (string Name,int dataX,int dataY)
    {
        texname = Name;
        datax = dataX;
        datay = dataY;
    }

    public override void change(object source, int type)
    {
        if (type == 7014)
        {

            // A result of 0 means no box is ticked, so nothing is saved.
            if (this.selectType() == 0)
            {
                Tips.show("@recorderror01");
               return;
            }
            WindowUI windswBackground = GameObject.Find("WindowUI").GetComponent<WindowUI>();
            windswBackground.AddRecordMessage(texname,datax,datay,this.selectType(),closeWinow);
        }
    }

    public void closeWinow()
    {
        WindowManager.closeWindow(name, true);
    }
    /// <summary>
    /// Reads the first three boxes in priority order: ticking the first gives 1, otherwise the
    /// second gives 2, otherwise the third gives 3, and nothing ticked gives 0. For example, with
    /// the second and third ticked, the result is 2.
    /// </summary>
    private int selectType() {
        int typeVlaue = 0;
        for (int i = 0; i < checkBoxs.Length; i++)
        {
            if (checkBoxs[0].isChecked)
            {
                typeVlaue = 1;
            }
            else if (checkBoxs[1].isChecked)
            {
                typeVlaue = 2;
            }
            else if(checkBoxs[2].isChecked)
           {
                typeVlaue = 3;
            }

        }
        return typeVlaue;
    }

    public override void destroy() {
        base.destroy();
        SceneManager.instance.getScene().removeListener(this);
    }
}
