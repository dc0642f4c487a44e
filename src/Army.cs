/// <summary>
/// Holds one dispatched army as six parallel slots of soldier type id, healthy count and wounded
/// count, along with its target coordinates, start and arrival times and the resource point it may
/// be gathering from. Slot setters check each request against the player's manor or union stock and
/// the commander cap, and syncArmy runs those checks again on every occupied slot. Combat values
/// and carry weight are summed slot by slot from soldier data. The weight divided by
/// WEIGHT_RESOURCE for a resource type caps both the pillaged total and the remaining gather time.
/// The Self byte pair carries only the slot arrays, while bytesWrite and bytesRead also carry the
/// id, target, timing and resource fields, and each reader must take fields in its writer's order.
/// </summary>
public class Army
{
    /// <summary>
    /// Parallel per-slot arrays: index i of soldierSids, soldierNums and woundedNums describes the
    /// same slot, and a sid of 0 marks an empty slot.
    /// </summary>
    private int[] soldierSids = new int[6];
    private int[] soldierNums = new int[6];
    private int[] woundedNums = new int[6];
    public static int[] DETECT_MONEY_CONSUME;
    /// <summary>
    /// Per-resource-type divisor that turns carry weight into a resource amount, indexed by
    /// ResourceBases.getType(); it must be filled before any pillage or rest-time call.
    /// </summary>
    public static int[] WEIGHT_RESOURCE;

    private int id;

    private int targetX;

    private int targetY;

    private int arriveTime;

    private int startTime;

    private string targetName;

    /// <summary>
    /// Time up to which pillaged resources have been credited; 0 means crediting has not started.
    /// </summary>
    private int lastAddResourceTime;

    /// <summary>
    /// Pillaged amounts indexed by resource type; its length of six is also the number of ints that
    /// bytesWrite and bytesRead move.
    /// </summary>
    private int[] pillagedResources = new int[6];

    private int resourceSid;

    private int resourceLevel;

    private bool isCastleFight;//是否围攻据点资源点

    private ResourceBases resourceBases;
	
    public Army(){
    }

    /// <summary>
    /// The army counts as empty when the sid array is missing or no slot has both a nonzero sid and
    /// a nonzero count, so a slot with a sid but zero soldiers does not count.
    /// </summary>
    public bool isNull()
    {
        if (soldierSids == null)
        {
            return true;
        }

        for (int i=0;i<soldierSids.Length;i++)
        {
            if (soldierSids[i] != 0 && soldierNums[i] != 0)
            {
                return false;
            }
        }
        return true;
    }

    public void setId(int id)
    {
        this.id = id;
    }

    public int getId()
    {
        return id;
    }

    public int[] getSoldierSids()
    {
        return soldierSids;
    }

    public int[] getSoldierNums()
    {
        return soldierNums;
    }

    public int getSoldierSid(int index)
    {
        // An index outside the array returns 0, the same value as an empty slot, instead of
        // throwing.
        if (index < 0 || index >= soldierSids.Length)
        {
            return 0;
        }
        return soldierSids[index];
    }

    /// <summary>
    /// Adds up every slot holding this sid, so a type split across several slots comes back as one
    /// total; a sid in no slot gives 0.
    /// </summary>
    public int getSoldierNum(int sid)
    {
        int num = 0;
        for (int i = 0; i < soldierSids.Length; i++)
        {
            if (soldierSids[i] == sid)
            {
                num += soldierNums[i];
            }
        }
        return num;
    }

    public bool setSoldier(int index, int sid, int number)
    {
        ManorBases bases = Player.self.getManorBases();
        int commanderValue = Player.self.getManorBases().getCommanderValue();
        Soldier soldier = bases.getSoldier(sid);
        // A request larger than the soldiers available outside this army is refused and nothing
        // changes; an accepted count is then cut to the commander value, e.g. cap 100, request
        // 150, available 200 stores 100.
        if (number <= soldier.getNumsExceptArmy(this))
        {
			soldierNums[index] = number > commanderValue ? commanderValue : number;
            // A stored count of 0 also clears the sid, so the slot reads as empty.
            soldierSids[index] = soldierNums[index] > 0 ? sid : 0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same rules as setSoldier, but availability and the commander cap come from the player's
    /// union instead of the manor.
    /// </summary>
    public bool setUnionSoldier(int index, int sid, int number)
    {
        Union union = Player.self.getManorBases().getUnion();
        int commanderValue = union.getCommanderValue();
        Soldier soldier = union.getSoldier(sid);
        if (number <= soldier.getNumsExceptArmy(this))
        {
			soldierNums[index] = number > commanderValue ? commanderValue : number;
            soldierSids[index] = soldierNums[index] > 0 ? sid : 0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes the slot directly with no availability or cap check, and ignores a zero sid or count
    /// rather than clearing the slot.
    /// </summary>
    public void setSoldierNormal(int index, int sid, int number)
    {
        if (sid == 0 || number == 0)
        {
            return;
        }
        soldierNums[index] = number;
        soldierSids[index] = sid;
    }

    public void clearSoldier(int index)
    {
        soldierSids[index] = 0;
        soldierNums[index] = 0;
    }

    public int getCombatValue(Union union)
    {
        int combatValue = 0;
        int soldierCombatValue = 0;
        Soldier soldier = null;
        for (int i = 0; i < soldierSids.Length; i++)
        {
            if (union == null)
            {
                Log.info("union is null !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            }
            soldier = union.getSoldier(soldierSids[i]);
            if (soldier != null)
            {
                soldierCombatValue = soldier.getComatValue();
                // For value v and count n a slot adds v/500*v/10*n/70, cut to int before summing;
                // e.g. v=100, n=70: 0.2*100=20, /10=2, *70=140, /70=2.
                combatValue += (int)((float)soldierCombatValue / 500f * (float)soldierCombatValue / 10.0f * (float)soldierNums[i] / 70.0f);

            }
        }

        return combatValue;
    }

    /// <summary>
    /// Same formula as getCombatValue, with soldier data looked up in the given player's manor.
    /// </summary>
    public int getComatValue(Player player)
    {
        int combatValue = 0;
        int soldierCombatValue = 0;
        Soldier soldier = null;
        for (int i = 0; i < soldierSids.Length; i++)
        {
            soldier = player.getManorBases().getSoldier(soldierSids[i]);
            if (soldier != null)
            {
                soldierCombatValue = soldier.getComatValue();
                combatValue += (int)((float)soldierCombatValue / 500f * (float)soldierCombatValue / 10.0f * (float)soldierNums[i] / 70.0f);

            }
        }

        return combatValue;
    }

    public int getComatValueMax(ManorBases bases)
    {
        int combatValue = 0;
        int soldierCombatValue = 0;
        Soldier soldier = null;
        for (int i = 0; i < soldierSids.Length; i++)
        {
            soldier = bases.getSoldier(soldierSids[i]);
            if (soldier != null)
            {
                soldierCombatValue = soldier.getComatValue();
                // Uses the commander value in place of the slot's count, so the result is what
                // each occupied slot would give at full capacity.
                combatValue += (int)((float)soldierCombatValue / 500f * (float)soldierCombatValue / 10.0f * (float)bases.getCommanderValue() / 70.0f);
            }
        }

        return combatValue;
    }

    public void setWoundedNums(int[] woundedNums)
    {
        // Stores the caller's array itself, so later changes the caller makes to it show up in
        // this army.
        this.woundedNums = woundedNums;
    }

    public void setSoldierNums(int[] soldierNums)
    {
        this.soldierNums = soldierNums;
    }

    public void setSoldierSids(int[] soldierSids)
    {
        this.soldierSids = soldierSids;
    }
	
    public int[] getWoundedNums(){
		return woundedNums;
	}
	
 	public void setTargetName(string targetName){
		this.targetName = targetName;
	}

	public string getTargetName(){
		return targetName;
	}

    /// <summary>
    /// Each occupied slot is first set to 0, which also clears its sid (hence the saved locals), so
    /// the availability query runs with the slot cleared. The old count is then clamped to what is
    /// available and applied again through setSoldier, which also reapplies the commander cap.
    /// </summary>
    public void syncArmy()
    {
        for (int i = 0; i < soldierSids.Length; i++)
        {
            int soldierSid = soldierSids[i];
            int soldierNum = soldierNums[i];

            if (soldierSid == 0)
            {
                continue;
            }

            setSoldier(i, soldierSid, 0);
            Soldier soldier = Player.self.getManorBases().getSoldier(soldierSid);
            int soldierExceptArmy = soldier.getNumsExceptArmy(this);
            // e.g. a previous count of 80 with 50 available puts back 50.
            soldierNum = soldierNum > soldierExceptArmy ? soldierExceptArmy : soldierNum;
            setSoldier(i, soldierSid, soldierNum);
        }
    }
	
    /// <summary>
    /// Carry weight is each slot's per-soldier goods weight times its healthy count plus its
    /// wounded count; sids with no sample in Soldier.factory add nothing.
    /// </summary>
    public int getGoodsWeight()
    {
        int res = 0;
        if (soldierSids != null)//获取出征部队的重量
        {
            for (int i = 0; i < soldierSids.Length; i++)
            {
				Soldier soldier = (Soldier)Soldier.factory.getSample(soldierSids[i]);
                if (soldier != null)
                {
                    res += soldier.getGoodsWeight() * soldierNums[i];
                }
            }
        }

        if (woundedNums != null)//获取伤兵部队的重量
        {
            // This loop runs over soldierSids' length, so woundedNums must be at least that long.
            for (int i = 0; i < soldierSids.Length; i++)
            {
				Soldier soldier = (Soldier)Soldier.factory.getSample(soldierSids[i]);
                if (soldier != null)
                {
                    res += soldier.getGoodsWeight() * woundedNums[i];
                }
            }
        }


        return res;
    }

    public void countPillagedResources(ResourceBases resourceBases, int time)
    {        
        // The first call only sets the baseline to the arrival time and credits nothing; later
        // calls credit whole production periods.
        if (lastAddResourceTime == 0)
        {
            lastAddResourceTime = arriveTime;
        }
        else
        {
            int diff = time - lastAddResourceTime;
            if (diff > 0)
            {
                // 会产生资源的时间数
                int count = diff / (resourceBases.getAddResourceTime());
                // With a 60-second period and 150 seconds elapsed, count is 2; under one full
                // period nothing is credited and the baseline stays put, so the time keeps adding
                // up.
                if (count > 0)
                {
                    // 会产生的资源
                    int increase = resourceBases.getOutput() * count;
                    pillagedResources[resourceBases.getType()] = pillagedResources[resourceBases.getType()] + increase;

                    // 抢得的资源总数
                    if (pillagedResources[resourceBases.getType()] > getGoodsWeight() / WEIGHT_RESOURCE[resourceBases.getType()])
                    {
                        // The total is capped at this army's capacity for the type, e.g. carry
                        // weight 1000 with divisor 5 caps it at 200.
                        pillagedResources[resourceBases.getType()] = getGoodsWeight() / WEIGHT_RESOURCE[resourceBases.getType()];
                    }

                    // Advancing by whole periods instead of jumping to time keeps the leftover
                    // seconds (30 of 150 with a 60-second period) for the next call.
                    lastAddResourceTime += count * resourceBases.getAddResourceTime();
                }
            }

        }

    }

    public int[] getPillagedResources()
    {
        return pillagedResources;
    }

    /**
     * 返回采集剩余时间，（以秒为单位），time参数是当前采集时间
     * @param time
     * @return
     */
    public int getRestTime(int time)
    {
        ResourceBases resourceBases = getResourceBases();
        // The rate is output per second. What is left is the capacity (integer division) minus
        // rate times seconds since arrival, floored at 0, and dividing that by the rate gives
        // seconds. E.g. output 10 per 60 s, capacity 100 and 300 s elapsed leave 100-50=50, and
        // 50/(1/6)=300. getResourceBases returns null when resourceSid is 0, so a resource point
        // must be set.
        float output = ((float)resourceBases.getOutput())
                / ((float)resourceBases.getAddResourceTime());
        float restTime = getGoodsWeight() / Army.WEIGHT_RESOURCE[resourceBases.getType()] - output * (time - arriveTime);
        restTime = restTime > 0 ? restTime : 0;
        return (int)(restTime / output);
    }

    /// <summary>
    /// Capacity for the given resource type in resource units, the same cap that
    /// countPillagedResources applies.
    /// </summary>
    public int getMaxOutput(ResourceBases resourceBases)
    {
        return getGoodsWeight() / WEIGHT_RESOURCE[resourceBases.getType()];
    }

    /// <summary>
    /// Swaps sid and count between two slots; wounded counts stay where they are.
    /// </summary>
    public void swap(int index1, int index2)
    {
        int tempSoldierSid = soldierSids[index1];
        int tempSoldierNum = soldierNums[index1];
        soldierSids[index1] = soldierSids[index2];
        soldierNums[index1] = soldierNums[index2];
        soldierSids[index2] = tempSoldierSid;
        soldierNums[index2] = tempSoldierNum;
    }
	

    
    /// <summary>
    /// Writes only the slot arrays, each as a length byte followed by sids as shorts or counts as
    /// ints; a missing sid array becomes a single 0 byte.
    /// </summary>
    public void bytesWriteSelf(ByteBuffer data)
    {
        if (soldierSids == null)
        {
            data.writeByte(0);
            return;
        }

        data.writeByte(soldierSids.Length);
        for (int i=0;i<soldierSids.Length;i++)
        {
            data.writeShort(soldierSids[i]);
        }

        data.writeByte(soldierNums.Length);
        for (int i = 0; i < soldierNums.Length; i++)
        {
            data.writeInt(soldierNums[i]);
        }


        data.writeByte(woundedNums.Length);
        for (int i = 0; i < woundedNums.Length; i++)
        {
            data.writeInt(woundedNums[i]);
        }
    }

    public System.Object bytesReadSelf(ByteBuffer data)
    {
        // A zero length means nothing more was written, and the current arrays are kept.
        int tempLength = data.readUnsignedByte();
        if (tempLength > 0)
        {
            soldierSids = new int[tempLength];
            for (int i = 0; i < soldierSids.Length; i++)
            {
                soldierSids[i] = data.readUnsignedShort();
            }

            tempLength = data.readUnsignedByte();
            soldierNums = new int[tempLength];
            for (int i = 0; i < soldierNums.Length; i++)
            {
                soldierNums[i] = data.readInt();
            }

            tempLength = data.readUnsignedByte();
            woundedNums = new int[tempLength];
            for (int i = 0; i < woundedNums.Length; i++)
            {
                woundedNums[i] = data.readInt();
            }
        }

        return this;
    }

	/// <summary>
	/// Full format: id byte, the three slot arrays, target x and y, arrival and start times, target
	/// name, pillage baseline, six pillaged ints, resource sid as a short, level byte and castle
	/// flag. A missing sid array writes only the id and a 0 byte.
	/// </summary>
	public void bytesWrite(ByteBuffer data){
	
        data.writeByte(id);
        if (soldierSids == null)
        {
            data.writeByte(0);
        }
        else
        {
            data.writeByte(soldierSids.Length);
            for (int i=0;i<soldierSids.Length;i++)
            {
				// Slots with no soldiers go out with sid 0, so the reader sees them as empty even
				// if a sid was left set.
				if(soldierNums[i] <= 0){
					data.writeShort(0);
				}else{
					data.writeShort(soldierSids[i]);
				}
            }


            data.writeByte(soldierNums.Length);
            for (int i = 0; i < soldierNums.Length; i++)
            {
                data.writeInt(soldierNums[i]);
            }


            data.writeByte(woundedNums.Length);
            for (int i = 0; i < woundedNums.Length; i++)
            {
                data.writeInt(woundedNums[i]);
            }

            data.writeInt(targetX);
			data.writeInt(targetY);
			data.writeInt(arriveTime);
			data.writeInt(startTime);
			data.writeUTF(targetName);
			data.writeInt(lastAddResourceTime);

            for (int i = 0; i < pillagedResources.Length; i++)
            {
                data.writeInt(pillagedResources[i]);
            }
            data.writeShort(resourceSid);
            data.writeByte(resourceLevel);
            data.writeBoolean(isCastleFight);

        }
    }


	/// <summary>
	/// Reads fields in exactly the bytesWrite order; a zero slot length stops after the id and
	/// leaves every other field as it was.
	/// </summary>
	public System.Object  bytesRead(ByteBuffer data){
        id = data.readByte();
        int tempLength = data.readUnsignedByte();
        if (tempLength > 0)
        {
            soldierSids = new int[tempLength];
            for (int i = 0; i < soldierSids.Length; i++)
            {
                soldierSids[i] = data.readUnsignedShort();
            }

            tempLength = data.readUnsignedByte();
            soldierNums = new int[tempLength];
            for (int i = 0; i < soldierNums.Length; i++)
            {
                soldierNums[i] = data.readInt();
            }


            tempLength = data.readUnsignedByte();
            woundedNums = new int[tempLength];
            for (int i = 0; i < woundedNums.Length; i++)
            {
                woundedNums[i] = data.readInt();
            }


            targetX = data.readInt();
            targetY = data.readInt();
            arriveTime = data.readInt();

            startTime = data.readInt();
            targetName = data.readUTF();
            lastAddResourceTime = data.readInt();

            // Fills the existing six-entry array, which matches the fixed count bytesWrite sends.
            for (int i = 0; i < pillagedResources.Length; i++)
            {
                pillagedResources[i] = data.readInt();
            }

            resourceSid = data.readUnsignedShort();
            resourceLevel = data.readUnsignedByte();
            isCastleFight = data.readBoolean();
        }

        return this;
    }


    public int getArriveTime()
    {
        return arriveTime;
    }
	
    public int getStartTime()
    {
        return startTime;
    }

    public int getTargetX()
    {
        return targetX;
    }
    public int getTargetY()
    {
        return targetY;
    }

    public bool castleFight()
    {
        return isCastleFight;
    }

    public void setTargetX(int X)
    {
        targetX = X;
    }

    public void setTargetY(int Y)
    {
        targetY = Y;
    }

    public void setBases(Bases bases)
    {
        targetX = bases.getX();
        targetY = bases.getY();
    }

    /// <summary>
    /// Arrival counts as reached once time equals arriveTime.
    /// </summary>
    public bool isArrive(int time)
    {
        return time >= arriveTime;
    }

    /// <summary>
    /// Equal start and arrival times mark a garrison rather than a marching army; ArmyQueue's
    /// location checks and the task panel branch on this.
    /// </summary>
    public bool isGarrison()
    {
        return startTime == arriveTime;
    }

    public int getResourceSid()
    {
        return resourceSid;
    }

    public int getResourceLevel()
    {
        return resourceLevel;
    }

    /// <summary>
    /// Built on first use from resourceSid through Bases.factory with resourceLevel applied, then
    /// cached; with resourceSid 0 and nothing cached it returns null.
    /// </summary>
    public ResourceBases getResourceBases()
    {
        if (resourceBases == null && resourceSid != 0)
        {
            resourceBases = Bases.factory.newSample(resourceSid) as ResourceBases;
            resourceBases.setLevel(resourceLevel);
        }
        return resourceBases;
    }

    /// <summary>
    /// Copies only the slot sids and counts into new arrays; id, wounded counts, target, timing and
    /// resource fields keep the new army's defaults.
    /// </summary>
    public Army clone()
    {

        Army cloneArmy = new Army();

        int[] cloneSids = new int[soldierSids.Length];
        int[] cloneNums = new int[soldierNums.Length];

        for (int i = 0; i < cloneSids.Length; i++)
        {
            cloneSids[i] = soldierSids[i];
        }
        for (int i = 0; i < cloneNums.Length; i++)
        {
            cloneNums[i] = soldierNums[i];
        }

        cloneArmy.setSoldierSids(cloneSids);
        cloneArmy.setSoldierNums(cloneNums);

        return cloneArmy;
    }
	

}
