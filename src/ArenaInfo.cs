/*
 * Stores the player's arena state: ranking, last fight and award times, daily challenge counters,
 * army composition and the list of fight records. bytesRead fills the scalar fields, then the
 * sids, soldier counts and fight records in that order. Challenges left are derived from the
 * static MAXCHALLAGECOUNTS table indexed by VIP level, plus bought challenges, minus used ones.
 * updateData resets the daily counters when the last fight time falls on a different day than now.
 */
using System;

public class ArenaInfo {
    private int arenaRanking;//自己排名
    private int arenaFightTime;// 上次pk时间
    private int arenaAwardTime;// 上次奖励时间
    private int[] sids;// 军队兵种s
    private int[] soldiersNums;// 军队数量
    private int fightCount;// 挑战次数
    private int buyFightCount;// 购买战斗次数
    private bool isGetAward;//是否可以领取奖励
    private int challengeEndTime;//该轮挑战的结束时间
    private int awardRankingIndex;//奖励的对方的排名

    /// <summary>
    /// Holds the daily challenge cap for each VIP level. It must be assigned, with an entry for
    /// every level used, before getFightCount or checkChallengeCount is called, because both index
    /// it by vipLevel.
    /// </summary>
    public static int[] MAXCHALLAGECOUNTS = null;

    private ArrayListYK arenaFightInfos = new ArrayListYK ();

    public ArenaInfo () { 
    }

    public void setSids (int[] sids) {
        this.sids = sids;
    }

    /// <summary>
    /// Returns a fresh copy, so callers can edit the result without touching the stored sids. It
    /// returns null if nothing was set or read.
    /// </summary>
    public int[] getSids () {
        if (sids != null) {
            int[] themes = new int[sids.Length];
            for (int i = 0; i < sids.Length; i++) {
                themes [i] = sids [i];
            }
            return themes;
        }
        return null;
    }

    public void setSoliderNums (int[] soldiersNums) {
        this.soldiersNums = soldiersNums;
    }

    public int[] getSoliderNums () {
        if (soldiersNums != null) {
            int[] soldiersNums = new int[this.soldiersNums.Length];
            for (int i = 0; i < this.soldiersNums.Length; i++) {
                soldiersNums [i] = this.soldiersNums [i];
            }
            return soldiersNums;
        }
        return null;

    }

    public void setArenaRanking (int arenaRanking) {
        this.arenaRanking = arenaRanking;
    }

    public int getArenaRanking () {
        return arenaRanking;
    }

    public void setArenaFightTime (int arenaFightTime) {
        this.arenaFightTime = arenaFightTime;
    }

    public int getArenaFightTime () {
        return arenaFightTime;
    }
    public int getArenaAwardTime () {
        return arenaAwardTime;
    }
    public void setFightCount (int fightCount) {
        this.fightCount = fightCount;
    }
    public int getFightCount (int vipLevel) {
        // Returns the number of challenges left. For example, a cap of 5 for the level, 2 bought
        // and 3 used gives 5 + 2 - 3 = 4.
        return MAXCHALLAGECOUNTS [vipLevel] + buyFightCount - fightCount;
    }
    public void incrFightCount () {
        fightCount++;
    }
    public int getBuyFightCount () {
        return buyFightCount;
    }
    public void incrBuyFightCount () {
        buyFightCount++;
    }

    /// <summary>
    /// The day check must run before arenaFightTime is overwritten, because it compares the
    /// previous fight time with now. On a new day the used count, bought count and award flag are
    /// cleared. The current time is then stored in every case.
    /// </summary>
    public void updateData () {
        if (!DateKit.isInSameDay (this.arenaFightTime, TimeKit.getSecondTime ())) {
            fightCount = 0;
            buyFightCount = 0;
            isGetAward = false;
        }
        arenaFightTime = TimeKit.getSecondTime ();
    }

    /// <summary>
    /// 查看挑战次数是否已经用完
    /// </summary>
    /// <returns><c>true</c>, if challenge count was checked, <c>false</c> otherwise.</returns>
    public bool checkChallengeCount (int vipLevel) {
        // Returns true while used < cap + bought. For example, with a cap of 5 and 1 bought, 5
        // used returns true and 6 used returns false.
        if (fightCount < MAXCHALLAGECOUNTS [vipLevel] + buyFightCount) {
            return true;
        }
        return false;
    }

    public bool getIsGetAward () {
        return isGetAward;
    }

    public void setGetAward () {
        isGetAward = true;
    }

    public int getAwardRankingIndex () {
        return awardRankingIndex;
    }

    public ArenaFightInfo[] getArenaFightInfo () {
        // Copies the records into a typed array. The array is new, but its elements are the same
        // record objects held in the list.
        Object[] list = arenaFightInfos.toArray ();
        ArenaFightInfo[] array = new ArenaFightInfo[list.Length];
        for (int i = 0; i < list.Length; i++) {
            array [i] = (ArenaFightInfo)list [i];
        }
        return array;
    }

    /// <summary>
    /// Returns the live list itself, so changes made through it affect this ArenaInfo.
    /// </summary>
    public ArrayListYK getArenaInfoList () {
        return arenaFightInfos;
    }

    public int getChallengeEndTime () {
        return challengeEndTime;
    }

    public void setChallengeEndTime (int challengeEndTime) {
        this.challengeEndTime = challengeEndTime;
    }

    public void bytesRead (ByteBuffer data) {
        arenaRanking = data.readInt ();
        arenaFightTime = data.readInt ();
        arenaAwardTime = data.readInt ();

        // Both daily counters arrive as 2-byte unsigned values, unlike the 4-byte times around
        // them.
        fightCount = data.readUnsignedShort ();
        buyFightCount = data.readUnsignedShort ();
        isGetAward = data.readBoolean ();
        challengeEndTime = data.readInt ();
        awardRankingIndex = data.readInt ();

        bytesReadSids (data);
        bytesReadSoldierNums (data);
        bytesReadArenaFightInfo (data);
    }

    /// <summary>
    /// The count and every sid are 2-byte unsigned values. A count of 0 leaves the previous array
    /// in place. bytesReadSoldierNums follows the same rule.
    /// </summary>
    public void bytesReadSids (ByteBuffer data) {
        int size = data.readUnsignedShort ();
        if (size > 0) {
            sids = new int[size];
            for (int i = 0; i < size; i++) {
                sids [i] = data.readUnsignedShort ();
            }
        }
    }

    public void bytesReadSoldierNums (ByteBuffer data) {
        int size = data.readUnsignedShort ();
        if (size > 0) {
            soldiersNums = new int[size];
            for (int i = 0; i < size; i++) {
                soldiersNums [i] = data.readUnsignedShort ();
            }
        }
    }

    public void bytesReadArenaFightInfo (ByteBuffer data) {
        // The list is cleared first, so each bytesRead replaces the fight records instead of
        // appending to them.
        this.arenaFightInfos.clear ();
        int leng = data.readUnsignedShort ();
        for (int i = 0; i < leng; i ++) {
            ArenaFightInfo arenaInfo = new ArenaFightInfo ();
            arenaInfo.bytesRead (data);
            arenaFightInfos.add (arenaInfo);
        }
    }
}
