using System;
using System.Reflection;
using System.Xml;

/// <summary>
/// Parses &lt;ClassName sid=".." field="value" ...&gt; into a new sample of that class: attributes
/// and &lt;field&gt;text&lt;/field&gt; children set the fields of the same name, and the sample is
/// registered in the nearest static "factory" of its class.
/// </summary>
public class SampleParser : Parser
{
	public object parse(XmlElement el, XmlContext context, object arg) {
		Type type = findType(el.Name);
		if (type == null) throw new Exception("unknown sample class: " + el.Name);
		Sample sample = (Sample)Activator.CreateInstance(type, true);
		sample.setSid(int.Parse(el.GetAttribute("sid")));
		foreach (XmlAttribute a in el.Attributes) {
			if (a.Name != "sid") setField(sample, a.Name, a.Value);
		}
		foreach (XmlNode node in el.ChildNodes) {
			if (node is XmlElement) setField(sample, node.Name, node.InnerText.Trim());
		}
		FieldInfo f = type.GetField("factory", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
		((SampleFactory)f.GetValue(null)).register(sample);
		return sample;
	}

	public static Type findType(string name) {
		return typeof(Sample).Assembly.GetType(name);
	}

	public static void setField(object target, string name, string text) {
		Type type = target.GetType();
		FieldInfo f = null;
		for (Type t = type; t != null && f == null; t = t.BaseType) {
			f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
		}
		if (f == null) throw new Exception(type.Name + " has no field " + name);
		f.SetValue(target, convert(text, f.FieldType));
	}

	/// <summary>
	/// Text to a value: numbers, bools, strings, enums by name or number, arrays as ',' lists,
	/// arrays of arrays as ';' lists of ',' lists, and a third level split by '|'.
	/// </summary>
	public static object convert(string text, Type type) {
		if (type == typeof(string)) return text;
		if (type.IsArray) {
			Type et = type.GetElementType();
			char sep = !et.IsArray ? ',' : et.GetElementType().IsArray ? '|' : ';';
			string[] parts = text.Length == 0 ? new string[0] : text.Split(sep);
			Array arr = Array.CreateInstance(et, parts.Length);
			for (int i = 0; i < parts.Length; i++) arr.SetValue(convert(parts[i].Trim(), et), i);
			return arr;
		}
		if (type.IsEnum) return Enum.Parse(type, text, true);
		if (type == typeof(bool)) return text == "1" || text.ToLower() == "true";
		if (typeof(Sample).IsAssignableFrom(type)) {
			FieldInfo f = type.GetField("factory", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
			return ((SampleFactory)f.GetValue(null)).newSample(int.Parse(text));
		}
		return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
	}
}
