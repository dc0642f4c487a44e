using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Named objects and element parsers of a config document. Each child of the root is handed to
/// the parser registered under its element name, or to SampleParser when none is.
/// </summary>
public class XmlContext
{
	private XmlContext parent;
	private Dictionary<string, object> values = new Dictionary<string, object>();
	private static readonly Parser sampleParser = new SampleParser();
	private static readonly Parser staticParser = new StaticParser();

	public XmlContext(XmlContext parent) {
		this.parent = parent;
		values["static"] = staticParser;
	}

	public void set(string name, object value) {
		values[name] = value;
	}

	public object get(string name) {
		object v;
		if (values.TryGetValue(name, out v)) return v;
		return parent == null ? null : parent.get(name);
	}

	public void parse(XmlDocument doc) {
		parse(doc.DocumentElement, null);
	}

	/// <summary>Parses every child element of el; arg is passed on to the parsers.</summary>
	public void parse(XmlElement el, object arg) {
		foreach (XmlNode node in el.ChildNodes) {
			XmlElement child = node as XmlElement;
			if (child == null) continue;
			Parser parser = get(child.Name) as Parser;
			(parser ?? sampleParser).parse(child, this, arg);
		}
	}
}
