/*
 * Keeps the union's member list, which bytesRead replaces wholesale and bytesWrite writes back as
 * a short count followed by each member. Lookups go by pid, by name, or through an Equals probe
 * holding both. The check methods return numeric codes without changing the list.
 */
using UnityEngine;

public class MemberBox {
	private ArrayListYK members = new ArrayListYK();

	public ArrayListYK getMembers(){
		return members;
	}
	
	public int size(){
		return members.size();
	}

	public bool containMember(long pid, string name){
		Member member = new Member();
		member.name = name;
		member.pid = pid;
		return members.contain (member);
	}
	
	public Member getMember(long pid){
		Member[] members = new Member[this.members.size()];
		this.members.toArray(members);
		for (int i = 0; i < members.Length; i++) {
			// Null entries are skipped and the first member with a matching pid wins.
			if(members[i] == null || members[i].pid != pid){
				continue;
			}
			return members[i];
		}
		return null;
	}

	public Member getMember(string name){
		Member[] members = new Member[this.members.size()];
		this.members.toArray(members);
		for (int i = 0; i < members.Length; i++) {
			if(members[i] == null || !members[i].name.Equals(name)){
				continue;
			}
			return members[i];
		}
		return null;
	}

	public Member getMember(string name, long pid){
		Member member = new Member();
		member.name = name;
		member.pid = pid;
		int index = members.indexOf (member);
		if (index < 0) {
			return null;
		}
		return (Member)(members.get (index));
	}

	/// <summary>
	/// Codes, tested in this order: 3 when leader is neither chairman nor vice chairman, 1 when the
	/// list is at or over the union's limit, 2 when apply already matches by pid and name,
	/// otherwise 0.
	/// </summary>
	public int checkAddMemeber(Member apply, Player leader, Union union){
		if(!union.isChairman(leader) && !union.isViceChairman(leader)){
			return 3;
		}

		if(isFull(union)){
			return 1;
		}
		if(members.contain(apply)){
			return 2;
		}
		return 0;
	}

	public object bytesRead(ByteBuffer data){
		members.clear();
		int size = data.readUnsignedShort ();
		Member member = null;
		for (int i = 0; i < size; i ++) {
			member = new Member();
			member.bytesRead(data);
			members.add(member);
		}
		return this;
	}
	
	public void bytesWrite(ByteBuffer data){
		int size = 0;
		size = this.members.size ();
		Member[] members = new Member[size];
		this.members.toArray (members);
		data.writeShort (size);
		for (int i = 0; i < size; i ++) {
			members[i].bytesWrite(data);
		}
	}

	public bool isFull(Union union){
		return members.size() >= union.getMemberMaxSize();
	}

	/// <summary>
	/// Codes in order: 2 when leader lacks rank, 3 when kicking oneself by pid or name, 2 when a
	/// vice chairman targets the chairman or a vice chairman, 1 when kicker is not a member,
	/// otherwise 0.
	/// </summary>
	public int checkKickMember(Member kicker, Player leader, Union union){
		if(!union.isChairman(leader) && !union.isViceChairman(leader)){
			return 2;
		}

		if(leader.getPid() == kicker.getPid() || leader.getName().Equals(kicker.getName())){
			return 3;
		}

		if(!union.isChairman(leader)){
			if(union.isChairman(kicker.getPid()) || union.isViceChairman(kicker.getPid())){
				return 2;
			}
		}

		return members.contain(kicker) ? 0 : 1;
	}

}
