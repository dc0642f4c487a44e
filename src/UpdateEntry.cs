/*
 * Holds a name, version, WWWLoader and isADD flag together, with a ToString that prints every
 * field except the loader.
 */
using UnityEngine;

public class UpdateEntry 
{
    internal string name;
    internal string version;
    public WWWLoader loader;
    internal bool isADD;

    public UpdateEntry(string name, string version, WWWLoader loader, bool isADD)
    {
        this.name = name;
        this.version = version;
        this.loader = loader;
        this.isADD = isADD;
    }
    public override string ToString()
    {
        return "[name=" + name + ",version=" + version + ",isADD=" + isADD + "]";
    }
}
