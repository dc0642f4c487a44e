/*
 * Shows one line of the latest chat message in a label: on start it registers with MessagePort and
 * shows the newest cached world-channel message, and afterwards change shows each message
 * MessagePort reports as added. Each message gets a color tag chosen by its kind, a translated
 * channel prefix from FirstName and a width-limited body from StrLength and StrCut. OnDestroy
 * removes the listener so MessagePort stops calling a destroyed component.
 */
using UnityEngine;
using System.Text;

public class ChatFrame : MonoBehaviour, ChangeListener
{
    public UILabel chatMessageShow;
     

    void Start() 
    {
        MessagePort.addChangeListener(this);
        AddCacheMessage();
    }

    void OnDestroy()
    {
        MessagePort.removeChangeListener(this);
    }

    private void AddCacheMessage()
    {
        string StrA = string.Empty;
        string StrB = string.Empty;
        Message msg = null;
        string messageStr = null;
        Message newmessage = null;

        // Only world-channel messages are read from the cache, and only the last one is shown;
        // with none cached the label is left unchanged.
        ArrayListYK worldMessageTypes = MessagePort.getTypeMessage(Message.WORLD);
        Message[] worldMessages = new Message[worldMessageTypes.size()];
        worldMessageTypes.toArray(worldMessages);
        if (worldMessages.Length > 0) {
            newmessage = worldMessages[worldMessages.Length - 1];
        } else {
            return;       
        }
        int type = newmessage.getType();
            
        msg = newmessage;
        // Fight-log messages are tested first, so they get the gray tag whatever their type.
        if(msg.getFightLogId() > 0)	
        {
            StrB = FirstName("MailFightFlags", msg.getSrc(), msg.getSrcId());
            StrA = msg.getText();
            // Color tags use the label's [rrggbb]...[-] markup.
            messageStr = "[cccccc]" + StrB  + StrA + "[-]";
        }
        else if(type == Message.SYSTEM)	
        {
            StrB = FirstName("System Message", msg.getSrc(), msg.getSrcId());
            StrA = msg.getText();
            messageStr= "[eab604]"  + StrB  + StrA + "[-]";
        }else if(type == Message.WORLD){
            StrB = FirstName("World", msg.getSrc(), msg.getSrcId());
            StrA = msg.getText();
            messageStr= "[ffffff]" + StrB  + StrA + "[-]";
        }
        else if(type == Message.UNION_TYPE)
        {
            StrB = FirstName("Union", msg.getSrc(), msg.getSrcId());
            StrA = msg.getText();
            messageStr= "[1681d4]" + StrB  + StrA + "[-]";
        }
        else if(type == Message.PERSONAL)
        {
            StrB = FirstName("Private chat", msg.getSrc(), msg.getSrcId());
            StrA = msg.getText();
            messageStr = "[c917b6]" + StrB  + StrA + "[-]";
        }
        // The width counts the tag markup too; past 73 units the text is cut below 70 units and
        // "..." appended.
        if (StrLength(messageStr) > 73) {
            messageStr = StrCut(messageStr, 70) + "...";
        } else {
            messageStr = messageStr + "...";
        }
        chatMessageShow.text = messageStr;
    }

    /// <summary>
    /// Reacts only to ADD_NEW_MSG_CHANGED from a MessagePort, with the Message passed in parm;
    /// other events are ignored.
    /// </summary>
    public void change(object source, int type, object parm) 
    {
        string StrA = string.Empty;
        string StrB = string.Empty;
        Message msg = null;
        string messageStr = null;
        if(source is MessagePort && type == MessagePort.ADD_NEW_MSG_CHANGED) 
        {
            Message message = parm as Message;
            int MsgType = message.getType();
            
            msg = message;
            if(msg.getFightLogId() > 0)	
            {
                StrB = FirstName("MailFightFlags", msg.getSrc(), msg.getSrcId());
                StrA = msg.getText();
                messageStr = "[cccccc]" + StrB  + StrA + "[-]";
            }
            else if(MsgType == Message.SYSTEM)	
            {
                StrB = FirstName("System Message", msg.getSrc(), msg.getSrcId());
                StrA = msg.getText();
                messageStr= "[eab604]"  + StrB  + StrA + "[-]";
            }else if(MsgType == Message.WORLD){
                StrB = FirstName("World", msg.getSrc(), msg.getSrcId());
                StrA = msg.getText();
                messageStr= "[ffffff]" + StrB  + StrA + "[-]";
            }
            else if(MsgType == Message.UNION_TYPE)
            {
                StrB = FirstName("Union", msg.getSrc(), msg.getSrcId());
                StrA = msg.getText();
                messageStr= "[1681d4]" + StrB  + StrA + "[-]";
            }
            else if(MsgType == Message.PERSONAL)
            {
                StrB = FirstName("Private chat", msg.getSrc(), msg.getSrcId());
                StrA = msg.getText();
                messageStr = "[c917b6]" + StrB  + StrA + "[-]";
            }
            // New messages use wider limits than the cached one: over 76 units is cut below 73.
            if (StrLength(messageStr) > 76) {
                messageStr = StrCut(messageStr, 73) + "...";
            } else {
                messageStr = messageStr + "...";
            }
            chatMessageShow.text = messageStr;
        }
    }

    /// <summary>
    /// Builds the prefix: translated channel name, then the sender name in one color tag when
    /// recPID is the local player's pid and another tag otherwise, then " :". System messages get
    /// only the translated system label, and fight-log messages reuse the World label.
    /// </summary>
    private string FirstName(string nameType, string name, long recPID)
    {
        string StrA = string.Empty;
        string StrB = string.Empty;
        if(nameType == "World")
        {
             
            if(recPID == Player.self.getPid()) 
            {
                StrB = " [33cc66]";
            } 
            else
            {
                StrB = " [66cccc]";
            }
            StrA = Translator.trans("World")  + StrB  + name + "[-]" + " :";
        }
        else if(nameType == "Union")
        {
             
            if(recPID == Player.self.getPid()) 
            {
                StrB = " [33cc66]";
            } 
            else
            {
                StrB = " [66cccc]";
            }
            StrA = Translator.trans("Union")  + StrB  + name + "[-]" + " :";
        }
        else if(nameType == "Private chat")
        {
             
            if(recPID == Player.self.getPid()) 
            {
                StrB = " [33cc66]";
            } 
            else
            {
                StrB = " [66cccc]";
            }
            StrA = Translator.trans("Private chat")  + StrB + name + "[-]" + " :";
        }
        else if(nameType == "System Message")
        {
            StrA = Translator.trans("WindowChatSystemMessage")  + " :";
        }
        else if(nameType == "MailFightFlags")
        {
             
            if(recPID == Player.self.getPid()) 
            {
                StrB = " [33cc66]";
            } 
            else
            {
                StrB = " [66cccc]";
            }
            StrA = Translator.trans("World")  + StrB + name + "[-]" + " :";
        }
        return StrA;
    }

    public int StrLength(string str)
    {
        int count = 0;
        // Measures width in units: a character whose Encoding.Default bytes exceed one counts 2,
        // any other counts 1, so "ab" measures 2.
        for(int i = 0; i < str.Length; i++)
        {
            byte[] bts = Encoding.Default.GetBytes(str.Substring(i, 1));
            if(bts.Length > 1)
                count += 2;
            else
                count++;
        }
        return count;
    }

    public string StrCut(string str, int length)
    {
        int Realllength = 0;
        StringBuilder returnStr = new StringBuilder();
        for (int i = 0; i < str.Length; i++)
        {
            byte[] bts = Encoding.Default.GetBytes(str.Substring(i, 1));
            if (bts.Length > 1)
                Realllength += 2;
            else
                Realllength++;
            // Stops before appending the character that brings the width to length, so the result
            // is always narrower than length; e.g. StrCut("abc", 3) returns "ab".
            if (Realllength >= length)
            {
                break;
            }
            returnStr.Append(str[i]);
        }
        return returnStr.ToString();
    }

    /// <summary>
    /// These overloads belong to ChangeListener and do nothing here.
    /// </summary>
    public void change(object source, int type) 
    {
    }

    public void change(object source, int type, int value1) 
    {
    }

    public void change(object source, int type, int v1, int v2) 
    {
    }

    public void change(object source, int type, int v1, int v2, int v3) 
    {
    }

    public void change(object source, int type, int v1, long v2, int v3) 
    {
    }

    public void change(object source, int type, object v1, object v2) 
    {
    }

    public void change(object source, int type, object v1, object v2, object v3) 
    {
    }
}
