/*
 * Handles the server's periodic token check. A true flag records TimeKit.getSecondTime() in a
 * static field, and getActiveTime adds ACTIVE_TIME (1800) to that value.
 */
using UnityEngine;
//服务器会定期推送该验证信息，以确保客户端-服务器处于活动/安全的socket连接。
public class TokenKeepPort : TransmitHandler
{
    private static int _time;

    public TokenKeepPort()
    {
    }

    private static int ACTIVE_TIME = 1800;
    public void transmit(Connect connect, ByteBuffer data)
    {
        bool activeSuccess = data.readBoolean();
        if (activeSuccess)
        {
            _time = TimeKit.getSecondTime();
        }
        Log.info("TOKEN active=" + activeSuccess + ",ActiveTime=" + getActiveTime());
    }
    public static int getActiveTime() { return _time + ACTIVE_TIME; }
}
