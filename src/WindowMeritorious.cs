/*
 * Lists purchasable goods and shows the player's fight score. init and updateCurrent read the
 * goods list from GameDataPort into StoreAllGoods and hand refereshData and the list length to
 * dietScroller, which calls it to fill a row object for an index. A click on a goods box arrives
 * through change as UIGoodsClickType.MERITORIOUS and opens the store dialog for that item.
 */
using System.Collections;
using UnityEngine;


public class WindowMeritorious: NGUI_windowBase, ActionListener,ChangeListener
{
	public Transform packgeContentRoot;
	public UILabel currentMeritor;

	StoreGoodsIDMoney[] StoreAllGoods;
	public DietScrollerV dietScroller;
    public Prop[] props;
    
 
  
	
	public void updateCurrent()
	{
        // Old rows are destroyed before the list is filled again, so none remain from the previous
        // fill.
        TransformKit.destroyImmediateChilds(packgeContentRoot);

        currentMeritor.text = Translator.trans("unioncityplaymsg", Player.self.getManorBases().getFightScore().ToString());
		
		applyMertiousBox();
		
	}

    
    IEnumerator initBox(float time)
    {
        yield return new WaitForSeconds(time);
        StoreGoodsIDMoney _goods= new StoreGoodsIDMoney();
        props = new Prop[10];
        for (int i = 0; i < 10; i++)
        {
            props[i] = null;
            int sid = (i + 1);
            _goods.goodssId = sid;
            _goods.goodsPrice = sid*100;
        }
       
    }

	public override void init()
	{
		SceneManager.instance.getScene ().addListener (this);
        currentMeritor.text = Translator.trans("unioncityplaymsg", Player.self.getManorBases().getFightScore().ToString());
        applyMertiousBox();
	}

	// 点击窗口
	public override void change (object source, int type)
	{
		base.change (source, type);	
		switch (type) {
        case (int)UIGoodsClickType.MERITORIOUS:
			// The clicked button carries the MeritoriousGoods item as its data.
			NGUI_buttonBase source1 = (NGUI_buttonBase)source;
			MeritoriousGoods merioGood = (MeritoriousGoods)source1.data;
            
			WindowStoreDialog win = WindowManager.openWindow("WindowStoreDialog") as WindowStoreDialog;
			win.setMeritorious (merioGood);
			break;
		default:
			break;
		}
	}

	public void ShowMeritoriousBox (int[] buyMaxs)
	{
		// Children are removed from last to first, so destroying one never shifts the index of a
		// child still to be removed.
		for (int c = packgeContentRoot.childCount - 1; c >= 0; c--) {
			GameObject.DestroyImmediate (packgeContentRoot.GetChild (c).gameObject);
		}
		packgeContentRoot.gameObject.SetActive (true);
		if (StoreAllGoods.Length > 0) {
			Prop _tmpProp = null;
			for (int i = 0; i < StoreAllGoods.Length; i++) {
				// store for
				_tmpProp = (Prop)Prop.factory.newSample (StoreAllGoods [i].goodssId);
				StoreBox box1 = ResourceManager.instance.creatGameObject ("scenes/windows/windowGoods_store_box").GetComponent<StoreBox> ();
				box1.transform.parent = packgeContentRoot;
				box1.transform.localScale = Vector3.one;
				box1.transform.localPosition = new Vector3 (0, 0, -10);
				// Zero-padded to six digits so the alphabetical order of names matches index
				// order; 7 becomes 000007.
				box1.name = i.ToString ("D6");
				// buyMaxs is read with the same index as StoreAllGoods, so it must be at least as
				// long.
				box1.initMeritorious (_tmpProp, StoreAllGoods [i].goodsPrice, buyMaxs [i], i);
			}
			// The list is emptied after use, so a second call without a new applyMertiousBox
			// builds no boxes.
			StoreAllGoods = new StoreGoodsIDMoney[0];
		}
		packgeContentRoot.GetComponent<UIGrid> ().repositionNow = true;
	}
	
	public void applyMertiousBox()
	{
		StoreAllGoods = GameDataPort.Instance.MeritorallGoods;
		dietScroller.initScroll(new CallBackGI(refereshData), StoreAllGoods.Length);
	}

	public void refereshData(GameObject obj, int i)
	{
		Prop _tmpProp = (Prop)Prop.factory.newSample(StoreAllGoods[i].goodssId);
		StoreBox _box = obj.GetComponent<StoreBox>();
		// GameDataPort.Instance.BuyMaxs is read with the goods index, so it must line up with
		// MeritorallGoods.
		_box.initMeritorious(_tmpProp, StoreAllGoods[i].goodsPrice, GameDataPort.Instance.BuyMaxs[i], i);
	}

	public void action (ActionEvent actionevent)
	{
		string act = actionevent.action as string;
		switch (act) {
		case "applybattlerank":
			
			break;
		}
	}

	public override void destroy ()
	{
		base.destroy();
		// Unregisters the listener added in init.
		SceneManager.instance.getScene().removeListener(this);
	}
}
