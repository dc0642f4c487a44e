using System.Collections.Generic;
using System.Text;

/// <summary>
/// The game's texts by key, from the language file (Resources "Language/cn"): one "key=text" a line,
/// split at the first "=", "#" lines and blank lines skipped, "\n" in a text standing for a line
/// break, and {0}..{4} for the arguments. A key may come with a leading "@", the mark that label
/// and alert texts use for a key; an unknown key is answered with itself.
/// </summary>
public static class Translator {

	private static Dictionary<string,string> texts=new Dictionary<string,string>();

	public static void init(byte[] bytes) {
		Dictionary<string,string> map=new Dictionary<string,string>();
		string all=new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');
		foreach(string raw in all.Split('\n')) {
			string line=raw.TrimEnd('\r');
			int i=line.IndexOf('=');
			if(i<=0||line.StartsWith("#")) continue;
			map[line.Substring(0,i).Trim()]=line.Substring(i+1).Replace("\\n","\n");
		}
		texts=map;
	}

	public static string trans(string key,params object[] args) {
		if(key==null) return null;
		string text;
		if(!texts.TryGetValue(stripMark(key),out text)) text=key;
		for(int i=0;args!=null&&i<args.Length;i++) text=text.Replace("{"+i+"}",args[i]==null?"":args[i].ToString());
		return text;
	}

	private static string stripMark(string key) {
		return key.Length>1&&key[0]=='@'?key.Substring(1):key;
	}
}
