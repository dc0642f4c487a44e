/*
 * Holds the player's dispatched armies in a slot array whose capacity comes from the VIP level.
 * addArmy grows the array when a larger limit is passed and puts the army in the first free slot,
 * using that index as the army's id. removeArmy takes the same id, hands the army's soldiers back
 * to the manor or union, and frees the slot. Location checks scan the slots and split on whether
 * an army is garrisoned. The byte format writes a presence flag for each slot, so empty slots keep
 * their positions.
 */
using System;

public class ArmyQueue
{
	public static int DEFAULT_MAX_LENGTH = 1;
	
	private long id;
	 
	private Army[] armies;
	
	
	/// <summary>
	/// The limit comes from the VIP army-count table, not from DEFAULT_MAX_LENGTH.
	/// </summary>
	public int getMaxLength(int vipLevel)
	{
		return VipFunction.getMaxCount(VipFunction.maxCountType_army, vipLevel);
	}

	public bool isFull(Player player)
	{
		if(armies == null)
		{
			return false;
		}
		// Compares occupied slots, not array length, against the limit.
		return getArmyLength() >= getMaxLength(player.getVipLevel());
	}
	
	 public long getId()
	{
		return id;
	}

	public void setId(long  id)
	{
		this.id = id;
	}



	/// <summary>
	/// The array only ever grows; if every slot is taken, the army is not stored and its id is left
	/// unchanged.
	/// </summary>
	public void addArmy(Army army, int maxLength)
	{
		if (armies == null)
		{
			armies = new Army[maxLength];
		}
		else if (armies.Length < maxLength)
		{
			Army[] tempArray = new Army[maxLength];
			Array.Copy(armies, 0, tempArray, 0, armies.Length);
			armies = tempArray;
		}

		for (int i = 0; i < armies.Length; i++)
		{
			if (armies[i] == null)
			{
				army.setId(i);
				armies[i] = army;
				break;
			}
		}
	}

	public void removeArmy(int id,ManorBases manorBases)
	{
		// Soldiers go back through incrSoldier before the slot is cleared; a null manor only frees
		// the slot.
		Army army = armies[id];
		if (army != null && manorBases != null)
		{
			manorBases.incrSoldier(army);
		}
		armies[id] = null;
	}
	/// <summary>
	/// 从联盟队列删除一支队伍
	/// </summary>
	/// <param name="id"></param>
	/// <param name="union"></param>
	public void removeArmy(int id,Union union)
	{
		Army army = armies[id];
		if (army != null && union != null)
		{
			union.incrSoldier(army);
		}
		armies[id] = null;
	}
	
	public Army[] getArmies()
	{
		return armies;
	}

	public bool isNull()
	{
		if(armies == null)
		{
			return false;
		}
		return getArmyLength() == 0;
	}
	
	public int getArmyLength()
	{
		int length = 0;
		if (armies != null)
		{
			for (int i = 0; i < armies.Length; i++)
			{
				if (armies[i] != null)
				{
					length++;
				}
			}
		}
		return length;
	}
	/**
	 * 该函数用于提供给服务器序列化需求
	 */
	public void setArmies(Army[] armies)
	{
		this.armies = armies;
	}

	/// <summary>
	/// True when a marching (non-garrison) army targets these coordinates; checkGarrison below is
	/// the garrison counterpart.
	/// </summary>
	public bool checkGoto(int x, int y)
	{
		if (armies == null)
		{
			return false;
		}

		for (int i = 0; i < armies.Length; i++)
		{
			Army army = armies[i];
			if (army != null && !army.isGarrison() && army.getTargetX() == x && army.getTargetY() == y)
			{
				return true;
			}
		}

		return false;
	}

	public bool checkGarrison(int x, int y)
	{
		if (armies == null)
		{
			return false;
		}

		for (int i = 0; i < armies.Length; i++)
		{
			Army army = armies[i];
			if (army != null && army.isGarrison() && army.getTargetX() == x && army.getTargetY() == y)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Compares against the current player's own manor coordinates; the queue's armies play no
	/// part.
	/// </summary>
	public bool checkIsMyBases(int x, int y)
	{
		if (x == Player.self.getManorBases().getX() && y == Player.self.getManorBases().getY())
		{
			return true;
		}
		return false;
	}


    /// <summary>
    /// Each slot is a boolean presence flag, followed by the army in its full bytesWrite form when
    /// present.
    /// </summary>
    public void bytesWrite(ByteBuffer data)
    {
        if (armies == null)
        {
            data.writeByte(0);
        }
        else
        {


            data.writeByte(armies.Length);
            for (int i = 0; i < armies.Length; i++)
            {
				
                if (armies[i] == null)
                {
                    data.writeBoolean(false);
                }
                else
                {
                    data.writeBoolean(true);
                    armies[i].bytesWrite(data);
                }



            }
        }
    }

	public ArmyQueue  bytesRead(ByteBuffer data){
        int tempLength = data.readUnsignedByte();
        // A zero length leaves the current armies untouched; otherwise slots read as absent stay
        // null.
        if (tempLength > 0)
        {
            armies = new Army[tempLength];
            for (int i = 0; i < armies.Length; i++)
            {
                if (data.readBoolean())
                {
                    armies[i] = new Army();
                    armies[i].bytesRead(data);
					
					Log.info(this.GetType().ToString()+ " getStartTime=" + armies[i].getStartTime() + ",getArriveTime=" + armies[i].getArriveTime());
                }
            }
        }
        return this;
    }
}
