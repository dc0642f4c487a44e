using System;

/// <summary>
/// Like ConnectArray for any object: add and remove build a new array rather than writing into the
/// old one, so an array from getArray keeps its contents.
/// </summary>
public class ObjectArray {

	public static readonly object[] NULL=new object[0];

	private object[] array=NULL;

	public int size() {
		return array.Length;
	}

	public object[] getArray() {
		return array;
	}

	public object[] toArray() {
		object[] result=new object[array.Length];
		Array.Copy(array,0,result,0,array.Length);
		return result;
	}

	/// <summary>Copies the elements into the front of the given array.</summary>
	public void toArray(Array destination) {
		Array.Copy(array,0,destination,0,Math.Min(array.Length,destination.Length));
	}

	public bool contain(object obj) {
		object[] mine=array;
		for(int i=mine.Length-1;i>=0;i--) if(Equals(obj,mine[i])) return true;
		return false;
	}

	public void add(object obj) {
		int tmp=array.Length;
		object[] destination=new object[tmp+1];
		if(tmp>0) Array.Copy(array,0,destination,0,tmp);
		destination[tmp]=obj;
		array=destination;
	}

	/// <summary>Searches from the end, so only the last match is removed.</summary>
	public bool remove(object obj) {
		int i=array.Length-1;
		for(;i>=0;i--) if(Equals(obj,array[i])) break;
		if(i<0) return false;
		object[] destination=new object[array.Length-1];
		if(i>0) Array.Copy(array,0,destination,0,i);
		if(i<destination.Length) Array.Copy(array,i+1,destination,i,destination.Length-i);
		array=destination.Length==0?NULL:destination;
		return true;
	}

	public void clear() {
		array=NULL;
	}

	public override string ToString() {
		return base.ToString()+"[size="+array.Length+"]";
	}
}
