/// <summary>
/// A seeded random sequence, so that a fight replays the same way from the seed the server sent.
/// getSeed gives the current state, which continues the sequence when set again.
/// </summary>
public class RandomYK {

	private uint seed;

	public RandomYK() {
		seed=(uint)System.Environment.TickCount;
	}

	public int getSeed() {
		return (int)seed;
	}

	public void setSeed(int seed) {
		this.seed=(uint)seed;
	}

	/// <summary>A value from min up to, not including, max.</summary>
	public int randomValue(int min,int max) {
		if(max<=min) return min;
		seed=seed*1664525u+1013904223u;
		return min+(int)(((ulong)(seed>>8)*(ulong)(max-min))>>24);
	}
}
