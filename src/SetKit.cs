using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Sorting by a Comparator (compare below 0 puts the first object ahead). The sorts are stable; with
/// descending the order is reversed. Ranges run from from up to, not including, to.
/// </summary>
public static class SetKit {

	private class ComparatorAdapter : IComparer<object> {
		private Comparator comparator;
		public ComparatorAdapter(Comparator comparator) {
			this.comparator=comparator;
		}
		public int Compare(object o1,object o2) {
			return comparator.compare(o1,o2);
		}
	}

	public static void sort(object[] array,Comparator comparator) {
		sort(array,comparator,false);
	}

	public static void sort(object[] array,Comparator comparator,bool descending) {
		if(array!=null) shellSort(array,0,array.Length,comparator,descending);
	}

	public static void quickSort(object[] array,int from,int to,Comparator comparator,bool descending) {
		shellSort(array,from,to,comparator,descending);
	}

	public static void shellSort(object[] array,int from,int to,Comparator comparator,bool descending) {
		if(array==null||to-from<2) return;
		IEnumerable<object> range=array.Skip(from).Take(to-from);
		ComparatorAdapter adapter=new ComparatorAdapter(comparator);
		object[] sorted=(descending?range.OrderByDescending(o=>o,adapter):range.OrderBy(o=>o,adapter)).ToArray();
		System.Array.Copy(sorted,0,array,from,sorted.Length);
	}
}
