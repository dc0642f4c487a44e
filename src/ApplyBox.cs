/*
 * Keeps the union's pending applicants, which bytesRead rebuilds wholesale from a short count and
 * the entries. Lookups build a throwaway Applicant holding only name and pid and rely on
 * Applicant.Equals to find the stored entry.
 */
using UnityEngine;
public class ApplyBox {
	private ArrayListYK box = new ArrayListYK();

	public ArrayListYK getBox(){
		return box;
	}

	public Applicant[] getApps(){
		Applicant[] apps = new Applicant[box.size()];
		box.toArray (apps);
		return apps;
	}

	public bool containApply(string name, long pid){
		Applicant apply = new Applicant ();
		apply.name = name;
		apply.pid = pid;
		return box.contain (apply);
	}

	public Applicant getApplicant(string name, long pid){
		Applicant apply = new Applicant();
		apply.name = name;
		apply.pid = pid;
		int index = box.indexOf (apply);
		if (index < 0) {
			return null;
		}
		return (Applicant)(box.get (index));
	}

	private bool isFull(Union union){
		return box.size() >= union.getMemberMaxSize();
	}
	public object bytesRead(ByteBuffer data){
		box.clear();
		int size = data.readUnsignedShort ();
		Applicant apply = null;
		for (int i = 0; i < size; i ++) {
			apply = new Applicant();
			apply.bytesRead(data);
			box.add(apply);
		}
		return this;
	}

	/// <summary>
	/// Returns 1 when leader is not the chairman and 0 otherwise, and changes nothing.
	/// </summary>
	public int checkClearApply(Player leader, Union union){
		if(!union.isChairman(leader)){
			return 1;
		}
		return 0;
	}
}
