/*
 * Holds one join request and reads or writes it in a fixed field order. Equals compares pid and
 * name only, so list lookups can match a probe that carries just those two fields.
 */
using UnityEngine;

public class Applicant{
	public long pid;
	public string name;
	public int level;
	public int fightpower;
	public int applyTime;

	public Applicant(){}

	public Applicant(long pid, string name, int level, int fightpower){
		this.pid = pid;
		this.name = name;
		this.level = level;
		this.fightpower = fightpower;
	}
	

	public long getPid() {
		return pid;
	}

	public string getName() {
		return name;
	}
	
	/// <summary>
	/// Fields must be read in the order bytesWrite writes them: long pid, UTF name, one-byte level,
	/// int fightpower, int applyTime.
	/// </summary>
	public object bytesRead(ByteBuffer data){
		pid = data.readLong ();
		name = data.readUTF();
		level = data.readUnsignedByte();
		fightpower = data.readInt();
		applyTime = data.readInt();
		return this;
	}

	public void bytesWrite(ByteBuffer data){
		data.writeLong(pid);
		data.writeUTF(name);
		data.writeByte (level);
		data.writeInt (fightpower);
		data.writeInt (applyTime);
	}

	public override bool Equals (object obj)
	{
		if(obj == null || !(obj is Applicant)){
			return false;
		}
		if(base.Equals(obj))
		{
			return true;
		}
		Applicant applicant = (Applicant)obj;
		if(pid != applicant.pid)
		{
			return false;
		}
		if(name != applicant.name)
		{
			return false;
		}
		return true;
	}
	
	public override int GetHashCode ()
	{
		return base.GetHashCode ();
	}
}
