/*
 * Holds the player's camp state: an optional master role, a fixed-length array of enslaved role
 * slots, four action counters, refresh times and the list of enslave event sids. bytesRead fills
 * all of it from one server message, and the two narrower readers refresh only the role slots or
 * only the event sids. The lookup and clearing methods need the corresponding array to have been
 * read or set first. Removal never shrinks an array; it nulls a role slot or sets an event sid to
 * 0, so indices stay stable.
 */
using UnityEngine;

public class Stalag
{
	public const int MAX_SEEKHELPCOUNT = 5;
    public const int MAX_RESCUECOUNT = 5;
    public const int MAX_CONQUERCOUNT = 10;
    public const int MAX_ENSLAVECOUNT =  10;
	
	private long id;
	private string name;
    private EnemyRole stalagRole;
    private EnemyRole[] stalagRoles;
	private int seekHelpCount;
    private int rescueCount;
    private int conquerCount;
    private int enslaveCount;
	/**营地界面刷新时间(秒)*/
	private int refreshTime;
    /**用于界面显示的购买事件的随时间刷新的时间（秒）*/
    private int enslaveEvenRefreshTime;
    /**购买事件的ID*/
    private int[] enslaveEventSid;
	
   public Stalag()
	{
	}
   	public int getRefreshTime()
    {
    	return refreshTime;
    }
    
    public void setRefreshTime(int refreshTime)
    {
    	this.refreshTime = refreshTime;
    }
	
	public void updateCount()
	{
		// Resets each counter to its maximum, and the derc methods below lower them by one with no
		// lower bound.
		seekHelpCount = MAX_SEEKHELPCOUNT;
        rescueCount = MAX_RESCUECOUNT;
        conquerCount = MAX_CONQUERCOUNT;
        enslaveCount = MAX_ENSLAVECOUNT;
	}

    public int getConquerCount()
    {
        return conquerCount;
    }
    public void dercConquerCount()
    {
        conquerCount--;
    }
    public int getEnslaveCount()
    {
        return enslaveCount;
    }
    public void dercEnslaveCount()
    {
        enslaveCount--;
    }
	
	public long getId()
	{
		return id;
	}
	
	public void setId(long id)
	{
		this.id = id;
	}
	
	public string getName()
	{
		return name;
	}
	
	public void setName(string name)
	{
		this.name = name;
	}

    public int getRescueCount()
    {
        return rescueCount;
    }
    public void dercRescueCount()
    {
        rescueCount--;
    }
	
	public int getSeekHelpCount()
	{
		return seekHelpCount;
	}
	
	public void dercSeekHelpCount()
	{
		seekHelpCount--;
	}
	
    public EnemyRole getStalagRole()
	{
        return stalagRole;
	}

    public EnemyRole[] getEnemyRoles()
	{
        return stalagRoles;
	}

    public void setMaster(EnemyRole enemyRole)
    {
        stalagRole = enemyRole;
    }

    public void setEnemyRoleNull(long enemyid)
    {
        // Clears every slot whose role has this id, not just the first, and skips null slots.
        for (int i = 0; i < stalagRoles.Length; i++)
        {
            if (stalagRoles[i] != null && stalagRoles[i].getId() == enemyid)
            {
                stalagRoles[i] = null;
            }
        }
    }
	
	public void setEnemyRoleEndTime(int time, long enemyid)
    {
        for (int i = 0; i < stalagRoles.Length; i++)
        {
			if (stalagRoles[i] != null && stalagRoles[i].getId() == enemyid)
            {
                // time is a duration, which EnemyRole turns into an absolute end time from the
                // current second.
                stalagRoles[i].setEnslaveEndTime(time);
            }
        }
    }
	
	
	public int getEnslaveEvenRefreshTime()
    {
        return enslaveEvenRefreshTime;
    }
	
	public void setEnslaveEvenRefreshTime(int enslaveEvenRefreshTime)
    {
        this.enslaveEvenRefreshTime = enslaveEvenRefreshTime;
    }
	
	public int[] getEnslaveEventSids()
    {
        return enslaveEventSid;
    }

    public void setEnslaveEventSids(int[] sids)
    {
        enslaveEventSid = sids;
    }

    public void setEnslaveEventSidIndex(int sid)
    {
        for (int i = 0; i < enslaveEventSid.Length; i++)
        {
            if (enslaveEventSid[i] == sid)
            {
                enslaveEventSid[i] = 0;
            }
        }
    }

    public bool isMyseltEnslave(long sid)
    {
        for (int i = 0; i < stalagRoles.Length; i++)
        {
			if (stalagRoles[i] != null && stalagRoles[i].getId() == sid)
            {
                return true;
            }
        }
        return false;
    }

    public object bytesReadForEnslaveEventSid(ByteBuffer data)
    {		
        // This reader takes a two-byte count, while bytesRead reads the same list with a one-byte
        // count.
        int length = data.readUnsignedShort();
        enslaveEventSid =new int[length];
        for (int i = 0; i < length; i++)
        {
            enslaveEventSid[i] = data.readUnsignedShort();
        }
        return this;
    }
     
    public object bytesReadStalagRoles(ByteBuffer data)
    {		
        // The count is one byte, and each slot is preceded by a boolean; false leaves that slot
        // null.
        int length = data.readUnsignedByte();
        stalagRoles = new EnemyRole[length];
        for (int i = 0; i < length; i++)
        {
            if (data.readBoolean())
            {
                stalagRoles[i] = new EnemyRole();
                stalagRoles[i].bytesReadStalag(data);
            }
        }
        return this;
    }

	public object bytesRead(ByteBuffer data)
	{
        // Fields must be read in exactly this order: master flag and master, role slots, the four
        // counters, refresh time, event sid list, then the event refresh time.
        if (data.readBoolean())
		{
			stalagRole = new EnemyRole();
			stalagRole.bytesReadMaster(data);
        }
        bytesReadStalagRoles(data);
        
		seekHelpCount = data.readUnsignedShort();
        rescueCount = data.readUnsignedShort();
        conquerCount = data.readUnsignedShort();
        enslaveCount = data.readUnsignedShort();
		refreshTime = data.readInt();
        int length = data.readUnsignedByte();

        enslaveEventSid = new int[length];
        for (int i = 0; i < length; i++)
        {
            enslaveEventSid[i] = data.readUnsignedShort();
			Log.info("----->sid="+enslaveEventSid[i]);
        }
        enslaveEvenRefreshTime = data.readInt();
		return this;
	}
}
