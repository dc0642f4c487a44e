/*
 * Shows a read-only summary of another union and stores data on an apply button before revealing
 * it. setUnion fills labels 0, 1, 2, 3, 5 and 7 with the name, ranking, leader, member count over
 * maximum, level and declaration. A null union leaves every label untouched.
 */
using UnityEngine;

public class WindowOtherUnion : NGUI_windowBase
{
    private Union union;

    public NGUI_buttonBase button;

    public UILabel[] labelLeftGroup;
    public override void init()
    {
        base.init();
    }

    public void setApplyData(object[] objs)
    {
        this.button.data = objs ;
        button.gameObject.SetActive (true);
    }

    public void setUnion(Union un)
    {
        this.union = un;
        if (union == null)
        {
            return;
        }
        showLeftGroup();
    }

    private void showLeftGroup()
    {
        labelLeftGroup[0].text = union.getName();
        labelLeftGroup[1].text = union.getRanking().ToString();
        labelLeftGroup[2].text = union.getLeaderName();
        labelLeftGroup[3].text = union.getMemberSize() + "/" + union.getMemberMaxSize();
        labelLeftGroup[5].text = StringKit.toLevel(union.getLevel());
        labelLeftGroup[7].text = union.getDeclaration();
    }
}
