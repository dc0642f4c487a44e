/*
 * Drives an army-formation panel. setState picks which action button shows and gives the panel its
 * Army: a new one, or for state 2 the clone() result of the manor's defend army. init lists the
 * manor's soldiers as draggable boxes that share that Army reference. Update redraws the slot
 * boxes, strength, troop cap and carried-goods weight from the Army every frame. setState has to
 * run before init, because each box stores the state and the _army reference when it is created;
 * after setArmy swaps the Army, resetSoldierArmyState points the existing boxes at the new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmyGroup : MonoBehaviour 
{
    public WindowBase window;
    public GameObject[] objs;
    public NGUI_buttonBase[] buttons;
    public ArmyBox[] armyBoxs;
    public UITable contentArmy;

    public UILabel strengthLabel;
    public UILabel maxSoldierLabel;
    public UILabel addSoldierLabel;
    public UILabel soldierMaxNum;
    public UILabel soldierExtraNum;
    public UILabel goodsWeightNum;
    public GameObject attackButton;
    public GameObject armyButton;
    public GameObject assistButton;

    /// <summary>
    /// Boxes made by init; the list stays null until init runs, which resetSoldierArmyState checks
    /// for.
    /// </summary>
    private List<windowReadyFight_zd_box> _soldierListBoxs = null;
    //all data for info
    private Army _army;
    public int state;
    public int maxindex;

    private string[] _names = new string[25];
    private string[] _styles = new string[25];
    private int[] _goodsWeight = new int[25];

	void init () 
    {
		// Clears the previous list before rebuilding it, then blanks the name and count labels of
		// the six slot objects, so objs needs at least six entries.
		TransformKit.destroyImmediateChilds(contentArmy.transform);
        setArmyName(objs[2],string.Empty);
        setArmyNumber(objs[2] , 0);
        
        setArmyName(objs[1], string.Empty);
        setArmyNumber(objs[1] , 0);
        
        setArmyName(objs[0] , string.Empty);
        setArmyNumber(objs[0] , 0);

        setArmyName(objs[5], string.Empty);
        setArmyNumber(objs[5], 0);

        setArmyName(objs[4], string.Empty);
        setArmyNumber(objs[4], 0);

        setArmyName(objs[3], string.Empty);
        setArmyNumber(objs[3], 0);

        // The soldier array is read in order and a null entry ends the scan, so entries after the
        // first null are never listed; soldiers with a count of zero get no box.
        Soldier[] soldiers = Player.self.getManorBases().getSoldiers();

        _soldierListBoxs = new List<windowReadyFight_zd_box>();
        for (int i = 0; i < soldiers.Length; i++) 
        {
            Soldier cl = soldiers[i];
            if (cl == null) break;
            if (cl.getNums() == 0) continue;
            GameObject soldierBoxObj = ResourceManager.instance.creatGameObject("scenes/windows/windowReadyFight_zd_box");

            soldierBoxObj.GetComponent<windowReadyFight_zd_box>().state = state;
            soldierBoxObj.GetComponent<windowReadyFight_zd_box>().soldier = cl;
		    // pIndex is the index in the manor's soldier array, not in _soldierListBoxs; the two
		    // differ once a zero-count soldier has been skipped.
		    soldierBoxObj.GetComponent<windowReadyFight_zd_box>().pIndex = i;
            soldierBoxObj.GetComponent<windowReadyFight_zd_box>().army = _army;

            soldierBoxObj.transform.parent = contentArmy.transform;
            // The y offset also uses the array index, e.g. i = 3 gives -330, so skipped soldiers
            // leave gaps until the table repositions its children.
            soldierBoxObj.transform.localPosition = new Vector3(0, i * -110, -10);
            soldierBoxObj.transform.localScale = new Vector3(1, 1, 1);
		    
		    // The list icon's drag payload is the Soldier itself. The dragged copy is parented to
		    // the window and scaled by the x scale of its @body child, so it follows the window's
		    // current scale.
		    DragIcon dragIcon = soldierBoxObj.GetComponent<windowReadyFight_zd_box>().ico.GetComponent<DragIcon>();
            dragIcon.data = cl;
            dragIcon.parent = window.transform;
		    dragIcon.size = window.transform.FindChild ("@body").localScale.x;
            string str = "";
            // The box name comes from this fixed sid table; a sid outside 1–15 leaves the name
            // empty.
            switch (cl.getSid())
            {//step
                case 5: str = "000000"; break;
                case 10: str = "000001"; break;
                case 15: str = "000002"; break;
                case 4: str = "000003"; break;
                case 9: str = "000004"; break;
                case 14: str = "000005"; break;
                case 3: str = "000006"; break;
                case 8: str = "000007"; break;
                case 13: str = "000008"; break;
                case 2: str = "000009"; break;
                case 7: str = "000010"; break;
                case 12: str = "000011"; break;
                case 1: str = "000012"; break;
                case 6: str = "000013"; break;
                case 11: str = "000014"; break;
            }
            soldierBoxObj.name = str;
		    

            _soldierListBoxs.Add(soldierBoxObj.GetComponent<windowReadyFight_zd_box>());
        }

        // Asks the UITable to lay the new boxes out again.
        contentArmy.repositionNow = true;
	}

    /// <summary>
    /// States 1, 3, 4, 5, 7 and 8 show only the attack button with a new empty Army. State 2 shows
    /// only the army button with the defend army's clone() result, and state 6 shows only the
    /// assist button with a new Army. Any other value leaves the buttons and _army as they were,
    /// but it is still stored.
    /// </summary>
    public void setState(int state)
    {
        if (state == 1)
        {
            //出阵
            attackButton.SetActive(true);
            armyButton.SetActive(false);
            assistButton.SetActive(false);

            _army = new Army();
        }
        else if (state == 2)
        {
            attackButton.SetActive(false);
            armyButton.SetActive(true);
            assistButton.SetActive(false);

            _army = (Player.self.getManorBases().getDefendArmy()).clone();
        }
        else if (state == 3)
        {
            attackButton.SetActive(true);
            armyButton.SetActive(false);
            assistButton.SetActive(false);

            _army = new Army();
        }
        else if (state == 4)
        {
            attackButton.SetActive(true);
            armyButton.SetActive(false);
            assistButton.SetActive(false);

            _army = new Army();
        }
        else if (state == 5)
        {
            attackButton.SetActive(true);
            armyButton.SetActive(false);
            assistButton.SetActive(false);

            _army = new Army();
        }
        else if (state == 6)
        {
            attackButton.SetActive(false);
            armyButton.SetActive(false);
            assistButton.SetActive(true);

            _army = new Army();
        }
        else if (state == 7)
        {
            attackButton.SetActive(true);
            armyButton.SetActive(false);
            assistButton.SetActive(false);

            _army = new Army();
        }
        else if (state == 8)
        {
            attackButton.SetActive(true);
            armyButton.SetActive(false);
            assistButton.SetActive(false);

            _army = new Army();
        }

        this.state = state;
    }

    public void setArmy(Army army)
    {
        this._army = army;
    }

    public Army getArmy()
    {
        return this._army;
    }

    /// <summary>
    /// Needed after setArmy, because each box holds the Army reference it was given in init rather
    /// than a link back to this panel.
    /// </summary>
    public void resetSoldierArmyState()
    {
        if (_soldierListBoxs == null) return;
        for (int i = 0; i < _soldierListBoxs.Count; i++)
        {
            _soldierListBoxs[i].army = _army;
        }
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
        UISprite sp = obj.transform.FindChild("bg").GetComponent<UISprite>();
        sp.spriteName = spriteName;
    }

    public void swap(int index1, int index2) 
    {
        this._army.swap(index1,index2);
    }

    /// <summary>
    /// Runs every frame while an Army is set, so all the labels below follow edits to the Army
    /// without explicit refresh calls.
    /// </summary>
    public void Update() 
    {
        if (this._army != null)
        {
            strengthLabel.text = this._army.getComatValue(Player.self).ToString();

            // The troop cap text is the level cap followed by the command bonus in NGUI colour
            // markup, e.g. cap 100 and bonus 20 give "100[118c0a]+20[-]".
            int extraNum = Player.COMMANDER_COMMANDER_VALUE[Player.self.getCommandLevel()];
            int maxSoldier = Player.LEVEL_COMMANDER_VALUE[Player.self.getLevel()];
            soldierMaxNum.text = "" + maxSoldier + "[118c0a]+" + extraNum + "[-]";

            int[] sids = this._army.getSoldierSids();
            int[] nums = this._army.getSoldierNums();
            Soldier soldier = null;
            int _goodsWeightTemp = 0;
            // sids, buttons and armyBoxs need at least as many entries as nums. A slot counts as
            // filled only when both its sid and its count are non-zero; then it shows its ArmyBox
            // and hides the empty-slot button, and otherwise the reverse.
            for (int i = 0; i < nums.Length; i++) 
            {
                if (sids[i] != 0 && nums[i] != 0) 
                {
                    buttons[i].gameObject.SetActive(false);
                    armyBoxs[i].gameObject.SetActive(true);

                    soldier = Soldier.factory.getSample(sids[i]) as Soldier;
                    armyBoxs[i].icon.spriteName = soldier.getHeadStyle();
                    // The name colour is chosen from the quality minus one.
                    armyBoxs[i].name.text = ColorKit.setLabelColor(soldier.getName(), soldier.getQuality() - 1);
                    armyBoxs[i].num.text = nums[i].ToString();
                    // Goods weight adds the per-soldier weight times the count, e.g. weight 3 with
                    // 50 soldiers adds 150.
                    _goodsWeightTemp += soldier.getGoodsWeight() * nums[i];
                    // Slot icons carry the slot index as drag data, whereas the list boxes built
                    // in init carry the Soldier object.
                    armyBoxs[i].GetComponentInChildren<DragIcon>().data = i;
                }
                else
                {
                    buttons[i].gameObject.SetActive(true);
                    armyBoxs[i].gameObject.SetActive(false);
                }
            }
            goodsWeightNum.text = StringKit.intToThousand(_goodsWeightTemp);
        }
    }
}
