/*
 * Dialog for moving the player's manor to a clicked map cell. InitData records the target cell,
 * checks that it is a valid even cell inside the map, and asks the server for the gold price. The
 * player can then move by spending a move item or, failing that, by paying gold, or can bookmark
 * the cell. Server replies come back through action(), which updates the manor's position,
 * inventory or gold and move count, closes the dialog and refreshes the world background. InitData
 * must run before any button is used, since every request reads clickXYPosition.
 */
using System;
using UnityEngine;

public class WindowMoveHome : NGUI_windowBase, ActionListener {
    private ManorBases _bases;
    private int _needMoney;
	private string nameLv;
	private int[] _extendY = new int[] { -120, 710 };
	public UILabel curPosLabel;
	public UILabel contentLabel;
	public GameObject attackButton;
	public UISprite enemySprite;
	public GameObject assistSp;
	public GameObject buttons;
    public GameObject assistItem;
    public GameObject bg;
    public WorldXYPosition clickXYPosition;
    public GameObject noMoveButton;
    public UIGrid grid;
    /// <summary>
    /// Gold cost returned by the server for the current target; it stays at its initial value until
    /// the getmoveneed reply arrives.
    /// </summary>
    private int moveHouseNeed; 
    public static int movePropSid;
    /// <summary>
    /// Gold price shown for a gold move; the affordability check and the charge for a gold move use
    /// moveHouseNeed instead.
    /// </summary>
    public static int moveNeed;
	public ManorBases bases {
		set { 
			_bases = value;
		}
	}

	public override void init() {
		base.init();
        // Registering with the scene is what routes this dialog's button events into change().
        ArmyTaskManager.instance.addListener(this);
        SceneManager.instance.getScene().addListener(this);
	}

	public override void OnDestroy() {
		base.OnDestroy();
		ArmyTaskManager.instance.removeListener(this);
	}

	public override void change(object source, int type) {
		base.change(source, type);
		if (type == (int)Tab2FuncType.OPENSELETE) {
			nameLv = Translator.trans ("blank");
			// The bookmark window gets a blank translated name and the target cell's coordinates.
			WindowSelectRecord selectRecord=(WindowSelectRecord)WindowManager.openWindow("WindowSelectRecord");
			selectRecord.setData (nameLv, clickXYPosition.x, clickXYPosition.y);
		}
        else if (type == (int)Tab2FuncType.MOVEHOME)
        {
            // When one move item is available, the request is sent; the item itself is removed
            // only after the server accepts the move, in action().
            if (Player.self.getBundle().checkDecrProp(movePropSid, 1))
            {
                WindowLoadingManager.OpenLoading();
                ByteBuffer b1 = new ByteBuffer();
                // Command code 14 moves using an item; the target x and y follow as ints.
                b1.writeByte(14);
                b1.writeInt(clickXYPosition.x);
                b1.writeInt(clickXYPosition.y);
                ActionEvent e10 = new ActionEvent(this, "movehomemessage");
                DataAccessHandler.instance.access(TcpManager.connect, 1002, b1, e10);
            }
            else
            {
                // With no item, the player is offered a gold purchase, and confirming calls
                // buyPropAndMove.
                Alert.show("@movehouse", Translator.trans("buyPropForMoveHouse", moveNeed + ""), buyPropAndMove, "@ok", "@cancle");
            }
		}
	}
    public void buyPropAndMove() {
        // The check uses the price fetched for this cell; gold is deducted only when the server
        // confirms, in the buyPropAndMove branch of action().
        if (Player.self.checkDecrGold(moveHouseNeed))
        {
            WindowLoadingManager.OpenLoading();
            ByteBuffer b1 = new ByteBuffer();
            // Command code 22 buys and moves in one request, with the same x and y layout as code
            // 14.
            b1.writeByte(22);
            b1.writeInt(clickXYPosition.x);
            b1.writeInt(clickXYPosition.y);
            ActionEvent e10 = new ActionEvent(this, "buyPropAndMove");
            DataAccessHandler.instance.access(TcpManager.connect, 1002, b1, e10);
        }
        else if (!Player.self.checkDecrGold(moveNeed))
        {
            // The shortfall is shown as a string; for example, moveNeed 500 with 320 gold shows
            // 180.
            String movenew = (moveNeed - Player.self.getGold()) + "";
            Alert.show("@alert", Translator.trans("needgoldmovehouse", movenew+""), YesFun, "@ok", "@cancle");
        }
    }
    private void YesFun()
    {
        WindowManager.openWindow("WindowRecharge");
    }
    public void action(ActionEvent actionEvent)
    {
        String action = (String)actionEvent.action;
        if ("movehomemessage".Equals(action))
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                // The background window is looked up before this dialog closes so that it can be
                // refreshed afterwards.
                WindowWorldBackGround windswBackground = (WindowWorldBackGround)WindowManager.getWindow("WindowWorldBackGround");
                Player.self.getManorBases().setX(clickXYPosition.x);
                Player.self.getManorBases().setY(clickXYPosition.y);
                // The local state is updated only after the server accepts: position, one item
                // removed and the move count raised.
                Player.self.getBundle().decrProp(movePropSid, 1);
                Player.self.incrMoveBasesNum();
                WindowManager.closeWindow("WindowMoveHome", true);
                windswBackground.requestData();
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Move Home Error ,error=" + e.Message, e);
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
        else if ("getmoveneed".Equals(action)) {
            if (actionEvent.isOK())
            {
                ByteBuffer data = actionEvent.parameter as ByteBuffer;
                // The reply is a single int price. It fills the %money% placeholder and is kept as
                // the amount that buyPropAndMove checks and charges.
                int moveHouseCost = data.readInt();
                contentLabel.text = Translator.trans("othermovehouse");
                contentLabel.text = TextKit.replace(contentLabel.text, "%money%", moveHouseCost + "");
                moveHouseNeed = moveHouseCost;
            }
            else {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("getNeedGold Error ,error=" + e.Message, e);
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
        else if ("buyPropAndMove".Equals(action))
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                WindowWorldBackGround windswBackground = (WindowWorldBackGround)WindowManager.getWindow("WindowWorldBackGround");
                Player.self.getManorBases().setX(clickXYPosition.x);
                Player.self.getManorBases().setY(clickXYPosition.y);
                // Takes off the moveHouseNeed amount checked before sending.
                Player.self.decrGold(moveHouseNeed);
                Player.self.incrMoveBasesNum();
                WindowManager.closeWindow("WindowMoveHome", true);
                windswBackground.requestData();
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Move Home Error ,error=" + e.Message, e);
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
    }
	public void InitData(WorldXYPosition xyPosition) {
	    // The values are copied into this dialog's own position object, so later requests use the
	    // coordinates as they were at open time.
	    clickXYPosition.x = xyPosition.x;
	    clickXYPosition.y = xyPosition.y;
	    curPosLabel.text = "("+xyPosition.x + "," + xyPosition.y+")";

        ManorBases bases = Player.self.getManorBases();
        _bases = bases;
        // For a valid cell, the move button is shown and the price request is started; for any
        // other cell, only the no-move button appears.
        if (checkManorBasesLocation(xyPosition.x, xyPosition.y))
        {
            contentLabel.text = "@othermovehouse";
            attackButton.SetActive(true);
            noMoveButton.SetActive(false);
            getMoveHouseMoney(xyPosition);
        }
        else {
            noMoveButton.SetActive(true);
            attackButton.SetActive(false);
        }

        // The icon reflects the player's own manor style, not the clicked cell.
        setIco(bases.getStyle());
    }

    public void getMoveHouseMoney(WorldXYPosition xyPosition)
    {
        ByteBuffer data = new ByteBuffer();
        // Command code 18 asks for the move price; the reply is handled under "getmoveneed".
        data.writeByte(18);
        data.writeInt(xyPosition.x);
        data.writeInt(xyPosition.y);
        ActionEvent e9 = new ActionEvent(this, "getmoveneed");
        DataAccessHandler.instance.access(TcpManager.connect, 1002, data, e9);
    }

	/// <summary>
	/// Both coordinates must be even and within 0 to 499. For example, (498,10) passes, while
	/// (500,10), (-2,0) and (3,4) fail.
	/// </summary>
	public  bool checkManorBasesLocation(int  x,int  y){
		if(x%2!=0||y%2!=0){
			return false;
		}
		if(x < 0 || y < 0){
			return false;
		}
		if(x >= 500 || y >= 500){
			return false;
		}
		return true;
	}

	/// <summary>
	/// A style name not listed leaves the sprite as it was, while an empty name falls back to the
	/// king-castle icon.
	/// </summary>
	private void setIco(string icoName) {
		if (icoName == "build_animalLair") {
			enemySprite.spriteName = "icon_bases_den";
		}
		else if (icoName == "build_castle_lv1") {
			enemySprite.spriteName = "icon_bases_kingcastle";
		}
		else if (icoName == "build_castle_lv2") {
			enemySprite.spriteName = "icon_bases_manor";
		}
		else if (icoName == "build_castle_lv3") {
			enemySprite.spriteName = "icon_bases_castle";
		}
		else if (icoName == "build_iron") {
			enemySprite.spriteName = "icon_build_silver";
		}
		else if (icoName == "build_mine") {
			enemySprite.spriteName = "icon_bases_iron";
		}
		else if (icoName == "build_silver") {
			enemySprite.spriteName = "icon_build_silver";
		}
		else if (icoName == "build_mow") {
			enemySprite.spriteName = "icon_bases_food";
		}
		else if (icoName == "build_wood") {
			enemySprite.spriteName = "icon_bases_wood";
		}else if(icoName == string.Empty){
            enemySprite.spriteName = "icon_bases_kingcastle";
        }
	}
	private void showDetectTips() {
		if (_bases.getLevel() < Army.DETECT_MONEY_CONSUME.Length)
		{
			_needMoney = Army.DETECT_MONEY_CONSUME[_bases.getLevel()];
		} else {
			_needMoney = Army.DETECT_MONEY_CONSUME[Army.DETECT_MONEY_CONSUME.Length - 1];
		}
		if (!Player.self.getManorBases().checkDecrMoney(_needMoney))
		{
			Alert.show("@alert", "@alert2");
		} else {
			Alert.show("@alert", Translator.trans("window army detect decs1", _needMoney.ToString()), detect, noFun);
		}
	}
	// 侦查
	private void detect() {
		ArmyTaskManager.instance.detectArmy(_bases.getX(), _bases.getY(), _needMoney);
		WindowManager.closeWindow(name, true);
	}

	private void noFun() {
	}
	// 攻占
	private void attackCastle() {
		WindowManager.closeWindow(name, true);
		if (ArmyTaskManager.instance.getArmyQueue().checkIsMyBases(_bases.getX(), _bases.getY())) {
			Alert.show("@alert", "@window army task desc8");
			return;
		}
		windowReadyFight windowReadyFight = (windowReadyFight)WindowManager.openWindow("WindowArmy");
		windowReadyFight.setState(3);
	}
	// 取消驻守
	private void garrisonCancel() {
		ArmyQueue aq = ArmyTaskManager.instance.getArmyQueue();
		Army[] armys = aq.getArmies();
		for (int i = 0; i < armys.Length; i ++) {
			if (armys[i] != null) {
				if (armys[i].isGarrison() &&
				    armys[i].getTargetX() == _bases.getX() &&
				    armys[i].getTargetY() == _bases.getY()) {
					ArmyTaskManager.instance.garrisonCancel(armys[i].getId());
					WindowManager.closeWindow(name, true);
					Tips.show("@window army garrison cancel desc1");
					return;
				}
			}
		}
		Alert.show("@error", string.Empty);
		WindowManager.closeWindow(name, true);
	}
}
