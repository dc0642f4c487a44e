/// <summary>
/// Sorting by a Comparator (compare below 0 puts the first object ahead) with a shell sort; with
/// descending the order is reversed. Ranges run from from up to, not including, to.
/// </summary>
public static class SetKit {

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
		if(array==null) return;
		for(int gap=(to-from)/2;gap>0;gap/=2) {
			for(int i=from+gap;i<to;i++) {
				object o=array[i];
				int j=i;
				for(;j-gap>=from&&compare(array[j-gap],o,comparator,descending)>0;j-=gap)
					array[j]=array[j-gap];
				array[j]=o;
			}
		}
	}

	private static int compare(object o1,object o2,Comparator comparator,bool descending) {
		int c=comparator.compare(o1,o2);
		return descending?-c:c;
	}
}
