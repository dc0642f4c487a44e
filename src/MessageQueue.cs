/*
 * Keeps MessageVO items in a list and hands them back last-in, first-out; pop returns null when
 * the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

class MessageQueue
{
    private List<MessageVO> _queue = new List<MessageVO>();

    public MessageQueue()
    {
    }

    public MessageVO pop()
    {
        MessageVO temp = null;
        if (_queue.Count > 0)
        {
            temp = _queue[_queue.Count -1];
            // Remove deletes the first equal entry, which is this one unless the same instance
            // also sits earlier in the list.
            _queue.Remove(temp);
        }
        return temp;
    }

    public void push(MessageVO msg)
    {
        _queue.Add(msg);
    }
}
