/// <summary>
/// Words that names and chat may not hold, found without regard to case.
/// </summary>
public static class KeyWordKit {

	private static readonly string[] KEY_WORDS={"fuck","shit","bitch","admin","gamemaster"};

	/// <summary>The first forbidden word in the text, or null when there is none.</summary>
	public static string isKeyWords(string text) {
		if(string.IsNullOrEmpty(text)) return null;
		foreach(string word in KEY_WORDS) {
			if(text.IndexOf(word,System.StringComparison.OrdinalIgnoreCase)>=0) return word;
		}
		return null;
	}

	/// <summary>The text with each forbidden word turned into as many '*'.</summary>
	public static string replaceKeyWords(string text) {
		if(string.IsNullOrEmpty(text)) return text;
		foreach(string word in KEY_WORDS) {
			int i;
			while((i=text.IndexOf(word,System.StringComparison.OrdinalIgnoreCase))>=0) {
				text=text.Substring(0,i)+new string('*',word.Length)+text.Substring(i+word.Length);
			}
		}
		return text;
	}
}
