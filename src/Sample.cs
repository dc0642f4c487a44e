using System;

/// <summary>
/// Base of every data sample: a sid, and the shared sample a copy was made from.
/// </summary>
public class Sample : ICloneable
{
	private int sid;
	private Sample source;

	public int getSid() {
		return sid;
	}

	public void setSid(int sid) {
		this.sid = sid;
	}

	/// <summary>The shared factory sample this one was copied from; itself for a shared one.</summary>
	public Sample getSource() {
		return source == null ? this : source;
	}

	/// <summary>A shallow copy remembering its source; subclasses reset what must not be shared.</summary>
	public virtual object copy(object obj) {
		Sample s = (Sample)MemberwiseClone();
		s.source = getSource();
		return s;
	}

	public object Clone() {
		return copy(null);
	}

	/// <summary>The caller has already read the sid to pick the sample, so nothing is read here.</summary>
	public virtual object bytesRead(ByteBuffer data) {
		return this;
	}

	public virtual void bytesWrite(ByteBuffer data) {
		data.writeShort(sid);
	}

	public override string ToString() {
		return GetType().Name + "[sid=" + sid + "]";
	}
}
