/*
 * Fetches ranking lists (battle kills, boss damage, arena) from the server and shows each entry as
 * a RankingCell row under rankParentsContent. A setter fills in the column labels where needed and
 * sends a tagged request through DataAccessHandler. When the reply arrives, action routes it by
 * that tag, parses the byte buffer into ranking objects in one of three lists, and hands them to a
 * matching Show method. The first record in each reply is read before the entry count and may be
 * drawn as the "000000" top row. Each list is emptied once its rows are built.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 战功和城镇排名窗口
/// </summary>
public class WindowBattleRank : NGUI_windowBase, ActionListener, ChangeListener
{
	/// <summary>
	/// 战功排名
	/// </summary>
	public const int BATTLERANK = 1;
	/// <summary>
	/// 城镇排名
	/// </summary>
	public const int BOSSRANK = 2;
	
	
	private const int FightGroup = 0;
	private const int LevelsGroup = 1;
	private const int HonorGroup = 2;
	private const int ReservedGroup = 3;
	
	
	public GameObject rankParentsContent;
    private int GroupChannel;
    public UILabel fightLabel00;
    public UILabel fightLabel01;
    public UILabel fightLabel1;
    public UILabel fightLabel2;
	
    /// <summary>
    /// Holds battle-rank records only between parsing a reply and drawing it; action fills it and
    /// ShowRankTops empties it inside the same lock.
    /// </summary>
    List<CastleKillRanking> FightRanks = new List<CastleKillRanking>();
    List<BossRanking> bossRanks = new List<BossRanking>();
    /// <summary>
    /// Set from the leading boolean of each boss reply and read by ShowBossRankTops to decide
    /// whether index 0 is drawn as the top row.
    /// </summary>
    private bool bossSelfPresent = false;
    List<ArenaRanking> arenaRanks = new List<ArenaRanking>();
    /// <summary>
    /// Registers this window as a listener on the current scene and on the player's change list, so
    /// it must run before replies or change notices can reach it.
    /// </summary>
    public override void init()
    {
        base.init();
		SceneManager.instance.getScene().addListener(this);
		Player.self.getChangeListenerList().addListener(this);
	}

	/// <summary>
	/// 显示类型选择
	/// </summary>
	/// <param name="rankType">Rank type.</param>
	public void setRankType(int rankType)
	{
		// Any other value, including BOSSRANK, sends nothing; boss and arena ranks go through
		// setBossRank and setAthleticRank instead.
		if (rankType == BATTLERANK) 
		{
			PackageSendMessage(4, 1);
		}
	}

    public void setBossRank(int sid)
    {
        // Only the second-row labels change here, while setAthleticRank sets all four header
        // labels.
        fightLabel1.text = "@Union_A2";
        fightLabel2.text = "@windowMagicDragon_hertRank";
        ApplyBossRank(sid);
    }

    public void setAthleticRank()
    {
        fightLabel00.text = "@Union3_10";
        fightLabel01.text = "@Union2_7";
        fightLabel1.text = "@Union2_6";
        fightLabel2.text = "@challenge_athleticsrank";
        ApplyAthleticRank();
    }
    void ApplyBossRank(int sid)
    {
        ByteBuffer bytBuf = new ByteBuffer();
        // Writes the leading byte and then sid as a short, so the request carries the boss id. The
        // tag lets action parse the reply with the boss layout.
        bytBuf.writeByte(5);

        bytBuf.writeShort(sid);

        ActionEvent actionEvent = new ActionEvent(this, "applybossrank");
        DataAccessHandler.instance.access(TcpManager.connect, 1036, bytBuf, actionEvent);
    }


    void ApplyAthleticRank()
    {
        ByteBuffer bytBuf = new ByteBuffer();
        // The request holds only this one byte, with no id, and uses its own command number and
        // tag.
        bytBuf.writeByte(9);

        ActionEvent actionEvent = new ActionEvent(this, "applyathleticrank");
        DataAccessHandler.instance.access(TcpManager.connect, 1041, bytBuf, actionEvent);
    }
	
	/// <summary>
	/// 将战功排名和城镇的请求用相同的函数进行发送
	/// </summary>
	/// <param name="type"></param>
	/// <param name="dataNum"></param>
	void PackageSendMessage(int type, int dataNum)
	{
		// Writes type as a byte and then dataNum as a short. Every reply is tagged
		// "applybattlerank", whatever type was sent.
		ByteBuffer bytBuf = new ByteBuffer();
		bytBuf.writeByte(type);
		bytBuf.writeShort(dataNum);
		
		ActionEvent actionEvent = new ActionEvent(this, "applybattlerank");
        DataAccessHandler.instance.access(TcpManager.connect, 1024, bytBuf, actionEvent);
	}

	/// <summary>
	/// 选择分组集体
	/// </summary>
	GameObject Parents(int groupChannel)
	{
		GameObject parentsGroup = null;

        parentsGroup = rankParentsContent;

		return parentsGroup;
	}
	
	
	/// <summary>
	/// 判断显示标杆有没有创建
	/// </summary>
	bool ParentsIsChild(int groupChannel)
	{
		GameObject parents = null;
		bool value = false;

        int count = 0;
        parents = rankParentsContent;
		
		count = parents.transform.GetChildCount();
		
		if (count > 0)
		{
			value = true;
		}
		else
		{
			value = false;
		}
		
		return value;

	}
	/// <summary>
	/// 控制器消息
	/// </summary>
	/// <param name="actionevent">Actionevent.</param>
	public void action(ActionEvent actionevent)
	{
		// The tag is the string given to the ActionEvent when the request was sent, so a new
		// request kind needs its tag matched here and in its sender.
		string tag = actionevent.action as string;
		if(tag.Equals("applybattlerank"))
		{	
			if (actionevent.isOK())
			{
				// Parsing and drawing stay inside one lock on FightRanks, so the list is never
				// seen partly filled or cleared by other code that locks it.
				lock(FightRanks)
				{
					//解析这个字节流 挨个拿出信息放到vlr 里去
					ByteBuffer bytBuf = (ByteBuffer)actionevent.parameter;
					
					// Reply layout: one record, then an unsigned short count, then that many
					// records. The leading record becomes index 0 and is drawn as the top row.
					CastleKillRanking castleKillRanking = new CastleKillRanking();
					castleKillRanking.bytesRead(bytBuf);
					//添加到队列中
					FightRanks.Add(castleKillRanking);
					
					int vlrSize = bytBuf.readUnsignedShort();
					if(vlrSize > 0)
					{
						for (int i=0; i<vlrSize; i++)
						{
							castleKillRanking = new CastleKillRanking();
							castleKillRanking.bytesRead(bytBuf);
							//添加到队列中
							FightRanks.Add(castleKillRanking);	
						}
					}
					
					ShowRankTops();
				}
				
			}
			else
			{
				// On failure the parameter is expected to be a DataAccessException. It is logged
				// and passed to NetErrorManager, and no rows are drawn.
				DataAccessException dataAccessException = actionevent.parameter as DataAccessException;
				Log.error("Show Rank Error ,Error=" + dataAccessException.Message, dataAccessException);
				
				NetErrorManager.Instance.NetErrorPrograss(dataAccessException);
				
			}
			
		}
        else if (tag.Equals("applybossrank"))
        {
            if (actionevent.isOK())
            {
                //解析这个字节流 挨个拿出信息放到vlr 里去
                ByteBuffer bytBuf = (ByteBuffer)actionevent.parameter;

                BossRanking bossRanking = new BossRanking();
                // Unlike the other replies, every boss record has a boolean in front of it, and a
                // false flag means no record bytes follow.
                bool haveData = bytBuf.readBoolean();
                bossSelfPresent = haveData;
                if (haveData)
                {
                    bossRanking.bytesRead(bytBuf);
                    //添加到队列中
                    bossRanks.Add(bossRanking);
                }
                

                // Example: self flag false, count 3, flags true/false/true gives two entries in
                // bossRanks, both drawn as ranked rows.
                int vlrSize = bytBuf.readUnsignedShort();
                if (vlrSize > 0)
                {
                    for (int i = 0; i < vlrSize; i++)
                    {
                        haveData = bytBuf.readBoolean();
                        if(haveData == false)
                            continue;
                        bossRanking = new BossRanking();
                        bossRanking.bytesRead(bytBuf);
                        //添加到队列中
                        bossRanks.Add(bossRanking);
                    }
                }

                // When the player's entry is skipped, the first ranked entry is drawn as a ranked
                // row rather than the "000000" top row.
                ShowBossRankTops(bossRanks);

            }
            else
            {
                DataAccessException dataAccessException = actionevent.parameter as DataAccessException;
                Log.error("Show Rank Error ,Error=" + dataAccessException.Message, dataAccessException);

                NetErrorManager.Instance.NetErrorPrograss(dataAccessException);

            }
        }
        else if (tag.Equals("applyathleticrank"))
        {
            if (actionevent.isOK())
            {
                //解析这个字节流 挨个拿出信息放到vlr 里去
                ByteBuffer bytBuf = (ByteBuffer)actionevent.parameter;

                // Same layout as the battle reply, with no presence flags.
                ArenaRanking arenaRanking = new ArenaRanking();
                arenaRanking.bytesRead(bytBuf);
                arenaRanks.Add(arenaRanking);

                int vlrSize = bytBuf.readUnsignedShort();
                if (vlrSize > 0)
                {
                    for (int i = 0; i < vlrSize; i++)
                    {
                        arenaRanking = new ArenaRanking();
                        arenaRanking.bytesRead(bytBuf);
                        //添加到队列中
                        arenaRanks.Add(arenaRanking);
                    }
                }

                ShowAthleticsRankTops(arenaRanks);
            }
            else
            {
                // This failure path passes the error to NetErrorManager without writing a log
                // entry.
                DataAccessException dataAccessException = actionevent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(dataAccessException);
            }

        }
	}
	
	
	/// <summary>
	/// 作用就是在响应了服务器的数据后，将数据显示到窗口上  
	/// </summary>
	void ShowRankTops()
	{

        // Cells are added under the existing children without removing old ones, so rows from
        // earlier replies stay in place.
        Transform fightGroupParent = rankParentsContent.transform;

		int vlrSize = 0 ;
		if (FightRanks.Count > 0)
		{
			vlrSize = FightRanks.Count;
			for (int i= 0; i < vlrSize ; i++)
			{


				// Each record gets a new cell instance, placed at the parent's origin with unit
				// scale; the UIGrid sets the final positions.
				GameObject gameObject = ResourceManager.instance.creatGameObject("scenes/windows/chat/RankingCell");
				gameObject.transform.parent =  fightGroupParent;
				gameObject.transform.localPosition = new Vector3(0, 0, 0);
				gameObject.transform.localScale = new Vector3(1, 1, 1);
				
				//将预制图体的顺序了为0000  x1...n 
				
				if (i==0)
				{
					// The top row is named "000000", and every other row is named by its rank
					// padded to six digits. This keeps name order the same as rank order.
					gameObject.transform.name = "000000";
					string ranking = string.Empty;
					if (FightRanks[i].getRanking() == -1)
					{
						// A ranking of -1 shows the translated text for WIndowRankNotChart in
						// place of a number.
						ranking = Translator.trans("WIndowRankNotChart");
					}
					else
					{
						ranking = FightRanks[i].getRanking().ToString();
					}
					gameObject.GetComponent<RankCell>().InitRankCell(WindowBattleRank.FightGroup, true, ranking, FightRanks[i].getName(), 
					                                                 FightRanks[i].getDailyKill(), FightRanks[i].getHostryKill(), 
					                                                 false, i);
				}   
				else
				{
					// Example: rank 7 gives the name "000007". That row gets false for the top-row
					// flag and shows the rank unpadded.
					gameObject.transform.name = FightRanks[i].getRanking().ToString("D6");
					gameObject.GetComponent<RankCell>().InitRankCell(WindowBattleRank.FightGroup, false, FightRanks[i].getRanking().ToString(), 
					                                                 FightRanks[i].getName(), 
					                                                 FightRanks[i].getDailyKill(), FightRanks[i].getHostryKill(), 
					                                                 false, i);
				}
		
				
			}
		
			// Asks the UIGrid to lay out its children again now that new cells were added.
			fightGroupParent.GetComponent<UIGrid>().repositionNow = true;
			// Clearing here stops the same records from being drawn again when the next reply adds
			// to the list.
			FightRanks.Clear();


		}

        //排行榜的战功一次只给一个值，所以解析完一次数据后就清空。
	}


    /// <summary>
    /// The FightRanks parameter is the bossRanks field passed in from action, so the Clear at the
    /// end empties that field.
    /// </summary>
    void ShowBossRankTops(List<BossRanking> FightRanks)
    {

        Transform fightGroupParent = rankParentsContent.transform;
       

        int vlrSize = 0;
        if (FightRanks.Count > 0)
        {
            vlrSize = FightRanks.Count;
            for (int i = 0; i < vlrSize; i++)
            {


                GameObject gameObject = ResourceManager.instance.creatGameObject("scenes/windows/chat/RankingCell");
                gameObject.transform.parent = fightGroupParent;
                gameObject.transform.localPosition = new Vector3(0, 0, 0);
                gameObject.transform.localScale = new Vector3(1, 1, 1);

                //将预制图体的顺序了为0000  x1...n 

                if (i == 0 && bossSelfPresent)
                {
                    gameObject.transform.name = "000000";
                    string ranking = string.Empty;
                    // getRankingIndex of -1 shows the not-charted text, the same as in the battle
                    // view.
                    if (FightRanks[i].getRankingIndex() == -1)
                    {
                        ranking = Translator.trans("WIndowRankNotChart");
                    }
                    else
                    {
                        ranking = FightRanks[i].getRankingIndex().ToString();
                    }
                    gameObject.GetComponent<RankCell>().InitBossRankCell(WindowBattleRank.FightGroup, true, ranking, FightRanks[i].getName(),
                                                                     FightRanks[i].getLevel(), FightRanks[i].getHurt(),
                                                                     false, i);
                }
                else
                {
                    // Boss rows show level and hurt where battle rows show daily and historic
                    // kills.
                    gameObject.transform.name = FightRanks[i].getRankingIndex().ToString("D6");
                    gameObject.GetComponent<RankCell>().InitBossRankCell(WindowBattleRank.FightGroup, false, FightRanks[i].getRankingIndex().ToString(),
                                                                     FightRanks[i].getName(),
                                                                     FightRanks[i].getLevel(), FightRanks[i].getHurt(),
                                                                     false, i);
                }


            }

            fightGroupParent.GetComponent<UIGrid>().repositionNow = true;
            // Empties bossRanks; without it, the next boss reply would draw these records again
            // next to its own.
            FightRanks.Clear();


        }
    }

    void ShowAthleticsRankTops(List<ArenaRanking> FightRanks)
    {
        Transform fightGroupParent = rankParentsContent.transform;
        // Only this view removes existing cells before drawing, so each arena reply replaces the
        // rows in full.
        TransformKit.destroyImmediateChilds(fightGroupParent);
        int vlrSize = 0;
        if (FightRanks.Count > 0)
        {
            vlrSize = FightRanks.Count;
            for (int i = 0; i < vlrSize; i++)
            {
                // Later entries whose name matches the player's are skipped, so the player shows
                // only once, at index 0. Example: A (self), B, A gives rows for indices 0 and 1; i
                // keeps the list index, so a skip leaves a gap in the indices passed to cells.
                if (i != 0 && FightRanks[i].getName() == Player.self.getName())
                    continue;
                GameObject gameObject = ResourceManager.instance.creatGameObject("scenes/windows/chat/RankingCell");
                gameObject.transform.parent = fightGroupParent;
                gameObject.transform.localPosition = new Vector3(0, 0, 0);
                gameObject.transform.localScale = new Vector3(1, 1, 1);

                //将预制图体的顺序了为0000  x1...n 

                if (i == 0)
                {
                    gameObject.transform.name = "000000";
                    string ranking = string.Empty;
                    if (FightRanks[i].getRanking() == -1)
                    {
                        ranking = Translator.trans("WIndowRankNotChart");
                    }
                    else
                    {
                        ranking = FightRanks[i].getRanking().ToString();
                    }
                    // The arena cell gets the raw ranking number as text, along with the fight
                    // count and level.
                    gameObject.GetComponent<RankCell>().InitAthleticsRankCell(WindowBattleRank.FightGroup, true, FightRanks[i].getName(),
                                                                     FightRanks[i].getFightCount(), FightRanks[i].getRanking().ToString(), FightRanks[i].getLevel().ToString(),
                                                                     i);
                }
                else
                {
                    // Rows after the top are named by six-digit padded rank, like the other views.
                    gameObject.transform.name = FightRanks[i].getRanking().ToString("D6");
                    gameObject.GetComponent<RankCell>().InitAthleticsRankCell(WindowBattleRank.FightGroup, false, FightRanks[i].getName(),
                                                                     FightRanks[i].getFightCount(), FightRanks[i].getRanking().ToString(), FightRanks[i].getLevel().ToString(),
                                                                     i);
                }


            }

            fightGroupParent.GetComponent<UIGrid>().repositionNow = true;
            // Empties the arenaRanks field passed in as FightRanks.
            FightRanks.Clear();
        }
    }

	/// <summary>
	/// 断开连接后重连这时候队列被清空
	/// </summary>
	public void DestoryRanks()
	{
		// Empties only the battle-rank list; the boss and arena lists are emptied right after each
		// draw.
		FightRanks.Clear();
	}
}
