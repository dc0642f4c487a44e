/**
 * 被选择者接口
 */
public interface Selectable {
	
	/// <summary>
	/// Takes a Selector, whose own select takes an object; both return int.
	/// </summary>
	int select(Selector selector);
   
}
