/*
 * Shows a pop-up for one map base, either a player's manor or a resource site, and routes its
 * buttons to scouting, attacking, entering the city, cancelling a garrison, opening a record or
 * writing mail. The caller assigns the bases property, which also stores the base on the attack,
 * detect and garrison-cancel buttons. SetData then decodes a compressed server reply for the base
 * and fills the labels, icon, garrison list and button visibility. Button clicks arrive through
 * change as numeric type codes. Scouting is priced from the base level and needs a yes in a
 * confirmation alert before the request goes to ArmyTaskManager.
 */
using UnityEngine;

public class WindowBasesInfo : NGUI_windowBase
{
    public UILabel titleLabel;
    public UILabel nameLabel;
    public UILabel positionLabel;
    public UILabel positionLabelTitle;
    public UILabel unionLabel;
    public UILabel unionLabelTitle;
    public UILabel timeLabel;
    /// <summary>
    /// Caption passed to the record window on code 83. SetData sets it, so it stays null until a
    /// reply has been decoded.
    /// </summary>
    private string nameLv;
    public GameObject detectButton;
    public GameObject enterButton;
    public GameObject attackButton;
    public GameObject garrisonCancleButton;
    public GameObject assistButton;

    public UISprite enemySprite;

    public GameObject assistSp;

    public GameObject buttons;

    public GameObject assistItem;

    public GameObject bg;

    public GameObject bg2;

    public UIGrid grid;

    public UILabel nobilityLabel;
    public GameObject mailButton;

    /// <summary>
    /// Recipient name put into the mail window. Only the manor branch of SetData sets it; otherwise
    /// it stays empty.
    /// </summary>
    private string towho = string.Empty;

    private Bases _bases;
    /// <summary>
    /// Scouting cost chosen by showDetectTips and passed on by detect when the player confirms.
    /// </summary>
    private int _needMoney;
    private int[] _extendY = new int[] { -120, 680 };
    /// <summary>
    /// Write-only. SetData's manor branch and the action handlers read _bases, so it must be set
    /// before they run. Each of the three buttons gets the same reference as its data.
    /// </summary>
    public Bases bases
    {
        set
        {
            _bases = value;
            attackButton.GetComponent<NGUI_buttonBase>().data = _bases;
            detectButton.GetComponent<NGUI_buttonBase>().data = _bases;
            garrisonCancleButton.GetComponent<NGUI_buttonBase>().data = _bases;
        }
    }

    public override void init()
    {
        base.init();
        ArmyTaskManager.instance.addListener(this);
        SceneManager.instance.getScene().addListener(this);
    }
    public override void  OnDestroy()
    {
        base.OnDestroy();
        ArmyTaskManager.instance.removeListener(this);
    }
    /// <summary>
    /// Dispatches on the type code: 3035 scout, 3036 attack, 3037 switch to SceneCity, 3038 cancel
    /// garrison, 3050 army window, 83 record window, 27 mail.
    /// </summary>
    public override void change(object source, int type)
    {
        base.change(source, type);

        if (type == 3035)
        {
            showDetectTips();
        }
        else if (type == 3036)
        {
            attackCastle();   
        }
        else if (type == 3037)
        {
            SceneManager.run("SceneCity");
        } 
        else if(type == 3038)
        {
            garrisonCancel();
        }
        else if (type == 3050)
        {
            // State 6 and the target coordinates come from ArmyTaskManager's current target base,
            // not from _bases. This window closes after the army window opens.
            windowReadyFight wf = WindowManager.openWindow("WindowArmy") as windowReadyFight;
            wf.setState(6);

            wf.targetX = ArmyTaskManager.instance.getTargetBase().getX();
            wf.targetY = ArmyTaskManager.instance.getTargetBase().getY();
            WindowManager.closeWindow(this.name, true);
        }
        else if (type == 83)
        {
            WindowSelectRecord window = WindowManager.openWindow("WindowSelectRecord") as WindowSelectRecord;
            // Passes nameLv and the base coordinates. If SetData has not decoded a reply yet,
            // nameLv is still null.
            window.setData(nameLv, _bases.getX(), _bases.getY());
        }else if(type == 27)
        {
            // The mail type is a static member of WindowWriteMail and is set before the window
            // opens. The send time is the current second time and the recipient is towho.
            WindowWriteMail.windowType = WindowWriteMail.mailType.MAIL_UNION_WRITE;
            WindowWriteMail window = WindowManager.openWindow("WindowWriteMail", this) as WindowWriteMail;
            window.mailTime.text = DateKit.toString(TimeKit.getSecondTime(), StringKit.DATE_FORMAT1);
            window.sendOrGetNameContent.text = towho;
        }
    }
    /// <summary>
    /// Acts only on type 1 from ArmyTaskManager.instance and ignores anything else. The value is a
    /// compressed ByteBuffer read in this order: an unsigned short style, the base body via
    /// bytesViewRead, then for manors a garrison count byte followed by a UTF name and an int power
    /// per garrison, and finally an int time shown in timeLabel.
    /// </summary>
    public void SetData(object source, int type, object value)
    {
        if (type == 1 && source == ArmyTaskManager.instance)
        {
            ByteBuffer bb = value as ByteBuffer;
            // The payload is decompressed into a fresh buffer before any field is read.
            bb = new ByteBuffer(ZIPUtil.Decompress(bb.toArray()));
            int style = bb.readUnsignedShort();
            // The style value picks the Bases subclass the factory creates, and that type decides
            // which branch runs below.
            Bases bases = Bases.factory.newSample(style) as Bases;
            bases.bytesViewRead(bb);

            nameLabel.gameObject.SetActive(true);
            unionLabel.gameObject.SetActive(true);
            if (bases is ManorBases)
            {
                mailButton.SetActive(true);
                ManorBases manorBases = (ManorBases)bases;
                nameLabel.text = manorBases.getName() + "Lv." + manorBases.getLevel();
                towho = manorBases.getName();
                // The record caption uses the commander level, while the visible name label uses
                // the base level.
                nameLv = manorBases.getName() + Translator.trans("captain") + " " + "Lv." + manorBases.getCommanderLevel();
                positionLabel.text = " (" + manorBases.getX() + "," + manorBases.getY() + ")";
                nobilityLabel.text = Translator.trans("nobility_level" + manorBases.getNobilityLevel());
                setIco(bases.getStyle());
                // A null or empty union name shows the translated "null" text instead.
                if (string.IsNullOrEmpty(manorBases.getUnionName()))
                {
                    unionLabel.text = Translator.trans("null");
                }
                else
                {
                    unionLabel.text = manorBases.getUnionName(); 
                }

                // Button layout: the player's own manor shows only enter, a manor in the same
                // non-empty union shows detect and assist, and any other manor shows detect and
                // attack. The position check uses _bases, the value set through the property, not
                // the base just decoded.
                if (_bases.getX() == Player.self.getManorBases().getX() && _bases.getY() == Player.self.getManorBases().getY())
                {
                    detectButton.SetActive(false);
                    enterButton.SetActive(true);
                    attackButton.SetActive(false);
                    garrisonCancleButton.SetActive(false);
                    assistButton.SetActive(false);
                }
                else if (!string.IsNullOrEmpty(manorBases.getUnionName()) && Player.self.getManorBases().getUnionName() == manorBases.getUnionName())
                {
                    detectButton.SetActive(true);
                    enterButton.SetActive(false);
                    attackButton.SetActive(false);
                    garrisonCancleButton.SetActive(false);
                    assistButton.SetActive(true);
                }
                else
                {
                    detectButton.SetActive(true);
                    enterButton.SetActive(false);
                    attackButton.SetActive(true);
                    garrisonCancleButton.SetActive(false);
                    assistButton.SetActive(false);
                }


                // The garrison count is read only in the manor branch, so the stream layout
                // differs by base type. A positive count shows assistSp and swaps bg for bg2; with
                // zero, none of these three objects is touched.
                int garrisonNum = bb.readByte();
                if (garrisonNum > 0)
                {
                    assistSp.SetActive(true);
                    bg.SetActive(false);
                    bg2.SetActive(true);
                }

                for (int i = 0; i < garrisonNum; i++)
                {
                    // Each row is cloned from assistItem under the grid and numbered from 1, so
                    // the second garrison reads "2.  " then its name. The name must be read before
                    // the power because that is their order in the buffer.
                    GameObject gm = Instantiate(assistItem) as GameObject;
                    gm.transform.parent = this.grid.transform;
                    gm.transform.FindChild("nameLabel").GetComponent<UILabel>().text = (i + 1).ToString() + ".  " + bb.readUTF();
                    gm.transform.FindChild("powerLabel").GetComponent<UILabel>().text = Translator.trans("fightEffectiveness") +  StringKit.intToThousand(bb.readInt());
                    gm.transform.localScale = Vector3.one;
                    gm.transform.localPosition = Vector3.zero;

                    gm.SetActive(true);
                }
                grid.repositionNow = true;
            }
            else if (bases is ResourceBases)
            {
                ResourceBases resourceBases = (ResourceBases)bases;
                mailButton.SetActive(false);
                nameLabel.text = resourceBases.getName() + " " + "Lv." + resourceBases.getLevel();
                // A site with no owner name is labelled as held by the NPC army, and the union
                // label and its title are hidden further down.
                if (resourceBases.getPlayerName() == null || resourceBases.getPlayerName() == string.Empty)
                {
                    nobilityLabel.text = Translator.trans("resource_have", Translator.trans("NPC army"));
                }
                else
                {
                    nobilityLabel.text = Translator.trans("resource_have", resourceBases.getPlayerName() + " " + "Lv." + resourceBases.getPlayerLevel());
                }
                positionLabel.text = " (" + resourceBases.getX() + "," + resourceBases.getY() + ")";
                if (string.IsNullOrEmpty(resourceBases.getUnionName()))
                {
                    unionLabel.text = Translator.trans("null");
                }
                else
                {
                    unionLabel.text = resourceBases.getUnionName();
                }
                // For resource sites the record caption is the same name and level text as
                // nameLabel.
                nameLv = resourceBases.getName() + " " + "Lv." + resourceBases.getLevel();
                setIco(bases.getStyle());
                detectButton.SetActive(true);
                enterButton.SetActive(false);
                attackButton.SetActive(true);
                assistButton.SetActive(false);
                garrisonCancleButton.SetActive(false);
                // An unowned site keeps detect and attack but hides the union rows. A site owned
                // by the player, matched by name, shows only the garrison-cancel button.
                if (resourceBases.getPlayerName() == null || resourceBases.getPlayerName() == string.Empty)
                {
                    unionLabel.gameObject.SetActive(false);
                    unionLabelTitle.gameObject.SetActive(false);
                }
                else if (resourceBases.getPlayerName() == Player.self.getName())
                {
                    detectButton.SetActive(false);
                    enterButton.SetActive(false);
                    attackButton.SetActive(false);
                    garrisonCancleButton.SetActive(true);
                }
            }
            // This read happens for every base type, including one that matches neither branch, so
            // it is the last field of the stream.
            int lostTime = bb.readInt();
            timeLabel.text = DateKit.toString(lostTime);
        }
    }

    /// <summary>
    /// Maps the base style string to a sprite name. The checks are separate ifs on distinct
    /// strings, so at most one matches. An unknown style leaves the previous sprite, and an empty
    /// style uses the king castle icon.
    /// </summary>
    private void setIco(string icoName)
    {

        if (icoName == "build_animalLair")
        {
            enemySprite.spriteName = "icon_bases_den";
        }
        if (icoName == "build_castle_lv1")
        {
            enemySprite.spriteName = "icon_bases_kingcastle";
        }
        if (icoName == "build_castle_lv2")
        {
            enemySprite.spriteName = "icon_bases_manor";
        }
        if (icoName == "build_castle_lv3")
        {
            enemySprite.spriteName = "icon_bases_castle";
        }
        if (icoName == "build_iron")
        {
            enemySprite.spriteName = "icon_build_silver";
        }
        if (icoName == "build_mine")
        {
            enemySprite.spriteName = "icon_bases_iron";
        }
        if(icoName == "build_silver")
        {
            enemySprite.spriteName = "icon_build_silver";
        }
        if (icoName == "build_mow")
        {
            enemySprite.spriteName = "icon_bases_food";
        }
        if (icoName == "build_wood")
        {
            enemySprite.spriteName = "icon_bases_wood";
        }
        if (icoName == string.Empty)
        {
            enemySprite.spriteName = "icon_bases_kingcastle";
        }
    }

    /// <summary>
    /// Looks up the scouting cost by base level and clamps to the last table entry. With a
    /// five-entry table, level 2 costs entry 2 and level 7 costs entry 4. If the manor cannot pay,
    /// a plain alert appears; otherwise a confirmation calls detect on yes and noFun on no.
    /// </summary>
    private void showDetectTips()
    {
        if (_bases.getLevel() < Army.DETECT_MONEY_CONSUME.Length)
        {
            _needMoney = Army.DETECT_MONEY_CONSUME[_bases.getLevel()];
        }
        else
        {
            _needMoney = Army.DETECT_MONEY_CONSUME[Army.DETECT_MONEY_CONSUME.Length - 1];
        }

        if (!Player.self.getManorBases().checkDecrMoney(_needMoney))
        {
			Alert.show("@alert","@alert2");
        }
        else
        {
			Alert.show("@alert", Translator.trans("window army detect decs1",_needMoney.ToString()), new Alert.YesFun(detect), new Alert.NoFun(noFun));
        }
    }

    private void detect()
    {
        // Sends the coordinates and the cost set by showDetectTips, then closes this window.
        ArmyTaskManager.instance.detectArmy(_bases.getX(), _bases.getY(), _needMoney);
        WindowManager.closeWindow(this.name, true);
    }

    /// <summary>
    /// Empty handler that gives the confirmation a no callback.
    /// </summary>
    private void noFun()
    { 
    }

    /// <summary>
    /// The window closes before the check, so both outcomes run with it already closed. If the army
    /// queue reports these coordinates as the player's own bases, an alert is shown; otherwise the
    /// army window opens in state 3.
    /// </summary>
    private void attackCastle()
    {
        WindowManager.closeWindow(this.name, true);
        if (ArmyTaskManager.instance.getArmyQueue().checkIsMyBases(_bases.getX(), _bases.getY()))
        {
            Alert.show("@alert", "@window army task desc8");
        }
        else
        {
            windowReadyFight wf = WindowManager.openWindow("WindowArmy") as windowReadyFight;
            wf.setState(3);
        }
    }

    /// <summary>
    /// Finds the first garrisoned army whose target equals this base's coordinates, cancels it by
    /// id, closes the window and shows a tip. Null slots and a null array are skipped. When nothing
    /// matches, an error alert with empty text appears and the window closes.
    /// </summary>
    private void garrisonCancel()
    {
        ArmyQueue armyQueue = ArmyTaskManager.instance.getArmyQueue();
        Army[] armies = armyQueue.getArmies();
        for (int i = 0; armies != null && i < armies.Length;i++ )
        {
            if(armies[i] == null)
                continue;
            if(armies[i].isGarrison() && armies[i].getTargetX() == _bases.getX() && armies[i].getTargetY() == _bases.getY())
            {
                ArmyTaskManager.instance.garrisonCancel(armies[i].getId());
                WindowManager.closeWindow(this.name, true);
                Tips.show("@window army garrison cancel desc1");
                return;
            }
        }

        Alert.show("@error", string.Empty);
        WindowManager.closeWindow(this.name, true);
    }
}
