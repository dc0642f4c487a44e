/*
 * Lists the manor's soldiers as draggable windowReadyFight_zd_box entries under contentArmy.
 * setState stores the state, destroys the boxes from the previous call and then calls init. init
 * creates one box per soldier, carrying the state, the soldier, its array index and the _army
 * reference, so the state is always set before the boxes are built.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manoeuvering : MonoBehaviour 
{
    private List<windowReadyFight_zd_box> _soldierListBoxs = null;
    public UITable contentArmy;
    //all data for info
    private Army _army;
    public WindowBase window;
    public int state;

	private void init () 
    {
        // Scanning stops at the first null entry; unlike ArmyGroup.init, soldiers with a count of
        // zero still get a box.
        Soldier[] soldiers = Player.self.getManorBases().getSoldiers();

        _soldierListBoxs = new List<windowReadyFight_zd_box>();
        for (int i = 0; i < soldiers.Length; i++) 
        {
            Soldier cl = soldiers[i];
            if (cl == null) break;
            GameObject soldierBoxObj = ResourceManager.instance.creatGameObject("scenes/windows/windowReadyFight_zd_box");

            soldierBoxObj.GetComponent<windowReadyFight_zd_box>().state = state;
            soldierBoxObj.GetComponent<windowReadyFight_zd_box>().soldier = cl;
            soldierBoxObj.GetComponent<windowReadyFight_zd_box>().pIndex = i;
            soldierBoxObj.GetComponent<windowReadyFight_zd_box>().army = _army;

            soldierBoxObj.transform.parent = contentArmy.transform;
            // Boxes are placed 110 units apart by array index, e.g. index 2 at y = -220, and no
            // table reposition is requested here.
            soldierBoxObj.transform.localPosition = new Vector3(0, i * -110, -10);
            soldierBoxObj.transform.localScale = new Vector3(1, 1, 1);

            DragIcon dragIcon = soldierBoxObj.GetComponent<windowReadyFight_zd_box>().ico.GetComponent<DragIcon>();
            // The drag data is the Soldier, and the dragged copy's scale follows the window's
            // @body x scale.
            dragIcon.data = cl;
            dragIcon.parent = window.transform;
            dragIcon.size = window.transform.FindChild("@body").localScale.x;
            string str = "";
            // A sid outside 1–15 leaves the box name empty.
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
	}

    /// <summary>
    /// Stores the state argument and rebuilds the boxes, destroying any set made by an earlier call.
    /// </summary>
    public void setState(int state)
    {
        this.state = state;
        // The old boxes are destroyed before init replaces the list, since afterwards no reference
        // to them would remain. Destroy takes effect at the end of the frame, and null entries are
        // skipped.
        if (_soldierListBoxs != null)
            foreach (windowReadyFight_zd_box box in _soldierListBoxs)
                if (box != null) Destroy(box.gameObject);
        init();
    }
}
