/*
 * Turns a JSON server list into a Server array. On any error it logs the exception and the raw
 * text, shows an alert and returns null.
 */
using System;


public class ServerParser
{
    public static Server[] parse(String data)
    {
        Server[] servers;
        try
        {
            servers =LitJson.JsonMapper.ToObject<Server>(data).ToArray();
	
        }
        catch (Exception e)
        {
            Log.error(null, e);
			Log.error("json string is : "+data, null);
            Alert.show("@error", "@Widnow server list error2");
            return null;
        }
        return servers;
    } 
}
