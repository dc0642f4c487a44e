/*
 * Pairs a source object with an integer type, as stored by MessageQueue.
 */
using UnityEngine;

class MessageVO
{

    public  object source;
    public int type;

    internal MessageVO( object source,int type)
    {
        this.source = source;
        this.type = type;
    }
}
