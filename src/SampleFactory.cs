using System.Collections.Generic;

/// <summary>
/// Holds the shared samples of one family by sid; newSample gives a copy, getSample the shared one.
/// </summary>
public class SampleFactory
{
	private Dictionary<int, Sample> samples = new Dictionary<int, Sample>();

	public void register(Sample sample) {
		samples[sample.getSid()] = sample;
	}

	public bool contains(int sid) {
		return samples.ContainsKey(sid);
	}

	/// <summary>The shared sample, or null when the sid is unknown.</summary>
	public Sample getSample(int sid) {
		Sample s;
		return samples.TryGetValue(sid, out s) ? s : null;
	}

	/// <summary>A fresh copy of the sample, or null when the sid is unknown.</summary>
	public Sample newSample(int sid) {
		Sample s = getSample(sid);
		return s == null ? null : (Sample)s.copy(null);
	}

	public int[] getSids() {
		int[] sids = new int[samples.Count];
		samples.Keys.CopyTo(sids, 0);
		return sids;
	}
}
