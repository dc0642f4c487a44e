/*
 * Lists tavern generals in a grid. update clears the grid's children, then display builds one
 * WindowTavern_box per shown entry for the current state and asks the grid to reposition. State 0
 * shows recruitable samples from AngleManager that pass Player.self.checkRecruitAngle. State 1
 * shows the player's recruited sids and skips zeros. Any other state adds nothing. Every second
 * box created gets an alternate background sprite.
 */
using UnityEngine;

public class PanelTavern : MonoBehaviour, IView
{
    public UIGrid content;

    /// <summary>
    /// Public backing field; update reads it directly, so the property adds no logic.
    /// </summary>
    public int _displayState;
    public int displayState
    {
        get
        {
            return _displayState;
        }
        set
        {
            _displayState = value;
        }
    }

    public void update()
    {
        clearGrids();
        display(_displayState);
    }

    private void clearGrids()
    {
        TransformKit.destroyImmediateChilds(content.transform);
    }

    /// <summary>
    /// 显示酒馆内可招募武将
    /// </summary>
    /// <param name="state"></param>
    private void display(int state)
    {
        if (state == 0)
        {
            // j counts only boxes actually created. If the second sid is skipped, the third still
            // becomes box 1 and gets the alternate background.
            int j = 0;
            ArrayListYK anles = AngleManager.getRecruitAngles(Player.self, AngleManager.getIndex(Player.self));
            if (anles != null)
            {
                for (int i = 0; i < anles.size(); i++)
                {
                    // Each entry from AngleManager is an array of general sids.
                    int[] anglelist = anles.get(i) as int[];
                    for (int j2 = 0; j2 < anglelist.Length; j2++)
                    {
                        if (!Player.self.checkRecruitAngle(anglelist[j2]))
                        {
                            continue;
                        }
                        var item = ResourceManager.instance.creatGameObject("scenes/windows/tavern/WindowTavern_box").GetComponent<WindowTavern_box>();
                        // false hides the box's spriteIcon. The index passed is the position
                        // inside the inner array, not j.
                        item.SetData(false, j2);
                        item.transform.parent = content.transform;
                        item.transform.localPosition = new Vector3(0, 0, -10);
                        item.transform.localScale = new Vector3(1, 1, 1);
                        item.angle = Angle.factory.getSample(anglelist[j2]) as Angle;
                        item.icon.spriteName = item.angle.getStyle();
                        item.update();
                        // Names use the general's sort value padded to six digits, so sort 12
                        // gives "000012".
                        item.name = item.angle.getSort().ToString("D6");
                        if (j % 2 == 1)
                            item.sprite.spriteName = "icon_bg_box_2";
                        j++;
                    }
                }
            }
        }
        else if (state == 1)
        {
            int j = 0;
            int[] recruitAngles = Player.self.getRecruitAngleSids();
            if (recruitAngles != null)
            {
                for (int i = 0; i < recruitAngles.Length; i++)
                {
                    // Zero entries are skipped and do not advance j.
                    if (recruitAngles[i] == 0)
                    {
                        continue;
                    }
                    var item = ResourceManager.instance.creatGameObject("scenes/windows/tavern/WindowTavern_box").GetComponent<WindowTavern_box>();
                    // true shows spriteIcon. The index is the position in the recruited array,
                    // including skipped zeros.
                    item.SetData(true, i);
                    item.transform.parent = content.transform;
                    item.transform.localPosition = new Vector3(0, 0, -10);
                    item.transform.localScale = new Vector3(1, 1, 1);
                    item.angle = Angle.factory.newSample(recruitAngles[i]) as Angle;
                    item.icon.spriteName = item.angle.getStyle();
                    item.name = item.angle.getSort().ToString("D6");
                    item.update();
                    if (j % 2 == 1)
                        item.sprite.spriteName = "icon_bg_box_2";
                    j++;
                }
            }
        }

        // Runs for every state, even when nothing was added.
        content.repositionNow = true;
    }
}
