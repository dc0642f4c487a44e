/*
 * Adds text lines to a table by cloning a template label for each one, naming the clones label0,
 * label1 and so on, and asking the UITable to lay itself out again.
 */
using UnityEngine;

public class WindowRoleHelpTips : NGUI_windowBase
{
    public UILabel Label;
    public UITable table;
    private int _index;

    public void addLabel(string text)
    {
        UILabel tmp = Instantiate(this.Label) as UILabel;
        tmp.gameObject.name ="label" + _index.ToString();
        tmp.transform.parent = table.transform;
        tmp.text = text;
        tmp.gameObject.SetActive(true);
        this._index++;
        this.table.repositionNow = true;
    }

    public override void update()
    {
        base.update();

    }
}
