/**
 * 选择器接口
 */
public interface Selector {
	/// <summary>
	/// Counterpart to Selectable.select; returns an int for the given object.
	/// </summary>
	int select(object obj);
	 
}
