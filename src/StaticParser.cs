using System;
using System.Reflection;
using System.Xml;

/// <summary>
/// Parses &lt;static class="X" field="Y" value=".."/&gt; (or the value as element text) into the
/// static field Y of class X, converted as SampleParser converts sample fields; or
/// &lt;static class="X" method="M" value=".."/&gt; calling the one-argument static method M. When
/// M takes an object, the element's other attributes fill a new one field by field.
/// </summary>
public class StaticParser : Parser
{
	private const BindingFlags FLAGS = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;

	public object parse(XmlElement el, XmlContext context, object arg) {
		Type type = SampleParser.findType(el.GetAttribute("class"));
		if (type == null) throw new Exception("unknown class: " + el.GetAttribute("class"));
		string text = el.HasAttribute("value") ? el.GetAttribute("value") : el.InnerText.Trim();
		if (el.HasAttribute("method")) {
			MethodInfo m = type.GetMethod(el.GetAttribute("method"), FLAGS);
			if (m == null) throw new Exception(type.Name + " has no static method " + el.GetAttribute("method"));
			Type pt = m.GetParameters()[0].ParameterType;
			object a;
			if (el.HasAttribute("value")) {
				a = SampleParser.convert(text, pt);
			} else {
				a = Activator.CreateInstance(pt, true);
				foreach (XmlAttribute at in el.Attributes) {
					if (at.Name != "class" && at.Name != "method") SampleParser.setField(a, at.Name, at.Value);
				}
			}
			return m.Invoke(null, new object[] { a });
		}
		string name = el.GetAttribute("field");
		FieldInfo f = type.GetField(name, FLAGS);
		if (f == null) throw new Exception(type.Name + " has no static field " + name);
		object value = SampleParser.convert(text, f.FieldType);
		f.SetValue(null, value);
		return value;
	}
}
