/*
 * Holds a list of QueueTask by copy-on-write. add, remove, sort, clear and bytesRead each build or
 * assign a new array and swap the reference, so an array returned earlier by getArray keeps its
 * contents. add and remove compare tasks with Equals, and add refuses a task that is already
 * present. When a comparator is set, add re-sorts the whole new array. The serialized form is a
 * one-byte count followed by each task, and each task writes its own type tag.
 */
using System;

public class QueueArray
{
	/// <summary>
	/// Shared zero-length array used for every empty state. Nothing can be stored in it, so sharing
	/// it between instances has no effect.
	/// </summary>
	public static readonly QueueTask[] NULL=new QueueTask[0];

	/// <summary>
	/// Returns a new array without index i and expects 0 &lt;= i &lt; Length. Any array of length 1
	/// or less gives NULL. Example: length 4 with i=1 copies element 0, then copies elements 2..3
	/// into slots 1..2 of the 3-slot result.
	/// </summary>
	public static QueueTask[] remove(QueueTask[] array,int i)
	{
		if(array.Length<=1)
		{
			return NULL;
		}
		QueueTask[] nArray=new QueueTask[array.Length-1];
		if(i>0)
		{
			Array.Copy(array,0,nArray,0,i);
		}
		// When i is the last index, i equals nArray.Length and there is no tail to copy.
		if(i<nArray.Length)
		{
			Array.Copy(array,i+1,nArray,i,nArray.Length-i);
		}
		return nArray;
	}
	
	private QueueTask[] array;
	private Comparator comparator;
	private bool descending;
	
	public QueueArray():this(NULL)
	{
	}
	
	public QueueArray(QueueTask[] array)
	{
		if(array==null)
		{
			throw new ArgumentException("init service array error,can not be null");
		}
		this.array=array;
	}
	
	public int size()
	{
		return array.Length;
	}
	
	public bool isEmpty()
	{
		return array.Length<=0;
	}
	
	/// <summary>
	/// This always returns false, so add never refuses a task for lack of capacity.
	/// </summary>
	public bool isFull()
	{
		return false;
	}

	public bool isDescending()
	{
		return descending;
	}

	public void setDescending(bool b)
	{
		descending=b;
	}
	
	public Comparator getComparator()
	{
		return comparator;
	}
	
	public void setComparator(Comparator comparator)
	{
		this.comparator=comparator;
	}
	
	public QueueTask[] getArray()
	{
		return this.array;
	}
	
	public bool contain(QueueTask obj)
	{
		if(obj==null)
		{
			return false;
		}
		QueueTask[] srcArray=array;
		for (int i=srcArray.Length-1;i >= 0;i--) 
		{
			if(obj.Equals(srcArray[i]))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Rejects null and any task Equals to one already stored, then appends the task to a copy. The
	/// array field is replaced only after the optional sort, so an exception from sort leaves the
	/// old contents in place.
	/// </summary>
	public bool add(QueueTask obj)
	{
		if(obj==null)
		{
			return false;
		}
		if(contain(obj))
		{
			return false;
		}
		if(isFull())
		{
			return false;
		}
		
		QueueTask[] srcArray=array;
		int len=srcArray.Length;
		QueueTask[] nArray=new QueueTask[len+1];
		//拷贝数据
		if(len>0)
		{
			Array.Copy(srcArray,0,nArray,0,len);
		}
		nArray[len]=obj;
		
		if(comparator!=null)
		{
			SetKit.sort(nArray,comparator,descending);
		}
		array=nArray;
		return true;
	}
	
	/// <summary>
	/// Scans from the end, so it returns the last matching index, or -1 when nothing matches or obj
	/// is null.
	/// </summary>
	private int indexOf(QueueTask[] array,QueueTask obj)
	{
		if(obj==null)
		{
			return -1;
		}
		int i=array.Length-1;
		while(i>=0 && !obj.Equals(array[i]))
		{
			i--;
		}
		return i;
	}
		
	public bool remove(QueueTask obj)
	{
		if(obj==null)
		{
			return false;
		}
		QueueTask[] srcArray=array;
		int i=indexOf(srcArray,obj);
		if(i<0)
		{
			return false;
		}
		array=remove(srcArray,i);
		return true;
	}
	
	public void sort()
	{
		sort(comparator,descending);
	}
	
	/// <summary>
	/// Sorts with the arguments given here, not with the stored comparator or direction. A null
	/// comparator makes this a no-op.
	/// </summary>
	public void sort(Comparator comparator,bool descending)
	{
		if(comparator==null)
		{
			return;
		}
		QueueTask[] srcArray=array;
		QueueTask[] nArray=new QueueTask[srcArray.Length];
		Array.Copy(srcArray,0,nArray,0,srcArray.Length);
		SetKit.sort(nArray,comparator,descending);
		array=nArray;
	}
	
	public QueueTask[] toArray()
	{
		QueueTask[] srcArray=array;
		QueueTask[] nArray=new QueueTask[srcArray.Length];
		Array.Copy(srcArray,0,nArray,0,srcArray.Length);		
		return nArray;
	}
	
	/// <summary>
	/// Copies min(objs.Length, size()) tasks into the caller's array and returns that same array.
	/// Example: objs of length 5 with 3 stored tasks fills slots 0..2 and leaves slots 3..4 as they
	/// were.
	/// </summary>
	public QueueTask[] toArray(QueueTask[] objs)
	{
		QueueTask[] srcArray=this.array;
		int size=objs.Length>srcArray.Length? srcArray.Length:objs.Length;
		System.Array.Copy(srcArray,0,objs,0,size);
		
		return objs;
	}
	
	public void clear()
	{		
		array=NULL;
	}	
	
	public override String ToString()
	{
		return GetType().ToString() + "[size=" + array.Length + (comparator != null ? ", descending=" + descending : string.Empty) + "]";
	}

	/// <summary>
	/// The count is one unsigned byte, so at most 255 tasks come back. Each task is built from the
	/// type tag it wrote. The result replaces the array without a sort or duplicate check.
	/// </summary>
	public Object bytesRead(ByteBuffer data)
	{
		int count=data.readUnsignedByte();
		QueueTask[] taskArray=new QueueTask[count];
		for (int i=0;i < taskArray.Length;i++) 
		{
			taskArray[i]=QueueTask.taskBytesRead(data);
		}
		array=taskArray;
		return this;
	}

	public void bytesWrite(ByteBuffer data)
	{
		// Writes from a copy. The count is written as a single byte, matching the unsigned byte
		// that bytesRead reads.
		QueueTask[] taskArray=toArray();
		data.writeByte(taskArray.Length);
		for (int i=0;i < taskArray.Length; i++) 
		{
			taskArray[i].bytesWrite(data);
		}
	}
}
