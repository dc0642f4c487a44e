using System;

/// <summary>Parses the goods list body (a JSON array) as ServerParser does the server list.</summary>
public class GoodsParser
{
	public static Good[] parse(String data) {
		try {
			return LitJson.JsonMapper.ToObject<Good>(data).ToArray();
		} catch (Exception e) {
			Log.error("goods json error: " + data, e);
			return null;
		}
	}
}
