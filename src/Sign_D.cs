/*
 * Writes two fixed text lines into labelDes1 and labelDes2 whenever update runs. action reads the
 * event's name and does nothing with it, and every ChangeListener overload has an empty body, so
 * the panel reacts to no events and sends no requests.
 */
using UnityEngine;


public class Sign_D : MonoBehaviour, IView, ActionListener, ChangeListener
{
    public UILabel labelDes1;
    public UILabel labelDes2;

    public void update()
    {
        ShowUI();
    }

    private void ShowUI()
    {
        labelDes1.text = "testtesttesttesttesttesttesttest111";
        labelDes2.text = "testtesttesttesttesttesttesttesttest222";
    }

    public void action(ActionEvent actionEvent)
    {
        // The cast throws if the event's action is not a string.
        string type = (string)actionEvent.action;
    }

    #region ChangeListener 成员

    public void change(object source, int type)
    {

    }

    public void change(object source, int type, int value)
    {

    }

    public void change(object source, int type, int v1, int v2)
    {

    }

    public void change(object source, int type, int v1, int v2, int v3)
    {

    }

    public void change(object source, int type, int v1, long v2, int v3)
    {

    }

    public void change(object source, int type, object value)
    {

    }

    public void change(object source, int type, object v1, object v2)
    {

    }

    public void change(object source, int type, object v1, object v2, object v3)
    {

    }
    #endregion
}
