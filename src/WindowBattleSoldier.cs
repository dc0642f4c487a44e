/*
 * Plays back a supplied battle between two sides of six soldier groups each, in slots 0 to 5 and 6
 * to 11. setData stores the round data and calls battleStart, which builds the 12 groups, attaches
 * the battle window's life bars and begins the waitNextRound coroutine loop. Each pass of that
 * loop first compacts the living groups on each side, then plays every entry sharing the current
 * round number. nextRound starts the attack animations and the attackEffect coroutine applies
 * damage later. HP and position changes reach the scene as numbered change notifications, and type
 * 7 is sent once the data is used up or the player skips.
 */
using UnityEngine;
using System.Collections;
using System;

public class WindowBattleSoldier : NGUI_windowBase {
	/// <summary>
	/// Seconds after setData before Update shows the skip button.
	/// </summary>
	public static int SKIPSECOND = 10;
    private	float _moveInterval = 1.0f;
    private float preTime = 1.5f;
    private const float startTime = 0.5F;
    private int _index;
    private int _roundIndex;
    /// <summary>
    /// One entry per attack: [0] is an int mode, [1] the attacker slots and [2] the target slots.
    /// [3] long damage, [4] crit flags and [5] life base values are parallel to [2].
    /// </summary>
    private object[][] _battleData;
	private long[] _initHp;
	private string[] _styles;
	private int[] _qualitys;
    private int[] _lifeBase;
    /// <summary>
    /// Round number of each _battleData entry; consecutive entries with the same number are played
    /// in one pass.
    /// </summary>
    private int[] _roundIndexs;
    private int[] attackIndexs;
    private int[] attackedIndexs;
    private Vector3[] tarPositions;

	private SceneBattleSoldierGroup[] battleGroup = new SceneBattleSoldierGroup[12];

    private int isCrit;

	public GameObject teams;

    private int battleType;

    public UIEventListener skipButton;

    /// <summary>
    /// Set in setData after battleStart. The first waitNextRound resumes only after startTime, so
    /// self is set by the time it starts the next coroutine through it.
    /// </summary>
    private static WindowBattleSoldier self;

    private int beginTime;

    private bool isSkipFight;

    private BattleWindow battleWindow;

    public Transform speakLabel;

    public void setData(object[][] data,int[] lens, long[] hps, string[] styles,int[] lifeBase,int[] qualitys,int bType)
	{
        skipButton.onClick = new UIEventListener.VoidDelegate(skipFight);
        beginTime = TimeKit.getSecondTime();
        _roundIndexs = lens;
		_battleData = data;
		_initHp = hps;
		_styles = styles;
        _lifeBase  = lifeBase;
		_qualitys = qualitys;
        battleType = bType;
        battleStart();
        self = this;
	}

    public void battleStart()
    {
        // All input arrays need at least 12 entries; i / 6 puts slots 0 to 5 on side 0 and slots 6
        // to 11 on side 1.
        for (int i=0; i<12; i++)
        {
            GameObject g = Instantiate(Resources.Load("scenes/SceneBattle/SceneBattleSoldierGroup")) as GameObject;
            SceneBattleSoldierGroup group = g.GetComponent<SceneBattleSoldierGroup>();
            Log.info("i:" + i + " _sytle[i]" + _styles[i]);
            Log.info("i:" + i + " _initHP[i]" + _initHp[i]);
            addGroup(group, (int)(i / 6), i, _initHp[i], _initHp[i], _styles[i], _qualitys[i], battleType);

            battleWindow = WindowManager.getWindow("WindowBattle") as BattleWindow;
            if (battleWindow != null)
            {
                // In a boss battle the life bar of slot 6 gets its own offset.
                if (battleType == FightScene.BOSSBATTLE && i == 6)
                {
                    battleWindow.lifePos[i].transform.parent = g.transform;
                    battleWindow.lifePos[i].transform.localPosition = new Vector3(565, -95, -400);
                }
                else
                {
                    battleWindow.lifePos[i].transform.parent = g.transform;
                    battleWindow.lifePos[i].transform.localPosition = new Vector3(490, 0, -400);
                }
                        
            }
            
            // Type 3 announces a slot's HP with its life base; type 1 announces its position
            // index, here equal to the slot.
            sendMsg(3, i, _initHp[i], _lifeBase[i]);

            sendMsg(1, i, i);
        }
        StartCoroutine(waitNextRound(startTime));
    }


    public void SwitchSpeak(bool isOpen)
    {
        if (isOpen)
        {
            speakLabel.GetComponent<UILabel>().enabled = true;
            speakLabel.GetComponent<UILabel>().text = "@windowbattles_effectspeak";
            if (speakLabel.GetComponent<TypewriterEffect>() != null)
            {
                speakLabel.GetComponent<TypewriterEffect>().enabled = true;
            }

        }
        else
        {
            speakLabel.GetComponent<UILabel>().text = string.Empty;
            speakLabel.GetComponent<UILabel>().enabled = false;
            if (speakLabel.GetComponent<TypewriterEffect>() != null)
            {
                speakLabel.GetComponent<TypewriterEffect>().enabled = false;
            }
        }
    }

    public void ConcentratEffect(Vector3 tarPosition)
    {
        GameObject shockWave = Instantiate(Resources.Load("Effect/Wanwangzhiwang/jihuogongji/totalattack")) as GameObject;
        shockWave.transform.parent = teams.transform;
        shockWave.transform.localScale = Vector3.one;
        shockWave.transform.localPosition = new Vector3(tarPosition.x, tarPosition.y, -2200);
    }

	public void addGroup(SceneBattleSoldierGroup gp, int direct, int index, long currentHp, long hpMax, string style, int quality,int btype){
		
		// A group already in the slot is cleared before being replaced.
		if (battleGroup [index] != null) {
			battleGroup[index]. clear();
		}
		
		battleGroup [index] = gp;
		gp.transform.parent = teams.transform;
		gp.init (direct, index, currentHp, hpMax, style, quality, btype);
		gp.update ();
		gp.move ();
	}

    public void skipFight(GameObject g)
    {
        // Jumping _index to the end makes cheackOver true, which keeps Update from showing the
        // button again. isSkipFight stops any pending waitNextRound.
        _index = _battleData.Length;
        isSkipFight = true;
        skipButton.gameObject.SetActive(false);
        Log.debug("fightover!");
        if (battleWindow != null)
        {
            for (int i = 0; i < 12; i++)
            {
                // The life bars are moved back under the battle window before the end
                // notification, so they no longer follow the soldier groups.
                battleWindow.lifePos[i].transform.parent = battleWindow.gameObject.transform;
            }
        }
        SceneManager.instance.getScene().change(this, 7, null, null, null);
    }

	public int getDirectByIndex(int index){
		// Slots 0 to 5 give 0 and slots 6 to 11 give 1.
		return (int)index/6;
	}


    public void nextRound()
    {
        update();
        object[] round = _battleData[_index];
        int init = (int)round[0];
        attackIndexs = round[1] as int[];
        attackedIndexs = round[2] as int[];

        tarPositions = new Vector3[attackedIndexs.Length];
        // preTime sets how long waitNextRound waits after this entry: 5.5 with several attackers,
        // 1.5 with one.
        if (attackIndexs.Length > 1)
        {
            preTime = 5.5f;
        }
        else
        {
            preTime = 1.5f;
        }

        for (int i = 0; i < tarPositions.Length; i++)
        {
            tarPositions[i] = battleGroup[attackedIndexs[i]].initPos;
        }
        
        // Only mode 0 plays an attack; mode 1 changes nothing.
        if ((int)init == 0)
        {

            bool iseffect = attackEffect(_roundIndex);
            StartCoroutine(WaitTime(0.2f, attackIndexs, iseffect, tarPositions));
          

            // Damage lands after 5 s for a group attack, after the joint effect and staggered
            // strikes, and after 1.5 s for a single attacker.
            if (attackIndexs.Length > 1)
            {
                StartCoroutine(attackEffect(5f, round, attackedIndexs));
            }
            else
            {
                StartCoroutine(attackEffect(preTime, round, attackedIndexs));
            }
           
        }

        else if ((int)init == 1)
        {

        }
    }



    IEnumerator WaitTime(float time, int[] attackIndexs, bool iseffect, Vector3[] tarPositions)
    {
        // A group attack waits 1 s, plays the joint effect at the first target, then waits 1.8 s
        // more before the attackers strike 0.2 s apart. Three attackers, for example, strike at
        // 2.8, 3.0 and 3.2 s.
        if (attackIndexs.Length > 1)
        {
            yield return new WaitForSeconds(1.0f);
            ConcentratEffect(tarPositions[0]);
            yield return new WaitForSeconds(1.8f);    
        }

        for (int i = 0; i < attackIndexs.Length;i++ )
        {
            battleGroup[attackIndexs[i]].attack(iseffect, tarPositions);
            battleGroup[attackIndexs[i]].update();
            yield return new WaitForSeconds(time);
        }
    }



	private bool attackEffect(int index){
		// True when the round number is one of FightScene.KILLROUNDS; the result is passed to each
		// attacker's attack call.
		for(int i=0;i< FightScene.KILLROUNDS.Length;i++){
			
			if(index == FightScene.KILLROUNDS[i]){
				return true;
			}
		}
		return false;
	}

    IEnumerator attack(float interval,object[] round)
    {
        yield return new WaitForSeconds(interval);
        bool iseffect = attackEffect(_roundIndex);
        int[] index = round[1] as int[];
        int[] indexs = round[2] as int[];
        Vector3[] tarPoss = new Vector3[indexs.Length];
        for (int i = 0; i < indexs.Length; i++)
        {
            tarPoss[i] = battleGroup[indexs[i]].initPos;
             
        }
       
        for (int i = 0; i < index.Length;i++ )
        {
            battleGroup[index[i]].attack(iseffect, tarPoss);
            battleGroup[index[i]].update();
            
        }
    }

    /// <summary>
    /// 特效
    /// </summary>
    /// <param name="interval"></param>
    /// <param name="round"></param>
    /// <returns></returns>
    public IEnumerator attackEffect(float interval, object[] round, int[] attackedIndexs)
    {
        yield return new WaitForSeconds(interval);
        int[] index = round[1] as int[];
        int[] indexs = round[2] as int[];
        long[] curts = round[3] as long[];
        int[] lifBases = round[5] as int[];
        int[] isCrits = round[4] as int[];
        Vector3[] tarPoss = new Vector3[indexs.Length];
        // Entries of [3], [4] and [5] line up by position with the target slots in [2].
        for (int i = 0; i < indexs.Length; i++)
        {
            tarPoss[i] = battleGroup[indexs[i]].initPos;
            battleGroup[indexs[i]].decrHp(curts[i]);
            battleGroup[indexs[i]].update();

            Color color = new Color(255.0f, 0.0f, 0.0f, 1.0f);
            Vector2 startPos = new Vector2(battleGroup[indexs[i]].initPos.x, battleGroup[indexs[i]].initPos.y + 150);
            
            // Zero damage shows the dodge text. Crit flag 1 shakes the window and shows crit text;
            // anything else shows the plain amount.
            if (curts[i] == 0)
            {
                color = new Color(0, 255, 0, 1);
                HoverFontKit.show("@dodge,", color, startPos, UnityEngine.Random.Range(0.35f, 1.35f), teams.transform);
            }
            else
            {
                if (isCrits[i]==1)
                {
                    ShakeTool.addObject(this.gameObject);
                    color = new Color(255, 255, 0, 1);
                    HoverFontKit.show(Translator.trans("crit") + ":," + curts[i], color, startPos, UnityEngine.Random.Range(0.3f, 1.4f), teams.transform);
                }
                else
                {
                    HoverFontKit.show("," + curts[i].ToString(), color, startPos, UnityEngine.Random.Range(0.35f, 1.35f), teams.transform);
                }
            }
            
            // Reports the target's HP after decrHp, with its life base, as a type 3 notification.
            sendMsg(3, indexs[i], battleGroup[indexs[i]].currentHp, lifBases[i]);
            
        }
    }

    public override void update()
    {
        base.update();
    }
    public bool cheackOver()
    {
        return _index >= _battleData.Length ? true : false;
    }

	public IEnumerator waitNextRound(float interval)
    {
        yield return new WaitForSeconds(interval);
        // A skip ends the loop here, since skipFight has already sent the end notification.
        if (!isSkipFight)
        {
            if (cheackOver())
            {
                Log.debug("fightover!");
                if (battleWindow != null)
                {
                    for (int i = 0; i < 12; i++)
                    {
                        battleWindow.lifePos[i].transform.parent = battleWindow.gameObject.transform;
                    }
                }
                SceneManager.instance.getScene().change(this, 7, null, null, null);
            }
            else
            {
                // If any group had to move up, the loop waits _moveInterval and checks again
                // before playing the next round.
                if (checkPostion())
                {
                    self.StartCoroutine(waitNextRound(_moveInterval));

                }
                else
                {
                    // Plays every consecutive entry with this round number. With _roundIndexs {1,
                    // 1, 2}, for example, the first pass plays entries 0 and 1 and stops at entry
                    // 2.
                    _roundIndex = _roundIndexs[_index];
                    sendMsg(5, _roundIndex, 0);
                    while (_roundIndex == _roundIndexs[_index])
                    {
                        nextRound();
                        _index++;
                        // A group attack waits 5.5 + 1.5 = 7 s; a single attack waits 1.5 s.
                        if (preTime > 4)
                        {
                            yield return new WaitForSeconds(preTime + 1.5f);
                        }
                        else
                        {
                            yield return new WaitForSeconds(preTime);
                        }
                        // Stops before _roundIndexs[_index] is read past its end.
                        if (cheackOver())
                        {
                            break;
                        }
                    }
                    self.StartCoroutine(waitNextRound(_moveInterval));

                }
            }
        }
    }

	private bool checkPostion(){
		int index = 0;
		bool isMove = false;
		// Gives living groups consecutive indices in slot order, from 0 on side 0 and from 6 on
		// side 1. For example, if slot 0 is dead, slot 1 becomes 0 and slot 2 becomes 1. Each
		// change sends a type 1 notification, and the result tells waitNextRound whether anything
		// moved.
		for(int i=0;i<6;i++)
		{
			if(battleGroup[i].currentHp > 0)
			{
				if(battleGroup[i].index != index){
					isMove = true;
					battleGroup[i].index = index;
					sendMsg(1,i,index);
				}
				index += 1;
			}
		}
		index = 6;
		for(int i=6;i<12;i++)
		{
			if(battleGroup[i].currentHp > 0)
			{
				if(battleGroup[i].index != index){
					isMove = true;
					battleGroup[i].index = index;
					sendMsg(1,i,index);
				}
				index += 1;
			}
		}
		return isMove;
	}

	/// <summary>
	/// The three-value form sends 0 as the last value.
	/// </summary>
	private void sendMsg(int type,int index,int hp){
		SceneManager.instance.getScene().change(null, type, index, hp, 0);
	}
	private void sendMsg(int type,int index,int hp,int num){
		SceneManager.instance.getScene().change(null, type, index,hp,num);
	}

    private void sendMsg(int type, int index, long hp, int num)
    {
        SceneManager.instance.getScene().change(null, type, index, hp, num);
    }
	
	void yesFun(){
		SceneManager.run("SceneCity");
	}
	
	public override void OnDestroy(){
		base.OnDestroy();
	}

    public void setSpeed()
    {
    }

    private void Update()
    {
        // Checking the button first makes this activate it only once. It appears after SKIPSECOND
        // seconds unless the battle is over.
        if (!NGUITools.GetActive(skipButton.gameObject)&&TimeKit.getSecondTime() - beginTime > SKIPSECOND && !cheackOver())
        {
            skipButton.gameObject.SetActive(true);
        }
    }
}
