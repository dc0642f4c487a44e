/*
 * Color helpers for text labels. The string overloads wrap text in a color tag taken from Colors
 * and close it with "[-]". qualityColor holds eleven Color32 values.
 */
using UnityEngine;

public class ColorKit
{
	/*unity里默认的code写法存在问题*/
    public static Color32[] qualityColor = new Color32[]{new Color32(255, 255, 255, 255), new Color32(36, 209, 000, 255), new Color32(59, 206, 255, 255), 
    new Color32(143, 59, 255, 255), new Color32(255, 53, 252, 255), new Color32(255, 155, 000, 255), 
	new Color32(248, 5, 000, 255), new Color32(248, 5, 000, 255), new Color32(166, 5, 000, 255),
	new Color32(166, 5, 000, 255), new Color32(166, 5, 000, 255)};
    private static string[] Colors = new string[]{"[ffffff]", "[118c0a]", "[00b4ff]", "[c439ff]", "[ff7917]", "[ff0000]", "[424242]", "[D7CB2B]"};

    public static string setLabelColor(string text,int sid,bool isshow)
	{
		// Folds sids 1 to 24 into indices 0 to 4 in a cycle of five, with 5 and 10 to 24 all going
		// to 4, so sid 7 becomes index 1. Any other sid, such as 0, is used unchanged as the index
		// and must lie within 0 to 7.
		if(sid == 1||sid == 6||sid == 11)
		{
				sid = 0;
		}
		else if(sid == 2||sid == 7||sid == 12)
		{
				sid = 1;
		}
		else if(sid == 3||sid == 8||sid == 13)
		{
				sid = 2;
		}
		else if(sid == 4||sid == 9||sid == 14)
		{
				sid = 3;
		}
		else if(sid == 5||sid == 10||sid == 15||sid == 16||sid == 17||sid == 18||sid == 19||sid == 20||sid == 21||sid == 22|| sid == 23||sid == 24)
		{
				sid = 4;
		}
		return Colors[sid] + text + "[-]";
	}
	
	
	public static string strColor(string st,string color,string symbol)
	{
		if(st!=null)
		{
			st=color+st+"[-]"+symbol;
		}
		return st;
	}
	
	public static string strColor(string st,string color)
	{
		if(st!=null)
		{
			st=color+st+"[-]";
		}
		return st;
	}
	
	public static string setLabelColor(string text,UILabelColor type)
	{
		return Colors[(int)type] + text + "[-]";
	}
	
	public static string setLabelColor(string text,int quality)
	{
		// Clamps quality into the Colors range, so -2 becomes 0 and 9 becomes 7.
		if(quality<0)
		{
			quality = 0;		
		}
		else if(quality>Colors.Length-1)
		{
			quality = Colors.Length-1;
		}
		return Colors[quality] + text + "[-]";
	}
}
