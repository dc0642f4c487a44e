/**
 * 接口：监听接口
 */
public interface ChangeListener {
	/// <summary>
	/// Every overload takes the source and an int type code; only the extra values vary in count
	/// and kind.
	/// </summary>
	void change(object source, int type);
	
	void change(object source, int type, int value1);
	
	void change(object source, int type, int v1, int v2);
	
	void change(object source, int type, int v1, int v2, int v3);
	
	/// <summary>
	/// The only overload mixing int and long.
	/// </summary>
	void change(object source, int type, int v1, long v2, int v3);
	
	void change(object source, int type, object value1);
	
	void change(object source, int type, object v1, object v2);
	
	void change(object source, int type, object v1, object v2, object v3);

}
