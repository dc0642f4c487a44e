using System;
using System.Collections.Generic;

/// <summary>
/// Random values and draws from seed strings. A seed string is entries split by SPLIT_ARGS2 (","),
/// each "value:weight" split by SPLIT_ARGS3 (":"); an entry without a weight weighs 1
/// (getRandomNumber) or 100 (getRandomNumbers).
/// </summary>
public static class RandomKit {

	public static readonly string[] SPLIT_ARGS2=new string[] {","};
	public static readonly string[] SPLIT_ARGS3=new string[] {":"};

	private static Random random=new Random();

	/// <summary>An int from min up to, not including, max.</summary>
	public static int randomValue(int min,int max) {
		return max<=min?min:random.Next(min,max);
	}

	public static float randomValue(float min,float max) {
		return min+(float)random.NextDouble()*(max-min);
	}

	public static int getRandomNumber(string seeds) {
		return getRandomNumber(seeds,null);
	}

	/// <summary>Picks one value by weight, from rd when given so that fights replay.</summary>
	public static int getRandomNumber(string seeds,RandomYK rd) {
		int[][] entries=parse(seeds,1);
		int total=0;
		foreach(int[] e in entries) total+=e[1];
		if(entries.Length==0) return 0;
		int r=rd!=null?rd.randomValue(0,total):randomValue(0,total);
		foreach(int[] e in entries) {
			if(r<e[1]) return e[0];
			r-=e[1];
		}
		return entries[entries.Length-1][0];
	}

	/// <summary>Draws each value on its own, its weight being the chance in percent.</summary>
	public static int[] getRandomNumbers(string seeds) {
		List<int> hits=new List<int>();
		foreach(int[] e in parse(seeds,100)) {
			if(randomValue(0,100)<e[1]) hits.Add(e[0]);
		}
		return hits.ToArray();
	}

	private static int[][] parse(string seeds,int defaultWeight) {
		if(string.IsNullOrEmpty(seeds)) return new int[0][];
		string[] parts=seeds.Split(SPLIT_ARGS2,StringSplitOptions.RemoveEmptyEntries);
		int[][] entries=new int[parts.Length][];
		for(int i=0;i<parts.Length;i++) {
			string[] pair=parts[i].Split(SPLIT_ARGS3,StringSplitOptions.None);
			entries[i]=new int[] {int.Parse(pair[0].Trim()),pair.Length>1?int.Parse(pair[1].Trim()):defaultWeight};
		}
		return entries;
	}
}
