/**
 * 排序比去接口
 */
public interface Comparator {
	
	/**
	 * Compares two objects.
	 * @param o1 first object
	 * @param o2 second object
	 * @return value larger than 0 if the first object should succeed
	 * the second one, 0 if the two objects are fully equals and value
	 * lesser than 0 if the first object should precede the second one
	 */
	int compare(object o1, object o2);
}
