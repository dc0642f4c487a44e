/*
 * Hosts the three sign panels signA, signB and signC. init sets WindowUIButtonGroup.isSign,
 * registers the window with the scene and the panels through addListener, and calls update on each
 * panel. signB.setDesc(0) runs before signB's first update because that update reads its lists.
 * update refreshes all three panels, and OnDestroy unregisters them.
 */
using UnityEngine;


public class WindowSign : NGUI_windowBase, ActionListener
{
    public Sign_A signA;
    public Sign_B signB;
    public Sign_C signC;

    public override void init()
    {
        WindowUIButtonGroup.isSign = true;
        base.init();
        SceneManager.instance.getScene().addListener(this);

        addListener(signA);
        addListener(signB);
        addListener(signC);

        signA.update();
        signB.setDesc(0);
        signB.update();
        signC.update();
    }

    public override void update()
    {
        base.update();
        signA.update();
        signB.update();
        signC.update();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        removeListener(signA);
        removeListener(signB);
        removeListener(signC);
        QueueTaskManager.removeChangeListener(this);
    }

    public void action(ActionEvent actionEvent)
    {
        string type = (string)actionEvent.action;
    }

    public override void change(object source, int type)
    {
        base.change(source, type);
    }
}
