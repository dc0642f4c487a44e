/*
 * Requests the arena ranking from the server and fills a grid with one cell per entry. init sets
 * the header label keys and sends the request. action parses the reply into fightRanks, and
 * ShowAthleticsRankTops builds the cells and then empties that list. The first record in the reply
 * is treated as the player's own row and is always shown first.
 */
using UnityEngine;
using System.Collections.Generic;

public class AthleticsRank : MonoBehaviour, ActionListener, ChangeListener {

    private const int FightGroup = 0;

    public WindowAthletics window;
    public Transform parents;
    public UILabel fightLabel00; 
    public UILabel fightLabel01;
    public UILabel fightLabel1;
    public UILabel fightLabel2;


	/// <summary>
	/// Buffer filled by each reply and cleared after it is drawn, so replies do not pile up.
	/// </summary>
	private List<ArenaRanking> fightRanks = new List<ArenaRanking>();
	

    // Use this for initialization
    public void init () 
	{
        fightLabel00.text = "@Union3_10";
        fightLabel01.text = "@Union2_7";
        fightLabel1.text = "@Union2_6";
        fightLabel2.text = "@challenge_athleticsrank";

        ApplyAthleticRank();
    }
	
	private void ApplyAthleticRank()
	{
		ByteBuffer data = new ByteBuffer();
        // Sub-command 9 on request 1041 asks for the ranking. The reply is handled under
        // "applyathleticrank".
        data.writeByte(9);//type
        ActionEvent action = new ActionEvent(this, "applyathleticrank");
        DataAccessHandler.instance.access(TcpManager.connect, 1041, data, action);
    }

    public void action(ActionEvent actionevent)
    {
        string action = (string)actionevent.action;
        if (action.Equals("applyathleticrank")) 
		{
            if (actionevent.isOK()) 
			{
                ByteBuffer data = (ByteBuffer)actionevent.parameter;
                // The first record is read before the count, because the reply puts the player's
                // own record ahead of the counted list.
                ArenaRanking fightRank = new ArenaRanking();
                fightRank.bytesRead(data);
                fightRanks.Add(fightRank);

                // An unsigned short count of the records that follow. Zero leaves only the
                // player's record.
                int fightRankLen = data.readUnsignedShort();
                if (fightRankLen > 0)
                {
                    for (int i = 0; i < fightRankLen; i++)
                    {
                        fightRank = new ArenaRanking(); ;
                        fightRank.bytesRead(data);
                        fightRanks.Add(fightRank);
                    }
                }
                ShowAthleticsRankTops(fightRanks);
            }
            else 
			{
                DataAccessException e = actionevent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
    }

    private void ShowAthleticsRankTops(List<ArenaRanking> FightRanks)
    {
        // Clears the previous cells so a repeated request does not add duplicate rows.
        TransformKit.destroyImmediateChilds(parents);
        int FightRankLen = 0;
        if (FightRanks.Count > 0)
        {
            FightRankLen = FightRanks.Count;
            for (int i = 0; i < FightRankLen; i++)
            {
                // Skips a later entry that has the player's own name, so the player does not
                // appear twice next to row 0.
                if (i!=0 && FightRanks[i].getName()==Player.self.getName())
                {
                    continue;
                }

                GameObject go = ResourceManager.instance.creatGameObject("scenes/windows/chat/RankingCell");
                go.transform.parent = parents;
                go.transform.localPosition = new Vector3(0, 0, 0);
                go.transform.localScale = new Vector3(1, 1, 1);

                if (i == 0)
                {
                    // Named "00000" so it sorts ahead of every rank-named cell.
                    go.transform.name = "00000";
                    string ranking = string.Empty;
                    // A ranking of -1 means unranked and is shown as translated text instead of a
                    // number.
                    if (FightRanks[i].getRanking() == -1)
                    {
                        ranking = Translator.trans("WIndowRankNotChart");
                    }
                    else
                    {
                        ranking = FightRanks[i].getRanking().ToString();
                    }
                    go.GetComponent<RankCell>().InitAthleticsRankCell(0, true, FightRanks[i].getName(), FightRanks[i].getFightCount(),
                        ranking, FightRanks[i].getLevel().ToString(), i);
                }
                else
                {
                    // Zero-padded to five digits (rank 7 becomes "00007"), so name order matches
                    // rank order.
                    go.transform.name = FightRanks[i].getRanking().ToString("D5");
                    go.GetComponent<RankCell>().InitAthleticsRankCell(0, false, FightRanks[i].getName(), FightRanks[i].getFightCount(),
                        FightRanks[i].getRanking().ToString(), FightRanks[i].getLevel().ToString(), i);
                }
            }
            // Re-lays out the grid so it picks up the new cells.
            parents.GetComponent<UIGrid>().repositionNow = true;
            // FightRanks is the same list as the fightRanks field when called from action, so this
            // empties the buffer for the next reply.
            FightRanks.Clear();
        }
    }
    /// <summary>
    /// These overloads satisfy ChangeListener and do nothing here.
    /// </summary>
    public  void change(object source, int type)
    {
        
    }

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
