/*
 * Leaderboard window with fight power, mission level and honor tabs plus a reserved slot. A tab
 * click clears the buffered data, makes that tab current, swaps the header objects and column
 * title, and sends a request only when the tab's grid has no cells yet. Each tab is therefore
 * fetched once for as long as its cells exist. The reply handler parses the player's own entry and
 * a counted list into that tab's buffer. ShowRankTops then builds one cell per entry under the
 * current tab's grid and empties the buffer. begin selects the fight tab and fetches it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class WindowRankTop : NGUI_windowBase, ActionListener, ChangeListener
{
    //同Rank排行榜小窗口分类
    private enum RankType
    {
        Fight,
        Levels,
        Honor,
        Reserved
    }

    /// <summary>
    /// The first byte of each request. These numbers differ from the group constants: fight is 3
    /// here but group 0.
    /// </summary>
    private enum CommunicationType
    {
        type_Levels = 1,
        type_Honor = 2,
        type_Fight = 3,//与服务器通信信道
    }

    /// <summary>
    /// Group numbers index rankTypeObjects and rankParentsContents.
    /// </summary>
    private const int FightGroup = 0;
    private const int LevelsGroup = 1;
    private const int HonorGroup = 2;
    private const int ReservedGroup = 3;
    /// <summary>
    /// Starts at 0, the fight group, which matches the tab begin shows; a fight click before any
    /// other click therefore returns at once.
    /// </summary>
    private int GroupChannel;

    /// <summary>
    /// Header objects, one per group; exactly one is active at a time.
    /// </summary>
    public GameObject[] rankTypeObjects = new GameObject[4];

    /// <summary>
    /// Grid parent for each group's cells; its child count decides whether a tab still needs
    /// fetching.
    /// </summary>
    public GameObject[] rankParentsContents = new GameObject[4];

    //排行榜顶部显示
    public UILabel[] topLabels = new UILabel[4];
    //显示排行榜数据list
    List<MissionRanking> LevelsRanks = new List<MissionRanking>();
    /// <summary>
    /// Reply buffers, one per tab: action fills them, and ShowRankTops after drawing or
    /// DestoryRanks empties them.
    /// </summary>
    List<FightPowerRanking> FightRanks = new List<FightPowerRanking>();
    List<MilitaryExploitRanking> HonorRanks = new List<MilitaryExploitRanking>();


    //获得不同Group的父对象
    private GameObject Parents(int groupChannel)
    {
        // Maps a group number to its grid parent; any number outside 0-3 gives null.
        GameObject gameobject = null;
        switch (groupChannel)
        {
            case FightGroup:
                gameobject = rankParentsContents[0];
                break;
            case LevelsGroup:
                gameobject = rankParentsContents[1];
                break;
            case HonorGroup:
                gameobject = rankParentsContents[2];
                break;
            case ReservedGroup:
                gameobject = rankParentsContents[3];
                break;

        }
        return gameobject;
    }

    /// <summary>
    /// True when the group's grid has at least one child; a number outside 0-3 gives false. The
    /// cells themselves act as the cache, since they stay under the grid across tab switches.
    /// </summary>
    private bool ParentsIsChild(int groupChannel)
    {
        GameObject GameObjectTemp = null;
        bool isChild = false;
        int count = 0;
        switch (groupChannel)
        {
            case FightGroup:
                GameObjectTemp = rankParentsContents[0];
                count = GameObjectTemp.transform.GetChildCount();
                if (count > 0)
                {
                    isChild = true;
                }
                else
                {
                    isChild = false;
                }
                break;
            case LevelsGroup:
                GameObjectTemp = rankParentsContents[1];
                count = GameObjectTemp.transform.GetChildCount();
                if (count > 0)
                {
                    isChild = true;
                }
                else
                {
                    isChild = false;
                }
                break;
            case HonorGroup:
                GameObjectTemp = rankParentsContents[2];
                count = GameObjectTemp.transform.GetChildCount();
                if (count > 0)
                {
                    isChild = true;
                }
                else
                {
                    isChild = false;
                }
                break;
            case ReservedGroup:
                GameObjectTemp = rankParentsContents[3];
                count = GameObjectTemp.transform.GetChildCount();
                if (count > 0)
                {
                    isChild = true;
                }
                else
                {
                    isChild = false;
                }
                break;
        }
        return isChild;

    }

    /// <summary>
    /// Registers with the scene for button events and with the player's change listeners.
    /// </summary>
    public override void init()
    {

        base.init();

        SceneManager.instance.getScene().addListener(this);
        Player.self.getChangeListenerList().addListener(this);
    }


    /// <summary>
    /// 初始化数据
    /// </summary>
    protected override void begin()
    {
        base.begin();

        // Shows the fight header and requests fight data without the tab checks, since
        // GroupChannel already starts at the fight group.
        rankTypeObjects[0].SetActive(true);
        rankTypeObjects[1].SetActive(false);
        rankTypeObjects[2].SetActive(false);
        rankTypeObjects[3].SetActive(false);

        topLabels[0].text = Translator.trans("WindowRankrank");
        topLabels[1].text = Translator.trans("WindowPlayName");
        topLabels[2].text = Translator.trans("WindowRankGrade");
        topLabels[3].text = Translator.trans("window army fighting");
        PackageSendMessage((byte)CommunicationType.type_Fight, "ShowRankFight", 1024);
    }

    /// <summary>
    /// 发送查看排行榜的通信数据
    /// </summary>
    /// <param name="messageFlags"> 信道</param>
    /// <param name="eventName"></param>
    /// <param name="portService"> 接口</param>
    private void PackageSendMessage(int messageFlags, string eventName, int portService)
    {
        // Every tab uses service 1024 and differs only in the first byte and in the event name
        // that routes the reply inside action; a short of 1 follows the byte.
        ByteBuffer data = new ByteBuffer();
        data.writeByte(messageFlags);
        data.writeShort(1);
        ActionEvent tempActionEvent = new ActionEvent(this, eventName);
        DataAccessHandler.instance.access(TcpManager.connect, portService, data, tempActionEvent);
    }

    /// <summary>
    /// Events 4018, 4019 and 4020 select the fight, levels and honor tabs.
    /// </summary>
    public override void change(object source, int type)
    {
        if (type == 4018)
        {
            ClickFightButton();
        }
        else if (type == 4019)
        {
            ClickLevelsButton();
        }
        else if (type == 4020)
        {
            ClickHonorButton();
        }
    }
    private void ClickFightButton()
    {
        // Reselecting the current tab does nothing, so no duplicate request is sent.
        if (GroupChannel == FightGroup)
            return;
        else
        {
            // Clears every buffer before switching, so any data still waiting for the old tab is
            // dropped.
            DestoryRanks();
            GroupChannel = FightGroup;
            topLabels[3].text = Translator.trans("window army fighting");
            rankTypeObjects[0].SetActive(true);
            rankTypeObjects[1].SetActive(false);
            rankTypeObjects[2].SetActive(false);
            rankTypeObjects[3].SetActive(false);

            // Skips the request when the grid already holds cells, which leaves those cells shown
            // as they are.
            if (ParentsIsChild(GroupChannel) == false)
            {
                PackageSendMessage((byte)CommunicationType.type_Fight, "ShowRankFight", 1024);
            }


        }

    }
    private void ClickLevelsButton()
    {
        if (GroupChannel == LevelsGroup)
            return;
        else
        {
            DestoryRanks();
            GroupChannel = LevelsGroup;
            // The levels and honor clicks follow the fight click's steps, with their own title,
            // header and request byte.
            topLabels[3].text = Translator.trans("WindowRankTotleStar");
            rankTypeObjects[0].SetActive(false);
            rankTypeObjects[1].SetActive(true);
            rankTypeObjects[2].SetActive(false);
            rankTypeObjects[3].SetActive(false);


            if (ParentsIsChild(GroupChannel) == false)
            {
                PackageSendMessage((byte)CommunicationType.type_Levels, "ShowRankLevels", 1024);
            }

        }
    }
    private void ClickHonorButton()
    {
        if (GroupChannel == HonorGroup)
            return;
        else
        {
            DestoryRanks();
            GroupChannel = HonorGroup;
            topLabels[3].text = Translator.trans("feats");
            rankTypeObjects[0].SetActive(false);
            rankTypeObjects[1].SetActive(false);
            rankTypeObjects[2].SetActive(true);
            rankTypeObjects[3].SetActive(false);

            if (ParentsIsChild(GroupChannel) == false)
            {
                PackageSendMessage((byte)CommunicationType.type_Honor, "ShowRankHonor", 1024);
            }
        }
    }


    public void action(ActionEvent actionevent)
    {
        // The event name set by PackageSendMessage decides which buffer the reply fills.
        string action = actionevent.action as string;

        if (action.Equals("ShowRankFight"))
        {
            if (actionevent.isOK())
            {
                // Parsing and drawing both run while holding a lock on the tab's buffer.
                lock (FightRanks)
                {
                    ByteBuffer data = (ByteBuffer)actionevent.parameter;
                    // Reply layout: the player's own entry, then an unsigned short count, then
                    // that many entries. All of them go into one list with the own entry first, so
                    // a count of 3 leaves four entries.
                    FightPowerRanking getFRankSelf = new FightPowerRanking();//获得自己的排行
                    getFRankSelf.bytesRead(data);
                    FightRanks.Add(getFRankSelf);
                    int size = data.readUnsignedShort();

                    if (size > 0)
                    {
                        for (int i = 0; i < size; i++)
                        {
                            getFRankSelf = new FightPowerRanking();
                            getFRankSelf.bytesRead(data);
                            FightRanks.Add(getFRankSelf);
                        }
                    }

                    // Draws for whichever tab is current when the reply arrives, not the tab the
                    // reply belongs to. A buffer for another tab stays filled until the next
                    // clear.
                    ShowRankTops();
                }
            }
            else
            {
                DataAccessException exception1 = actionevent.parameter as DataAccessException;
                Log.error("Show Rank Error ,Error=" + exception1.Message, exception1);
                // Fight errors go to NetErrorManager, while levels and honor errors show an alert.
                NetErrorManager.Instance.NetErrorPrograss(exception1);
            }
        }
        else if (action.Equals("ShowRankLevels"))
        {
            if (actionevent.isOK())
            {
                // Same layout as the fight reply, built from MissionRanking entries.
                lock (LevelsRanks)
                {
                    //关卡排行榜
                    ByteBuffer data = (ByteBuffer)actionevent.parameter;
                    MissionRanking RankLevels = new MissionRanking();
                    RankLevels.bytesRead(data);
                    LevelsRanks.Add(RankLevels);
                    int size = data.readUnsignedShort();
                    if (size > 0)
                    {
                        for (int i = 0; i < size; i++)
                        {
                            RankLevels = new MissionRanking();
                            RankLevels.bytesRead(data);
                            LevelsRanks.Add(RankLevels);
                        }
                    }
                    ShowRankTops();
                }
            }
            else
            {
                DataAccessException exception1 = actionevent.parameter as DataAccessException;
                Log.error("Show Rank Error ,Error=" + exception1.Message, exception1);
                Alert.show("Show Rank Top Error", exception1.Message);
            }
        }
        else if (action.Equals("ShowRankHonor"))
        {
            if (actionevent.isOK())
            {
                // Same layout again, built from MilitaryExploitRanking entries.
                lock (HonorRanks)
                {
                    // 荣耀排行
                    ByteBuffer data = (ByteBuffer)actionevent.parameter;
                    MilitaryExploitRanking RankHonor = new MilitaryExploitRanking();
                    RankHonor.bytesRead(data);
                    HonorRanks.Add(RankHonor);
                    int size = data.readUnsignedShort();
                    if (size > 0)
                    {
                        for (int i = 0; i < size; i++)
                        {
                            RankHonor = new MilitaryExploitRanking();
                            RankHonor.bytesRead(data);
                            HonorRanks.Add(RankHonor);
                        }
                    }

                    ShowRankTops();
                }
            }
            else
            {
                DataAccessException exception1 = actionevent.parameter as DataAccessException;
                Log.error("Show Rank Error ,Error=" + exception1.Message, exception1);
                Alert.show("Show Rank Top Error", exception1.Message);
            }
        }
    }
    /// <summary>
    /// Turns the current tab's buffered entries into RankingCell objects under its grid, then
    /// empties that buffer. Entry 0, the player's own rank, gets the highlighted form, and a
    /// ranking of -1 shows the not-ranked text in place of a number.
    /// </summary>
    private void ShowRankTops()
    {

        // The parent comes from the current group, so cells always go to the tab on screen.
        UnityEngine.Transform parent = Parents(GroupChannel).transform;
        int TopNumbers = 0;

        // A tab whose grid is already filled keeps its cells; later replies for it are not drawn again.
        if (ParentsIsChild(GroupChannel))
        {
            // Clears all buffers, not only the current tab's, before leaving.
            DestoryRanks();
            return;
        }

        switch (GroupChannel)
        {
            case FightGroup:
                // An empty buffer, as after a reply meant for another tab, builds no cells.
                if (FightRanks.Count > 0)
                {
                    TopNumbers = FightRanks.Count;
                    for (int i = 0; i < TopNumbers; i++)
                    {
                        // Each cell is a new instance parented to the grid and set to unit scale;
                        // its position holds only until the grid lays it out.
                        GameObject clone = ResourceManager.instance.creatGameObject("scenes/windows/chat/RankingCell");
                        clone.transform.parent = parent;
                        clone.transform.localPosition = Vector3.one;
                        clone.transform.localScale = Vector3.one;

                        if (i == 0)//加边框
                        {
                            // The name 000000 places the player's own cell ahead of every padded
                            // rank name in name order.
                            clone.transform.name = "000000";
                            var flag = FightRanks[i].getRanking();
                            string RankText = string.Empty;
                            // -1 means the player has no place on this board, so translated text
                            // is shown in place of a number.
                            if (flag == -1)
                            {
                                RankText = Translator.trans("WIndowRankNotChart");
                            }
                            else
                            {
                                RankText = FightRanks[i].getRanking().ToString();

                            }
                            clone.GetComponent<RankCell>().InitRankCell(FightGroup, true, RankText, FightRanks[i].getName(), FightRanks[i].getLevel(), FightRanks[i].getFightPower(), false, i);
                        }
                        else
                        {
                            // Zero-padding to six digits makes name order follow rank order: rank
                            // 7 becomes 000007 and sorts before 000012.
                            clone.transform.name = FightRanks[i].getRanking().ToString("D6");
                            clone.GetComponent<RankCell>().InitRankCell(FightGroup, false, FightRanks[i].getRanking().ToString(), FightRanks[i].getName(), FightRanks[i].getLevel(), FightRanks[i].getFightPower(), false, i);
                        }
                        // Setting repositionNow asks the UIGrid to lay its children out again on
                        // its next update.
                        parent.GetComponent<UIGrid>().repositionNow = true;
                    }
                    // Emptying the buffer means a later call draws nothing unless new data
                    // arrives.
                    FightRanks.Clear(); //数据插入完清除
                }
                break;
            // Builds cells the same way as the fight branch; only the list and the value column
            // differ.
            case LevelsGroup:
                if (LevelsRanks.Count > 0)
                {
                    TopNumbers = LevelsRanks.Count;
                    for (int i = 0; i < TopNumbers; i++)
                    {
                        GameObject clone = ResourceManager.instance.creatGameObject("scenes/windows/chat/RankingCell");
                        clone.transform.parent = parent;
                        clone.transform.localPosition = Vector3.one;
                        clone.transform.localScale = Vector3.one;

                        if (i == 0)//加边框
                        {
                            clone.transform.name = "000000";
                            var flag = LevelsRanks[i].getRanking();
                            string RankText = string.Empty;
                            if (flag == -1)
                            {
                                RankText = Translator.trans("WIndowRankNotChart");
                            }
                            else
                            {
                                RankText = LevelsRanks[i].getRanking().ToString();
                            }

                            // Levels is the only tab that passes the star level as its value and
                            // true as the seventh argument.
                            clone.GetComponent<RankCell>().InitRankCell(LevelsGroup, true, RankText, LevelsRanks[i].getName(), LevelsRanks[i].getLevel(), LevelsRanks[i].getStarLevel(), true, i);

                        }
                        else
                        {
                            clone.transform.name = LevelsRanks[i].getRanking().ToString("D6");
                            clone.GetComponent<RankCell>().InitRankCell(LevelsGroup, false, LevelsRanks[i].getRanking().ToString(), LevelsRanks[i].getName(), LevelsRanks[i].getLevel(), LevelsRanks[i].getStarLevel(), true, i);
                        }
                        parent.GetComponent<UIGrid>().repositionNow = true;
                    }
                    LevelsRanks.Clear();
                }
                break;
            case HonorGroup:
                if (HonorRanks.Count > 0)
                {
                    TopNumbers = HonorRanks.Count;
                    for (int i = 0; i < TopNumbers; i++)
                    {
                        GameObject clone = ResourceManager.instance.creatGameObject("scenes/windows/chat/RankingCell");
                        clone.transform.parent = parent;
                        clone.transform.localPosition = Vector3.one;
                        clone.transform.localScale = Vector3.one;

                        if (i == 0)//加边框
                        {
                            clone.transform.name = "000000";
                            var flag = HonorRanks[i].getRanking();
                            string RankText = string.Empty;
                            if (flag == -1)
                            {
                                RankText = Translator.trans("WIndowRankNotChart");
                            }
                            else
                            {
                                RankText = HonorRanks[i].getRanking().ToString();
                            }
                            // Honor passes the military exploit as its value column.
                            clone.GetComponent<RankCell>().InitRankCell(HonorGroup, true, RankText, HonorRanks[i].getName(), HonorRanks[i].getLevel(), HonorRanks[i].getMilitaryExploit(), false, i);

                        }
                        else
                        {
                            clone.transform.name = HonorRanks[i].getRanking().ToString("D6");
                            clone.GetComponent<RankCell>().InitRankCell(HonorGroup, false, HonorRanks[i].getRanking().ToString(), HonorRanks[i].getName(), HonorRanks[i].getLevel(), HonorRanks[i].getMilitaryExploit(), false, i);
                        }
                        parent.GetComponent<UIGrid>().repositionNow = true;
                    }
                    HonorRanks.Clear();
                }
                break;

        }
    }

    //处理会从其他界面回来视图销毁的bug，每次再初始化时，清除数据。
    public void DestoryRanks()
    {
        // Empties only the reply buffers; the cells already placed under the grids remain.
        FightRanks.Clear();
        LevelsRanks.Clear();
        HonorRanks.Clear();
    }

}
