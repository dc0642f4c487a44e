/**
 * 连接服务接口
 */
public interface ConnectService
{
	/// <summary>
	/// Getter paired with setTransmitHandler for the handler that receives transmitted data.
	/// </summary>
	TransmitHandler getTransmitHandler() ;

	void setTransmitHandler(TransmitHandler handler);
	// 关闭连接
	void close();

}
