/*
 * Runs the arena army set-up panel, where the player picks the troops sent into an arena fight.
 * init loads the saved arena line-up into readyArmy. Update then redraws the slot boxes from
 * readyArmy every frame. The change handlers edit readyArmy in place or replace it by slider,
 * auto-pick, slot button, remove button or drag-and-drop. The send handler serialises readyArmy
 * into a request whose reply comes back through action.
 */
using System.Collections.Generic;

using UnityEngine;



public class AthleticsManoeuvering : MonoBehaviour, ActionListener, ChangeListener 
{
    /// <summary>
    /// One row component per soldier built by showSoldierList; resetSoldierArmyState repoints them
    /// all when readyArmy is replaced.
    /// </summary>
    private List<windowReadyFight_zd_box> _soldierListBoxs;

    public int state;

    public UITable contentArmy;
    public WindowBase window;

    /// <summary>
    /// The line-up being edited. The row components, the army-select window and the send request
    /// all read this one object, so an in-place edit is seen by all of them.
    /// </summary>
    private Army readyArmy = new Army();

    private Soldier _soldier;

    private windowReadyFight_ChangeNum sliderWindow;

    public GameObject[] leftSoldierIcons;

    private int _windowState;
    private int _soldierIndex;

    private Soldier[] allSoldiers;

    public GameObject[] objs;

    /// <summary>
    /// Each of these three arrays has a fixed length of 25 entries.
    /// </summary>
    private string[] _names = new string[25];
    private string[] _styles = new string[25];
    private int[] _goodsWeight = new int[25];

    /// <summary>
    /// Fixed length of three entries.
    /// </summary>
    private int[] Armss = new int[3]; 

    /// <summary>
    /// buttons[i] (empty slot) and armyBoxs[i] (filled slot) are paired by index with the entries
    /// of readyArmy's arrays; exactly one of each pair is shown at a time.
    /// </summary>
    public NGUI_buttonBase[] buttons;
    public ArmyBox[] armyBoxs;

    public void init()
    {
        getInitArms();
    }

    public void showSoldierList()
    {
        // Removes all old rows before rebuilding, so calling this again does not stack duplicate
        // rows.
        TransformKit.destroyImmediateChilds(contentArmy.transform);

        // Stops at the first null entry, so soldiers after a gap are not listed.
        for (int i = 0; i < allSoldiers.Length;i++)
        {
            if (allSoldiers[i]==null)
            {
                break;
            }
            
            windowReadyFight_zd_box windows = ResourceManager.instance.creatGameObject("scenes/windows/windowReadyFight_zd_box").GetComponent<windowReadyFight_zd_box>();

            windows.state = state;
            windows.soldier = allSoldiers[i];
            windows.pIndex = i;
            windows.army = readyArmy;
            windows.transform.parent = contentArmy.transform;
            // Rows are stacked 110 units apart going down: row 0 at y 0, row 2 at y -220.
            windows.transform.localPosition = new Vector3(0f, i * -110, -10f);
            windows.transform.localScale = new Vector3(1, 1, 1);

            DragIcon drIcon = windows.ico.GetComponent<DragIcon>();
            // The drag icon carries the row index, so a drop handler can tell which soldier was
            // dragged.
            drIcon.data = i;
            drIcon.parent = window.transform;
            drIcon.size = window.transform.FindChild("@body").localScale.x;

            //排序
            string soldierIndex = string.Empty;
            // Maps each soldier sid to a six-digit name that fixes its place in the list. Sids 5,
            // 10 and 15 come first, then 4, 9, 14, then 3, 8, 13, then 2, 7, 12, and 1, 6, 11 come
            // last. For example, sid 9 gets "000004" and is placed fifth. A sid outside 1 to 15
            // keeps an empty name.
            switch (allSoldiers[i].getSid())
            {
                case 5: soldierIndex = "000000"; break;
                case 10: soldierIndex = "000001"; break;
                case 15: soldierIndex = "000002"; break;

                case 4: soldierIndex = "000003"; break;
                case 9: soldierIndex = "000004"; break;
                case 14: soldierIndex = "000005"; break;

                case 3: soldierIndex = "000006"; break;
                case 8: soldierIndex = "000007"; break;
                case 13: soldierIndex = "000008"; break;

                case 2: soldierIndex = "000009"; break;
                case 7: soldierIndex = "000010"; break;
                case 12: soldierIndex = "000011"; break;

                case 1: soldierIndex = "000012"; break;
                case 6: soldierIndex = "000013"; break;
                case 11: soldierIndex = "000014"; break;
            }

            windows.gameObject.name = soldierIndex;  //排序

            _soldierListBoxs.Add(windows);
        }

        // Asks the table to lay out the new children again, using the names set above.
        contentArmy.repositionNow = true;
    }

    public void setArmyName(GameObject obj, string armyName)
    {
        obj.transform.FindChild("name").GetComponent<UILabel>().text = armyName;
    }

    public void setArmyNumber(GameObject obj, int num)
    {
        obj.transform.FindChild("num").GetComponent<UILabel>().text = num.ToString();
    }

    public void setArmyIcon(GameObject obj, UIAtlas atlas, string spriteName)
    {
        UISprite bg = obj.transform.FindChild("bg").GetComponent<UISprite>();
        bg.spriteName = spriteName;
    }

    /// <summary>
    /// Copies the stored arena sids and counts into readyArmy, then shows each slot as either a
    /// filled box or an empty-slot button. The counts are copied only when the sids exist, and each
    /// array is copied only when it is non-null.
    /// </summary>
    public void getInitArms()
    {
        if (Player.self.getManorBases().getArenaInfo().getSids() != null)
        {
            if (Player.self.getManorBases().getArenaInfo().getSids() != null)
            {
                readyArmy.setSoldierSids(Player.self.getManorBases().getArenaInfo().getSids());
            }
            if (Player.self.getManorBases().getArenaInfo().getSoliderNums() != null)
            {
                readyArmy.setSoldierNums(Player.self.getManorBases().getArenaInfo().getSoliderNums());
            }
        }
        int[] _armyIds = readyArmy.getSoldierSids();
        int[] _armyNums = readyArmy.getSoldierNums();
        Soldier soldier = null;
        // The loop runs over the counts array but also indexes the sids array, buttons and
        // armyBoxs, so all of them must be at least that long.
        for (int i = 0; i < _armyNums.Length; i++)
        {
            // A slot counts as filled only when both its sid and its count are non-zero. A sid
            // with a count of 0 shows the empty button.
            if (_armyIds[i] != 0 && _armyNums[i] != 0)
            {
                buttons[i].gameObject.SetActive(false);
                armyBoxs[i].gameObject.SetActive(true);
                soldier = Soldier.factory.getSample(_armyIds[i]) as Soldier;
                armyBoxs[i].icon.spriteName = soldier.getHeadStyle();
                // The quality is lowered by one before it is used as the colour index.
                armyBoxs[i].name.text = ColorKit.setLabelColor(soldier.getName(), soldier.getQuality() - 1);
                armyBoxs[i].num.text = _armyNums[i].ToString();
                // Tags the box's drag icon with its slot index, so the drop handler (type 3028)
                // knows the source slot.
                armyBoxs[i].GetComponentInChildren<DragIcon>().data = i;
            }
            else
            {
                buttons[i].gameObject.SetActive(true);
                armyBoxs[i].gameObject.SetActive(false);
            }
        }
    }

    public void resetSoldierArmyState()
    {
        if (_soldierListBoxs == null)
        {
            return;
        }
        // Only the army reference is updated; the rows are not rebuilt.
        for(int i=0;i<_soldierListBoxs.Count;i++)
        {
            _soldierListBoxs[i].army = readyArmy;
        }
    }

    /// <summary>
    /// Runs the same slot refresh as getInitArms on every frame. The change handlers below do not
    /// redraw the slots themselves, so this pass is what makes their edits to readyArmy visible, at
    /// the latest one frame later.
    /// </summary>
    public void Update()
    {
        if (readyArmy != null)
        {
            int[] _armyIds = readyArmy.getSoldierSids();
            int[] _armyNums = readyArmy.getSoldierNums();
            Soldier soldier = null;
            for (int i = 0; i < _armyNums.Length; i++)
            {
                if (_armyIds[i] != 0 && _armyNums[i] != 0)
                {
                    buttons[i].gameObject.SetActive(false);
                    armyBoxs[i].gameObject.SetActive(true);
                    soldier = Soldier.factory.getSample(_armyIds[i]) as Soldier;
                    armyBoxs[i].icon.spriteName = soldier.getHeadStyle();
                    armyBoxs[i].name.text = ColorKit.setLabelColor(soldier.getName(), soldier.getQuality() - 1);
                    armyBoxs[i].num.text = _armyNums[i].ToString();
                    armyBoxs[i].GetComponentInChildren<DragIcon>().data = i;
                }
                else
                {
                    buttons[i].gameObject.SetActive(true);
                    armyBoxs[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public void getArmss()
    {
      
    }

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        // Reply to the send request made under type 4088. The loading screen opened there is
        // closed here on success.
        if (action == "athleticsOK")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();

                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
                // The server's one-byte answer picks which of the two tips to show.
                bool state = buffer.readBoolean();
                if (state)
                {
                    Tips.show("@WindowArena_TrueOK");
                }
                else
                {
                    Tips.show("@WindowArena_FalseOK");
                }
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
    }

    public void change(object source, int type)
    {
        if (type == 3029)   //调整数量
        {
            // The count is capped by both the commander value and the soldiers of this type that
            // are not already in the army. With a commander value of 50 and 80 free soldiers, max
            // is 50. A slider at 0.37 gives 18.5, which is truncated to 18.
            int max = Mathf.Min(Player.self.getManorBases().getCommanderValue(), _soldier.getNumsExceptArmy(readyArmy));
            int num = (int)(sliderWindow.sNumSlider.sliderValue * max);

            readyArmy.setSoldier(_soldierIndex, _soldier.getSid(), num);

            getArmss();
        }
        else if (type == 4087)  //自动选择
        {
            // This replaces the army object itself, so the rows are pointed at the new object
            // right after; any other window still holding the old reference keeps that old copy.
            readyArmy = Player.self.getManorBases().autoArmy(null);
            resetSoldierArmyState();
            getArmss();
        }
        else if (type == 4088)  //出兵
        {
            WindowLoadingManager.OpenLoading();

            ByteBuffer buffer = new ByteBuffer();
            // Sub-command byte 2 on request 1041 marks this as the arena line-up submission.
            buffer.writeByte(2);

            int[] _readyArmySids = readyArmy.getSoldierSids();
            int[] _readyArmyNums = readyArmy.getSoldierNums();

            // Sids and counts are each written as a short length followed by that many short
            // values, sids first.
            buffer.writeShort(_readyArmySids.Length);
            for (int i = 0; i < _readyArmySids.Length; i++)
            {
                buffer.writeShort(_readyArmySids[i]);
            }
            buffer.writeShort(_readyArmyNums.Length);
            for (int j = 0; j < _readyArmyNums.Length; j++)
            {
                buffer.writeShort(_readyArmyNums[j]);
            }
            ActionEvent action = new ActionEvent(this, "athleticsOK");
            DataAccessHandler.instance.access(TcpManager.connect, 1041, buffer, action);
        }
        else if (type == 106)
        {
            NGUI_buttonBase buttonArmy = (NGUI_buttonBase)source;
            WindowArmySelect wnd = WindowManager.openWindow("WindowArmySelect") as WindowArmySelect;
            // The button's name is read as a 1-based slot number, so a button named "2" edits slot
            // index 1.
            wnd.init(readyArmy, int.Parse(buttonArmy.name) - 1,
                   Player.self.getManorBases().getSoldiers(), Player.self.getManorBases().getCommanderValue());
        }
        else if (type == 107)
        {
            // Removing a slot is refused while the defend army is non-empty.
            if (!Player.self.getManorBases().getDefendArmy().isNull())
            {
                return;
            }
            NGUI_buttonBase buttonRemove = (NGUI_buttonBase)source;
            // Uses the same 1-based button-name rule as type 106.
            readyArmy.clearSoldier(int.Parse(buttonRemove.name) - 1);
        }
        else if (type == 3028)
        {
            FollowGird gird = (FollowGird)source;
            int index = (int)gird.data;
            Vector3 pos = gird.transform.position;
            Vector3 scale = gird.transform.lossyScale;
            // The dropped icon's box is moved down by 40% of the first slot icon's height scale
            // before the overlap test, so the drop counts at a point slightly below the icon's
            // centre.
            float offY = leftSoldierIcons[0].transform.lossyScale.y * 0.4f;
            Rectangle r1 = new Rectangle(pos.x, pos.y - offY, scale.x, scale.y);
            Rectangle r2;
            // Checks the slot icons in order, and the first overlap decides the target.
            for (int i = 0; i < leftSoldierIcons.Length; i++)
            {
                pos = leftSoldierIcons[i].transform.position;
                scale = leftSoldierIcons[i].transform.lossyScale;
                r2 = new Rectangle(pos.x, pos.y, scale.x, scale.y);
                if (Rectangle.isHit(r1, r2))
                {
                    // In window state 2 with a defend army present, overlaps are skipped rather
                    // than ending the search, so a later icon can still take the drop.
                    if (_windowState == 2 &&
                        !Player.self.getManorBases().getDefendArmy().isNull())
                    {
                        continue;
                    }

                    // Dropping onto the same slot it came from changes nothing.
                    if (index != i)
                    {
                        readyArmy.swap(index, i);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The remaining overloads satisfy ChangeListener and do nothing here.
    /// </summary>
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
}
