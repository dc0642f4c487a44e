using System.Collections.Generic;

/// <summary>
/// A first-in first-out queue of objects; the constructor's number is its initial capacity.
/// </summary>
public class ArrayQueue {

	private Queue<object> queue;

	public ArrayQueue(int capacity) {
		queue=new Queue<object>(System.Math.Min(capacity,16));
	}

	public void add(object obj) {
		lock(queue) queue.Enqueue(obj);
	}

	public bool isEmpty() {
		lock(queue) return queue.Count==0;
	}

	/// <summary>Takes the oldest element, or null when empty.</summary>
	public object remove() {
		lock(queue) return queue.Count==0?null:queue.Dequeue();
	}
}
