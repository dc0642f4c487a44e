/*
 * Declares a parser turning an XmlElement, with context and extra argument, into an object.
 */
using System.Xml;

public interface Parser {

	object parse(XmlElement el, XmlContext context,object arg);
}
