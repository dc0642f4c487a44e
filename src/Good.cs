using System;
using System.Collections.Generic;

/// <summary>
/// A top-up offer from the goods list JSON. Like Server it derives from List&lt;Good&gt; so LitJson
/// maps a JSON array straight into it; values are strings as the list sends them.
/// </summary>
public class Good : List<Good>
{
	public String id = String.Empty;
	public String name = String.Empty;
	public String price = String.Empty;
	public String gold = String.Empty;
	public String desc = String.Empty;
	public String icon = String.Empty;
}
