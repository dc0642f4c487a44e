/**
 * 数据交换接口
 */
public interface TransmitHandler
{
	/**
	 * 数据传输接口
	 * @param connect 已连接套冲
	 */
	void transmit(Connect connect, ByteBuffer data);
}
