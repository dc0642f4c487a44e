/*
 * Keeps Connect references in an array sized exactly to its contents; add and remove each build a
 * new array, and an empty list shares the static NULL array.
 */
using System;

public class ConnectArray {
	
	public static readonly Connect[] NULL = new Connect[0];

	private Connect[] array=NULL;

	public int size() {
		return array.Length;
	}

	public Connect[] getArray() {
		return array;
	}

	public bool contain(Connect obj) {
		Connect[] mine=array;
		if(obj!=null) {
			for(int i=mine.Length-1;i>=0;i--) if(obj.Equals(mine[i])) return true;
		} else {
			for(int i=mine.Length-1;i>=0;i--) if(mine[i]==null) return true;
		}
		return false;
	}
	
	public void add(Connect obj) {
		int tmp=array.Length;
		Connect[] destination=new Connect[tmp+1];
		if(tmp>0) {
			Array.Copy(array,0,destination,0,tmp);
		}
		destination[tmp]=obj;
		array=destination;
	}
	
	/// <summary>
	/// Searches from the end, so only the last match goes: removing a from [a,b,a] leaves [a,b].
	/// </summary>
	public bool remove(Connect obj) {
		int i=array.Length-1;
		if(obj!=null) {
			for(;i>=0;i--) if(obj.Equals(array[i])) break;
		} else {
			for(;i>=0;i--) if(array[i]==null) break;
		}
		if(i<0) {
			return false;
		}
		if(array.Length==1) {
			array=NULL;
			return true;
		}
		Connect[] destination=new Connect[array.Length-1];
		if(i>0) {
			Array.Copy(array,0,destination,0,i);
		}
		if(i<destination.Length) {
			// Shifts the tail down one; for length 3 and i=1, one entry moves from index 2 to 1.
			Array.Copy(array,i+1,destination,i,destination.Length-i);
		}
		array=destination;
		return true;
	}
	
	public void clear() {
        array = NULL;
	}

	public override string ToString() {

		return	base.ToString()+"[size=" + array.Length + "]";

	}

}
