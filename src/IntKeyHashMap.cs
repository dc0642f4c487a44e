using System;
using System.Collections.Generic;

/// <summary>
/// A map from int keys to objects; get answers null for a missing key, and values come out in the
/// order their keys were first put.
/// </summary>
public class IntKeyHashMap {

	private Dictionary<int,object> map=new Dictionary<int,object>();
	private List<int> keys=new List<int>();

	public int size() {
		return map.Count;
	}

	public object get(int key) {
		object value;
		return map.TryGetValue(key,out value)?value:null;
	}

	public void put(int key,object value) {
		if(!map.ContainsKey(key)) keys.Add(key);
		map[key]=value;
	}

	public object remove(int key) {
		object value=get(key);
		if(map.Remove(key)) keys.Remove(key);
		return value;
	}

	public void clear() {
		map.Clear();
		keys.Clear();
	}

	public object[] valueArray() {
		object[] values=new object[keys.Count];
		for(int i=0;i<values.Length;i++) values[i]=map[keys[i]];
		return values;
	}

	/// <summary>Copies the values into the front of the given array.</summary>
	public void valueArray(Array destination) {
		object[] values=valueArray();
		Array.Copy(values,0,destination,0,Math.Min(values.Length,destination.Length));
	}
}
