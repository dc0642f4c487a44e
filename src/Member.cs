/*
 * Holds one union member, read from the stream in a fixed order or copied from an accepted
 * Applicant. Equals compares pid and name only, so MemberBox can look members up with a probe that
 * carries just those two.
 */
using UnityEngine;

public class Member {
	public long pid;
	public string name;
	public int level;
	public int fightpower;
	public int lastLoginTime;
	public static Member createMemeber(Applicant applicant){
		Member member = new Member ();
		member.pid = applicant.pid;
		member.name = applicant.name;
		member.level = applicant.level;
		member.fightpower = applicant.fightpower;
		// The applicant's apply time fills the last-login field.
		member.lastLoginTime = applicant.applyTime;
		return member;
	}
	
	public long getPid() {
		return pid;
	}
	
	public void setPid(long pid) {
		this.pid = pid;
	}
	
	public string getName() {
		return name;
	}
	
	public void setName(string name) {
		this.name = name;
	}

	public object bytesRead(ByteBuffer data){
		pid = data.readLong ();
		name = data.readUTF ();
		// The read order mirrors bytesWrite: long pid, UTF name, one unsigned byte for level, int
		// fightpower, int lastLoginTime.
		level = data.readUnsignedByte();
		fightpower = data.readInt();
		lastLoginTime = data.readInt();
		return this;
	}
	
	public void bytesWrite(ByteBuffer data){
		data.writeLong (pid);
		data.writeUTF (name);
		data.writeByte (level);
		data.writeInt (fightpower);
		data.writeInt (lastLoginTime);
	}

	
	
	public override bool Equals (object obj)
	{
		if(obj == null || !(obj is Member)){
			return false;
		}
		if(base.Equals(obj))
		{
			return true;
		}
		Member member = (Member)obj;
		if(pid != member.pid)
		{
			return false;
		}
		if(name != member.name)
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
