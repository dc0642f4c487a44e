using System.Collections.Generic;

/// <summary>
/// The player's bag: one stack per slot; a prop joins an existing stack of its sid.
/// Bytes: ushort slot count, then per slot ushort sid and the prop's own bytes (int nums).
/// </summary>
public class PropList
{
	private List<Prop> props = new List<Prop>();

	public Prop[] getProps() {
		return props.ToArray();
	}

	public int getPropIndex(int sid) {
		for (int i = 0; i < props.Count; i++) {
			if (props[i].getSid() == sid) return i;
		}
		return -1;
	}

	public Prop getPropBySid(int sid) {
		int i = getPropIndex(sid);
		return i < 0 ? null : props[i];
	}

	public int getPropCount(int sid) {
		int n = 0;
		foreach (Prop p in props) {
			if (p.getSid() == sid) n += p.getNums();
		}
		return n;
	}

	/// <summary>How many blank books (the altar's cost book sid) the bag holds.</summary>
	public int getBlankBook(int sid) {
		return getPropCount(sid);
	}

	/// <summary>False when the prop would take its sid past the prop's maxNums.</summary>
	public bool checkIncrProp(Prop prop) {
		return prop != null && getPropCount(prop.getSid()) + prop.getNums() <= prop.getMaxNums();
	}

	public void incrProp(Prop prop) {
		if (prop == null || prop.getNums() <= 0) return;
		Prop p = getPropBySid(prop.getSid());
		if (p != null) p.setNums(p.getNums() + prop.getNums());
		else props.Add(prop);
	}

	public bool checkDecrProp(int sid, int nums) {
		return nums >= 0 && getPropCount(sid) >= nums;
	}

	/// <summary>Takes nums of sid from its stacks, first slot first; false when too few.</summary>
	public bool decrProp(int sid, int nums) {
		if (!checkDecrProp(sid, nums)) return false;
		for (int i = 0; i < props.Count && nums > 0; i++) {
			Prop p = props[i];
			if (p.getSid() != sid) continue;
			int n = p.getNums() < nums ? p.getNums() : nums;
			p.setNums(p.getNums() - n);
			nums -= n;
			if (p.getNums() == 0) props.RemoveAt(i--);
		}
		return true;
	}

	/// <summary>Takes nums from the given slot when it holds sid, else from any stack of sid.</summary>
	public bool decrPropByIndex(int sid, int index, int nums) {
		if (index < 0 || index >= props.Count || props[index].getSid() != sid || props[index].getNums() < nums) return decrProp(sid, nums);
		Prop p = props[index];
		p.setNums(p.getNums() - nums);
		if (p.getNums() == 0) props.RemoveAt(index);
		return true;
	}

	public object bytesRead(ByteBuffer data) {
		props.Clear();
		int len = data.readUnsignedShort();
		for (int i = 0; i < len; i++) {
			Prop p = (Prop)Prop.factory.newSample(data.readUnsignedShort());
			p.bytesRead(data);
			props.Add(p);
		}
		return this;
	}

	public void bytesWrite(ByteBuffer data) {
		data.writeShort(props.Count);
		foreach (Prop p in props) p.bytesWrite(data);
	}
}
