using System;

/// <summary>
/// A growable object list with Java-style names; remove(int) removes by index.
/// </summary>
public class ArrayListYK {

	private object[] array;
	private int count;

	public ArrayListYK():this(10) {
	}

	public ArrayListYK(int capacity) {
		array=new object[capacity<1?1:capacity];
	}

	public int size() {
		return count;
	}

	public object get(int index) {
		if(index<0||index>=count) throw new ArgumentOutOfRangeException("index");
		return array[index];
	}

	/// <summary>The stored elements in a new array of exactly size().</summary>
	public object[] getArray() {
		return toArray();
	}

	public object[] toArray() {
		object[] result=new object[count];
		Array.Copy(array,0,result,0,count);
		return result;
	}

	/// <summary>Copies the elements into the front of the given array.</summary>
	public void toArray(Array destination) {
		Array.Copy(array,0,destination,0,Math.Min(count,destination.Length));
	}

	public int indexOf(object obj) {
		for(int i=0;i<count;i++) if(Equals(obj,array[i])) return i;
		return -1;
	}

	public bool contain(object obj) {
		return indexOf(obj)>=0;
	}

	public void add(object obj) {
		if(count==array.Length) {
			object[] bigger=new object[array.Length*2];
			Array.Copy(array,0,bigger,0,count);
			array=bigger;
		}
		array[count++]=obj;
	}

	public object removeAt(int index) {
		object obj=get(index);
		count--;
		if(index<count) Array.Copy(array,index+1,array,index,count-index);
		array[count]=null;
		return obj;
	}

	public object remove(int index) {
		return removeAt(index);
	}

	public bool remove(object obj) {
		int i=indexOf(obj);
		if(i<0) return false;
		removeAt(i);
		return true;
	}

	public void clear() {
		Array.Clear(array,0,count);
		count=0;
	}

	public override string ToString() {
		return base.ToString()+"[size="+count+"]";
	}
}
