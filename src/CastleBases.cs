/*
 * Holds one castle's siege state: the owning union, protection and fight timing, and six lists of
 * armies and unions sorted by role (stationed, attacking, and marching toward each). Armies and
 * unions enter and leave these lists through add/remove pairs. Lookups scan a snapshot array, and
 * fightOver clears only the attacking side. Each list has a write/read pair that prefixes its
 * entries with a 16-bit count, and each reader clears its list first and returns this. The show
 * and view overrides extend the base class's serialized form, and each writer emits its fields in
 * the order its reader consumes them.
 */
using System;

/// <summary>
///說明：城堡基础类
/// </summary>
public class CastleBases : Bases {
    /** 军团ID */
    private long unionId;
    /**军团名称*/
    private string unionName;
    /**军团团长名称*/
    private string unionLeaderName;

    /** 保护到期日期时间(秒) */
    private int protectedEndTime;
    /** 攻城战长度 */
    private int fightLength;
    /** 攻城战开始时间 */
    private int fightStartTime;

    /** 效果类型 */
    private int[] effectSids;

    /** 攻城战开始时间 */
    private Date startDate;
    /** 攻城战结束时间 */
    private Date endDate;
    /** NPC队伍战斗力 */
    private int npcCombatValue;
    /** NPC队伍士兵数量 */
    private int npcArmySoldierNums;
    /** NPC队伍数量 */
    private int npcArmyNums;
    /** 城堡保护时间(秒) */
    private int protectedLength;
    /** 灭亡条件:多长时间内某城堡只能被N个城堡攻占 */
    private int[] fighterCastleCombinationsSids;

    /** 攻城战奖励说明 */
    private string[] awardDescribes;
    /** 描述 */
    private string describe;
    /** 驻扎战胜次数 */
    private int defenceFightCount;

    /** 状态 1：正常 2：被攻城中 */
    private int state;
    /** 是否已经增加到距离系统中 */
    private bool isAddMap;
    /** 部队座标同步时间 */
    private int armyTime;
    /** 仕气 */
    private int shiQi;

    /** 驻扎城堡军队列表 */
    private ArrayListYK defendArmyList = new ArrayListYK();
    /** 出征的军队列表（攻城，抗击） */
    private ArrayListYK attackArmyList = new ArrayListYK();
    /** 前往驻扎城堡军队列表 */
    private ArrayListYK gotoDefendArmyList = new ArrayListYK();
    /** 前往出征的军队列表（攻城，抗击） */
    private ArrayListYK gotoAttackArmyList = new ArrayListYK();

    /** 攻方军团列表 */
    private ArrayListYK attackUnionList = new ArrayListYK();
    /** 防守城堡/军团席位 */
    private ArrayListYK defendUnionList = new ArrayListYK();


    /// <summary>
    /// Every list starts empty and every scalar keeps its default, so fightStartTime is 0 and
    /// isFightStart reports false until fightStart, setFightStartTime or bytesShowRead sets it.
    /// </summary>
    public CastleBases() {
    }
    public int getShiQi() {
        return shiQi;
    }
    public bool getIsAddMap() {
        return isAddMap;
    }
    public int getArmyTime() {
        return armyTime;
    }
    public int getState() {
        return state;
    }
    public string[] getAwardDescribes() {
        return awardDescribes;
    }
    public string getDescribe() {
        return describe;
    }
    public void setUnionId(long unionId) {
        this.unionId = unionId;
    }
    public long getUnionId() {
        return unionId;
    }
    public int[] getEffectSids() {
        return effectSids;
    }
    public int getFightLength() {
        return fightLength;
    }
    public int getProtectedEndTime() {
        return protectedEndTime;
    }
    public void setProtectedEndTime(int protectedEndTime) {
        this.protectedEndTime = protectedEndTime;
    }
    public string getUnionName() {
        return unionName;
    }
    public void setUnionName(string unionName) {
        this.unionName = unionName;
    }
    public int getFightStartTime() {
        return fightStartTime;
    }
    /// <summary>
    /// Writing 0 here has the same effect on isFightStart and isFightOver as fightOver's reset, but
    /// it leaves the attack lists and attack unions in place.
    /// </summary>
    public void setFightStartTime(int fightStartTime) {
        this.fightStartTime = fightStartTime;
    }
    /**
     * 进攻城堡 
     */
    public void addAttackArmy(ArmyEntry armyEntry) {
        // Appends without checking whether the entry is already present or sits in another list,
        // so moving an army to a different role takes a separate remove call.
        attackArmyList.add(armyEntry);
    }
    /**
     * 驻守城堡 
     */
    public void addDefendArmy(ArmyEntry armyEntry) {
        defendArmyList.add(armyEntry);
    }
    /**
     * 离开城堡 
     */
    public void removeAttackArmy(ArmyEntry armyEntry) {
        attackArmyList.remove(armyEntry);
    }
    /**
     * 踢出军队——防守（离开城堡）
     */
    public void removeDefendArmy(ArmyEntry armyEntry) {
        defendArmyList.remove(armyEntry);
    }
    /**
     * 攻城驻扎队伍 
     */
    public System.Object[] getAttackArmys() {
        // Callers receive System.Object elements and cast them to ArmyEntry; the code here only
        // ever puts ArmyEntry instances into this list.
        return attackArmyList.toArray();
    }
    /**
     * 驻扎部队(香象、集合太守队)
     */
    public System.Object[] getDefendArmys() {
        return defendArmyList.toArray();
    }
    /**
     * 进攻城堡，前往中的部队
     * 
     * @param armyEntry
     */
    public void addGotoAttackArmy(ArmyEntry armyEntry) {
        // Marching armies are kept apart from arrived ones: only the goto lists can be searched by
        // ID, through getGotoAttackArmy and getGotoDefendArmy.
        gotoAttackArmyList.add(armyEntry);
    }
    /**
     * 驻扎城堡，前往中的部队
     * 
     * @param armyEntry
     */
    public void addGotoDefendArmy(ArmyEntry armyEntry) {
        gotoDefendArmyList.add(armyEntry);
    }
    public void removeGotoAttackArmy(ArmyEntry armyEntry) {
        gotoAttackArmyList.remove(armyEntry);
    }
    public void removeGotoDefendArmy(ArmyEntry armyEntry) {
        gotoDefendArmyList.remove(armyEntry);
    }
    /**
     * 进攻城堡，队伍列表
     */
    public System.Object[] getGotoAttackArmys() {
        return gotoAttackArmyList.toArray();
    }
    /**
     * 驻扎城堡，队伍列表
     */
    public System.Object[] getGotoDefendArmys() {
        return gotoDefendArmyList.toArray();
    }
    /**
     * 进攻，军团列表
     */
    public System.Object[] getAttackUnions() {
        return attackUnionList.toArray();
    }
    /**
     * 防守，军团列表
     */
    public System.Object[] getDefendUnions() {
        return defendUnionList.toArray();
    }
    /**
     * 添加 攻城军团
     */
    public void addAttackUnion(UnionEntry unionEntry) {
        attackUnionList.add(unionEntry);
    }
    /**
     * 添加 防守军团
     */
    public void addDefendUnion(UnionEntry unionEntry) {
        defendUnionList.add(unionEntry);
    }
    /**
     * 移除 攻城军团
     */
    public void removeAttackUnion(UnionEntry unionEntry) {
        attackUnionList.remove(unionEntry);
    }
    /**
     * 移除 防守军团
     */
    public void removeDefendUnion(UnionEntry unionEntry) {
        defendUnionList.remove(unionEntry);
    }
    /**
     * 设置驻防战斗次数
     * 
     * @param defenceFightCount
     */
    public void setDefenceFightCount(int defenceFightCount) {
        this.defenceFightCount = defenceFightCount;
    }
    /**
     * 获取驻防战斗次数
     * 
     * @return
     */
    public int getDefenceFightCount() {
        return defenceFightCount;
    }
    /**
     * 设置状态
     * @param state
     */
    public void setState(int state) {
        this.state = state;
    }

    /**
     * 获得一个攻城军团
     * @param unionId
     * @return
     */
    public UnionEntry getAttackUnion(long unionId) {
        // Linear scan that returns the first entry whose union ID matches, or null when none does,
        // including when the list is empty.
        System.Object[] objAry = attackUnionList.toArray();
        UnionEntry unionEntry = null;
        for (int i = 0; i < objAry.Length; i++) {
            unionEntry = (UnionEntry)objAry[i];
            if (unionEntry.getUnionId() == unionId) {
                return unionEntry;
            }
        }
        return null;
    }
    /**
     * 获得一个防守军团
     * @param unionId
     * @return
     */
    public UnionEntry getDefendUnion(long unionId) {
        // Same first-match scan as getAttackUnion, but over the defending union seats.
        System.Object[] objAry = defendUnionList.toArray();
        UnionEntry unionEntry = null;
        for (int i = 0; i < objAry.Length; i++) {
            unionEntry = (UnionEntry)objAry[i];
            if (unionEntry.getUnionId() == unionId) {
                return unionEntry;
            }
        }
        return null;
    }
    /**
     * 进攻城堡，前往中的部队
     */
    public ArmyEntry getGotoAttackArmy(long armyQueueId, int armyId) {
        System.Object[] objAry = gotoAttackArmyList.toArray();
        ArmyEntry armyEntry = null;
        for (int i = 0; i < objAry.Length; i++) {
            armyEntry = (ArmyEntry)objAry[i];
            //判断部队队列ID是否相等，重连过程中NPC需要用部队ID查找
            if (armyEntry.getArmyQueueId() == armyQueueId || armyEntry.getArmyId() == armyId) {
                return armyEntry;
            }
        }
        return null;
    }

    /**
     * 驻扎城堡前往中的部队
     */
    public ArmyEntry getGotoDefendArmy(long armyQueueId, int armyId) {
        System.Object[] objAry = gotoDefendArmyList.toArray();
        ArmyEntry armyEntry = null;
        for (int i = 0; i < objAry.Length; i++) {
            armyEntry = (ArmyEntry)objAry[i];
            //判断部队队列ID是否相等，重连过程中NPC需要用部队ID查找
            if (armyEntry.getArmyQueueId() == armyQueueId || armyEntry.getArmyId() == armyId) {
                return armyEntry;
            }
        }
        return null;
    }

    /**
     * 攻城战是否开启
     * @param time 时间(秒)
     * @return
     */
    public bool isOpenFight(int time) {
        // Both ends of the window are inclusive; with start 1000 and end 2000, times 1000 and 2000
        // give true and 2001 gives false. startDate and endDate must be set, because both are
        // dereferenced here.
        return time >= startDate.getSecondTime() && !(time > endDate.getSecondTime());
    }
    /**
     * 开始攻城
     * @param time 时间(秒)
     */
    public void fightStart(int time) {
        // Zero marks "not started" for isFightStart and isFightOver, so starting at time 0 would
        // leave the castle looking as if no fight had begun.
        fightStartTime = time; //设置城堡攻城战开始时间
    }
    /**
     * 攻城战是否已经开始
     * @return
     */
    public bool isFightStart() {
        return !(fightStartTime == 0);
    }
    /**
     * 是否已经攻城战结束
     * @param time
     * @return
     */
    public bool isFightOver(int time) {
        // Requires a started fight, then compares against start plus length; with start 1000 and
        // length 600, time 1599 gives false and 1600 gives true.
        return (fightStartTime != 0 && time >= fightStartTime + fightLength) ? true : false;
    }
    /**
     * 城堡是否处在保护中
     * @param time
     * @return
     */
    public bool isInProtectedTime(int time) {
        // Inclusive, unlike the end of a fight: with protectedEndTime 500, time 500 is still
        // protected and 501 is not. A default of 0 protects only at times of 0 or less.
        return (protectedEndTime >= time) ? true : false;
    }
    /**
     * 攻城战结束
     */
    public void fightOver() {
        // After the reset, isFightStart and isFightOver both return false until fightStart runs
        // again. Only attacking and marching-to-attack armies and attack unions are cleared;
        // defenders, defender seats and defenceFightCount stay.
        fightStartTime = 0;
        //清空进攻队伍
        attackArmyList.clear();
        gotoAttackArmyList.clear();
        //清空进攻军团
        attackUnionList.clear();
    }
    /**
     * 军团团长名称
     * @param unionLeaderName
     */
    public void setUnionLeaderName(string unionLeaderName) {
        this.unionLeaderName = unionLeaderName;
    }
    /**
     * 军团团长名称
     * @return
     */
    public string getUnionLeaderName() {
        return unionLeaderName;
    }

    /**
     * 获取与队伍中士兵数相对应的战斗力
     */
    public int getFightPower(NpcArmyEntry armyEntry) {
        // Scales the NPC combat value by this army's share of the configured soldier count. The
        // product is computed in float and then truncated toward zero; e.g. npcCombatValue 1000,
        // 30 soldiers and npcArmySoldierNums 120 give 250.
        return (int)( (1.0f * npcCombatValue * armyEntry.getSoldierNum()) / npcArmySoldierNums);
    }

    /**
     * 写入进攻队伍-军队ID
     * @param data
     */
    public void bytesWriteGotoAttackArmyList(ByteBuffer data) {
        // The count goes out as a short and is read back with readUnsignedShort, so the pair
        // round-trips only lists of up to 65535 entries.
        int size = gotoAttackArmyList.size();
        data.writeShort(size);
        ArmyEntry armyEntry = null;
        for (int i = 0; i < size; i++) {
            armyEntry = (ArmyEntry)gotoAttackArmyList.get(i);
            // Each entry writes its own fields; the matching reader rebuilds it with a fresh
            // ArmyEntry and bytesRead, so the two methods must stay symmetric.
            armyEntry.bytesWrite(data);
        }
    }
    /**
     * 读取进攻队伍-军队ID
     * @param data
     * @return
     */
    public System.Object bytesReadGotoAttackArmyList(ByteBuffer data) {
        // Must be called where the stream holds the count written by bytesWriteGotoAttackArmyList,
        // because the count is taken from the current read position.
        int size = data.readUnsignedShort();
        ArmyEntry armyEntry = null;
        // Clearing first makes a read replace the list rather than append to it; entries held
        // before the read are dropped, and later remove calls need the newly created objects.
        gotoAttackArmyList.clear();
        for (int i = 0; i < size; i++) {
            armyEntry = new ArmyEntry();
            armyEntry.bytesRead(data);
            gotoAttackArmyList.add(armyEntry);
        }
        return this;
    }
    /**
     * 写入驻守队伍-军队ID
     * @param data
     */
    public void bytesWriteGotoDefendArmyList(ByteBuffer data) {
        int size = gotoDefendArmyList.size();
        data.writeShort(size);
        ArmyEntry armyEntry = null;
        for (int i = 0; i < size; i++) {
            armyEntry = (ArmyEntry)gotoDefendArmyList.get(i);
            armyEntry.bytesWrite(data);
        }
    }
    /**
     * 读取驻守队伍-军队ID
     * @param data
     * @return
     */
    public System.Object bytesReadGotoDefendArmyList(ByteBuffer data) {
        // Reads the format of bytesWriteGotoDefendArmyList and replaces the marching-to-defend
        // list in the same way.
        int size = data.readUnsignedShort();
        ArmyEntry armyEntry = null;
        gotoDefendArmyList.clear();
        for (int i = 0; i < size; i++) {
            armyEntry = new ArmyEntry();
            armyEntry.bytesRead(data);
            gotoDefendArmyList.add(armyEntry);
        }
        return this;
    }

    /**
     * 写入出征队伍(攻城、抗击)
     * @param data
     */
    public void bytesWriteAttackArmyList(ByteBuffer data) {
        int size = attackArmyList.size();
        data.writeShort(size);
        ArmyEntry armyEntry = null;
        for (int i = 0; i < size; i++) {
            armyEntry = (ArmyEntry)attackArmyList.get(i);
            armyEntry.bytesWrite(data);
        }
    }
    /**
     * 读取出征队伍(攻城、抗击)
     * @param data
     * @return
     */
    public System.Object bytesReadAttackArmyList(ByteBuffer data) {
        // Replaces the attacking army list, including armies that fightOver would otherwise have
        // cleared, with whatever the stream holds.
        int size = data.readUnsignedShort();
        ArmyEntry armyEntry = null;
        attackArmyList.clear();
        for (int i = 0; i < size; i++) {
            armyEntry = new ArmyEntry();
            armyEntry.bytesRead(data);
            attackArmyList.add(armyEntry);
        }
        return this;
    }
    /**
     * 写入驻扎队伍
     * @param data
     */
    public void bytesWriteDefendArmyList(ByteBuffer data) {
        int size = defendArmyList.size();
        data.writeShort(size);
        ArmyEntry armyEntry = null;
        for (int i = 0; i < size; i++) {
            armyEntry = (ArmyEntry)defendArmyList.get(i);
            armyEntry.bytesWrite(data);
        }
    }
    /**
     * 读取驻扎队伍
     * @param data
     * @return
     */
    public System.Object bytesReadDefendArmyList(ByteBuffer data) {
        // Replaces the stationed army list; a zero count leaves it empty.
        int size = data.readUnsignedShort();
        ArmyEntry armyEntry = null;
        defendArmyList.clear();
        for (int i = 0; i < size; i++) {
            armyEntry = new ArmyEntry();
            armyEntry.bytesRead(data);
            defendArmyList.add(armyEntry);
        }
        return this;
    }

    /**
     * 写入攻城军团列表
     * @param data
     */
    public void bytesWriteAttackUnionList(ByteBuffer data) {
        // Union entries use the same count-then-entries layout as the army lists, with UnionEntry
        // writing its own fields.
        int size = attackUnionList.size();
        data.writeShort(size);
        UnionEntry unionEntry = null;
        for (int i = 0; i < size; i++) {
            unionEntry = (UnionEntry)attackUnionList.get(i);
            unionEntry.bytesWrite(data);
        }
    }
    /**
     * 读取攻城军团列表
     * @param data
     * @return
     */
    public System.Object bytesReadAttackUnionList(ByteBuffer data) {
        // Rebuilds attack unions as new UnionEntry objects, which getAttackUnion then finds by
        // union ID.
        int size = data.readUnsignedShort();
        UnionEntry unionEntry = null;
        attackUnionList.clear();
        for (int i = 0; i < size; i++) {
            unionEntry = new UnionEntry();
            unionEntry.bytesRead(data);
            attackUnionList.add(unionEntry);
        }
        return this;
    }
    /**
     * 写入防守军团席位列表
     * @param data
     */
    public void bytesWriteDefendUnionList(ByteBuffer data) {
        int size = defendUnionList.size();
        data.writeShort(size);
        UnionEntry unionEntry = null;
        for (int i = 0; i < size; i++) {
            unionEntry = (UnionEntry)defendUnionList.get(i);
            unionEntry.bytesWrite(data);
        }
    }
    /**
     * 读取防守军团席位列表
     * @param data
     * @return
     */
    public System.Object bytesReadDefendUnionList(ByteBuffer data) {
        // Replaces all defending union seats; a zero count leaves the castle with none.
        int size = data.readUnsignedShort();
        UnionEntry unionEntry = null;
        defendUnionList.clear();
        for (int i = 0; i < size; i++) {
            unionEntry = new UnionEntry();
            unionEntry.bytesRead(data);
            defendUnionList.add(unionEntry);
        }
        return this;
    }

    /**
     * 写入城堡显示信息
     * 
     * @param data
     */
    public override void bytesShowWrite(ByteBuffer data) {
        // Writes what bytesShowRead reads: the two ints, then unionName.
        base.bytesShowWrite(data);
        // The base fields come first, so a reader must run base.bytesShowRead before reading these
        // three fields.
        data.writeInt(fightStartTime);
        data.writeInt(protectedEndTime);
        data.writeUTF(unionName);
    }
    /**
     * 读取城堡显示信息
     */
    public override System.Object bytesShowRead(ByteBuffer data) {
        base.bytesShowRead(data);
        // The read restores fightStartTime, so a received castle reports isFightStart from the
        // sender's value, while fightLength stays at whatever this object already held.
        fightStartTime = data.readInt();
        protectedEndTime = data.readInt();
        unionName = data.readUTF();
        return this;
    }
    /**
     * 写入城堡详细信息
     * 
     * @param data
     */
    public override void bytesViewWrite(ByteBuffer data) {
        // Writes what bytesViewRead reads, in its order.
        base.bytesViewWrite(data);
        // The detail view carries the same union name and protection end as the show data, plus
        // the leader name, the defence count and shiQi.
        data.writeUTF(unionLeaderName);
        data.writeInt(protectedEndTime);
        data.writeUTF(unionName);
        data.writeInt(defenceFightCount);
        // shiQi is written as a short and read back unsigned, so only values from 0 to 65535
        // survive the round trip unchanged.
        data.writeShort(shiQi);
    }
    /**
     * 读取城堡详细信息
     */
    public override System.Object bytesViewRead(ByteBuffer data) {
        base.bytesViewRead(data);
        unionLeaderName = data.readUTF();
        protectedEndTime = data.readInt();
        unionName = data.readUTF();
        defenceFightCount = data.readInt();
        // The order here must match bytesViewWrite exactly: UTF, int, UTF, int, unsigned short.
        shiQi = data.readUnsignedShort();
        return this;
    }
}
