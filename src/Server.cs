/*
 * Holds one server-list entry as public string fields filled from JSON keys. It derives from
 * List<Server> so that a JSON array can be read straight into it, which is what the parser does.
 */
using System;
using System.Collections.Generic;


public class Server:List<Server>
{
    public String name = String.Empty;
    public String sid = String.Empty;
    public String is_new = String.Empty;
    public String centerurl = String.Empty;
    public String is_hot = String.Empty;
    public String ext = String.Empty;
    public String loginUrl = String.Empty;
    public String gameUrl = String.Empty;
    public String tongjiUrl = String.Empty;
    public String toString()
    {
		return "name="+name+",sid="+sid+",is_new="+is_new+",centerurl="+centerurl+",is_hot="+is_hot+",ext="+ext+",loginUrl="+loginUrl+",gameUrl="+gameUrl+",tongjiUrl="+tongjiUrl;
    }
}
