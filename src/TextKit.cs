using System;
using System.Text;

/// <summary>
/// Plain (not pattern) text helpers.
/// </summary>
public static class TextKit {

	public static bool isNullOrEmpty(string str) {
		return string.IsNullOrEmpty(str);
	}

	/// <summary>Display length: a character outside ASCII counts 2.</summary>
	public static int getLength(string str) {
		if(str==null) return 0;
		int length=0;
		foreach(char c in str) length+=c>0x7f?2:1;
		return length;
	}

	/// <summary>Replaces the first occurrence only.</summary>
	public static string replace(string text,string oldText,string newText) {
		int i=text.IndexOf(oldText,StringComparison.Ordinal);
		return i<0?text:text.Substring(0,i)+newText+text.Substring(i+oldText.Length);
	}

	/// <summary>Replaces every occurrence, literally.</summary>
	public static string replaceAll(string text,string oldText,string newText) {
		return text.Replace(oldText,newText);
	}

	public static string[] split(string text,string separator) {
		return text.Split(new string[] {separator},StringSplitOptions.None);
	}

	public static string toString(int[] array) {
		if(array==null) return "null";
		StringBuilder sb=new StringBuilder("[");
		for(int i=0;i<array.Length;i++) sb.Append(i>0?",":"").Append(array[i]);
		return sb.Append(']').ToString();
	}
}
