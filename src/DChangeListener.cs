/**
 * 接口：监听接口
 */
public interface DChangeListener:ChangeListener {
	
	

	/// <summary>
	/// Extends ChangeListener with double and long overloads, so an implementer must also supply
	/// every inherited overload.
	/// </summary>
	void change(object source, int type, double value);
	
	void change(object source, int type, double v1, double v2);
	
	void change(object source, int type, double v1, double v2, double v3);
	
	/// <summary>
	/// Long arguments select these overloads.
	/// </summary>
	void change(object source, int type, long value);
	
	void change(object source, int type, long v1, long v2);
	
	void change(object source, int type, long v1, long v2, long v3);

}
