/*
 * Handles chat traffic. Outgoing messages are checked against the mute time and a five-second
 * interval, filtered through KeyWordKit and sent through DataAccessHandler. The local copy is
 * queued only after the server acknowledges it, and incoming chat arrives through transmit and
 * joins the same queue. A timer started by initTimer drains the queue one message per tick into
 * caches capped at 50 entries, then notifies the registered change listeners with
 * ADD_NEW_MSG_CHANGED. The queue, caches and listeners are static, and getInstance returns the one
 * instance that listens for send replies.
 */
using System;
using UnityEngine;

public class MessagePort:ActionListener, TimerListener, TransmitHandler
{
    private TimerEvent timeEvent;

	public MessagePort()
	{
	}

	/// <summary>
	/// Pending messages from both directions wait here until dispMessage takes them; capacity is
	/// Int16.MaxValue (32767).
	/// </summary>
	public static ArrayQueue msgCashQueue = new ArrayQueue(Int16.MaxValue);
    public static readonly int MAX_CACHE = 50;
    public static ArrayListYK worldCache = new ArrayListYK(MAX_CACHE);
    public static ArrayListYK sysCache = new ArrayListYK(MAX_CACHE);
    public static ArrayListYK personalCache = new ArrayListYK(MAX_CACHE);
    public static ArrayListYK gangCache = new ArrayListYK(MAX_CACHE);
    public static ChangeListenerList listenerList = new ChangeListenerList();
    public static readonly int ADD_NEW_MSG_CHANGED = 1;
    /// <summary>
    /// Seconds timestamp of the last acknowledged send, read by the interval rule in checkSend; it
    /// starts at 0.
    /// </summary>
    public static int LAST_SEND_TIME = 0;

	public static void addChangeListener(ChangeListener listener)
	{
		listenerList.addListener(listener);
	}

	public static void removeChangeListener(ChangeListener listener)
	{
		listenerList.removeListener(listener);
	}

	public static void clearListener()
	{
		listenerList.removeListeners();
	}

	/// <summary>
	/// The single instance passed as listener to every send request.
	/// </summary>
	private static readonly MessagePort init = new MessagePort();

	/// <summary>
	/// Channel codes written as the first byte of an outgoing chat request.
	/// </summary>
	public static readonly int PERSONAL = 1;
	public static readonly int WORLD = 2;
	public static readonly int UNION = 3;

	public static MessagePort getInstance()
	{
		return init;
	}

     public void onTimer(TimerEvent e) {
        if (e == timeEvent) {
             dispMessage();
        }
    }

    public void initTimer() {
        // Each tick of this timer moves at most one queued message into the caches.
        timeEvent = new TimerEvent(this, "check", 50);
        TimerCenter.timerCenter.addEvent(timeEvent);
    }

    public void Dispose() {
        TimerCenter.timerCenter.removeEvent(timeEvent);
    }

    public void transmit(Connect connect, ByteBuffer data)
    {
        Message message = new Message();
	    message.bytesRead(data);
	    
	    // The sender name and id on the incoming message are replaced with the local player's
	    // before it is queued.
	    message.setDesc(Player.self.getName());
	    message.setDescId(Player.self.getPid());
	    
        addMessage(message);
    }

    /**
     * 检查消息发送、聊天信息延时间隔
     * @return
     */
    public static bool checkSend()
    {
        int curTime = TimeKit.getSecondTime();
        //是否禁言
        int muteTime = Player.self.getMuteTime() - curTime;
        // For example, a mute ending at 1000 with the current time at 970 puts 30 into the alert.
        if (muteTime > 0) {
            Alert.show("@Send Message error", TextKit.replace(Translator.trans("ban to post"), "x", muteTime + ""));
            return false;
        }
        // For example, a last send at 100 and a current time of 102 shows 3 seconds left; at 105
        // the send is allowed.
        if ((curTime - LAST_SEND_TIME) < 5) {
            Alert.show("@alert", TextKit.replace(Translator.trans("sends time interval too short"), "x", (5 - (curTime - LAST_SEND_TIME)) + ""));
            return false;
        }
        return true;
    }

    /**
     * 发送P2P消息
     * @param desName
     * @param desId
     * @param txt
     */
    public static void sendP2PMessage(string desName, long desId, string txt)
    {
        if (!checkSend()) {
            return;
        }
        // Filtering happens before both the packet and the local copy are built, so both carry the
        // same filtered text.
        txt = KeyWordKit.replaceKeyWords(txt);
        ByteBuffer data = new ByteBuffer();
        // Layout: channel byte, recipient id, text, then an attachment block, which is empty here.
        data.writeByte(PERSONAL);
        data.writeLong(desId);
        data.writeUTF(txt);
        ByteBuffer atts = new ByteBuffer();
        data.writeData(atts.toArray());
        Message message = Message.createP2PMessage(Player.self.getName(), Player.self.getPid(),
                                                   desName, desId, txt);
        ActionEvent actionEvent = new ActionEvent(getInstance(), "sendMsg");
        actionEvent.setTemp(message);
        DataAccessHandler.instance.access(TcpManager.connect, 1011, data, actionEvent);
    }

    /**
     * 发送世界消息
     * @param txt
     */
    public static void sendWorldMessage(string txt)
    {
        if (!checkSend()) {
            return;
        }
        txt = KeyWordKit.replaceKeyWords(txt);

        ByteBuffer data = new ByteBuffer();
        data.writeByte(WORLD);
        data.writeUTF(txt);
        ByteBuffer atts = new ByteBuffer();
        data.writeData(atts.toArray());
        Message message = Message.createWorldMessage(Player.self.getName(), Player.self.getPid(), txt);
        ActionEvent actionEvent = new ActionEvent(getInstance(), "sendMsg");
        actionEvent.setTemp(message);
        DataAccessHandler.instance.access(TcpManager.connect, 1011, data, actionEvent);
    }

    /**
     * 发送战斗纪录连接的世界聊天消息
     * @param txt
     * @param fightLogId
     */
    public static void sendWorldFightLogMessage(string txt, long fightLogId)
    {
        if (!checkSend()) 
        {
            return;
        }
        txt = KeyWordKit.replaceKeyWords(txt);
        ByteBuffer data = new ByteBuffer();
        data.writeByte(WORLD);
        data.writeUTF(txt);
        ByteBuffer atts = new ByteBuffer();
        // The attachment block holds a marker byte 1 followed by the fight log id.
        atts.writeByte(1);
        atts.writeLong(fightLogId);
        data.writeData(atts.toArray());
        Message message = Message.createWorldMessage(Player.self.getName(),
                Player.self.getPid(), txt);
        message.addFightLogId(fightLogId);
        ActionEvent actionEvent = new ActionEvent(getInstance(), "sendMsg");
        actionEvent.setTemp(message);
        DataAccessHandler.instance.access(TcpManager.connect, 1011, data, actionEvent);
    }

    /**
     * 发送军团聊天消息
     * @param txt
     */
    public static void sendUnionMessage(string txt)
    {
        // A union id of 0 means no union; this is checked before checkSend, so the no-union alert
        // appears even within the send interval.
        if (Player.self.getManorBases().getUnionId() == 0) {
            Alert.show("@Send Message error", Translator.trans("chat error,no found union"));
            return;
        }
        if (!checkSend()) {
            return;
        }
        txt = KeyWordKit.replaceKeyWords(txt);
        ByteBuffer data = new ByteBuffer();
        data.writeByte(UNION);
        data.writeUTF(txt);
        ByteBuffer atts = new ByteBuffer();
        data.writeData(atts.toArray());
        Message message = Message.createUnionMessage(Player.self.getName(), Player.self.getPid(), txt);
        ActionEvent actionEvent = new ActionEvent(getInstance(), "sendMsg");
        actionEvent.setTemp(message);
        DataAccessHandler.instance.access(TcpManager.connect,
                1011, data, actionEvent);

    }

    /// <summary>
    /// Maps display types to caches: 4 personal, 3 world, 5 gang, 1 and 2 system; any other type
    /// gets a new empty list that is not stored.
    /// </summary>
    public static ArrayListYK getTypeMessage(int msgType)
    {
        switch (msgType) {
            case 4:
                return personalCache;
            case 3:
                return worldCache;
            case 5:
                return gangCache;
            case 1:
            case 2:
                return sysCache;
            default:
                return new ArrayListYK();
        }
    }

    public static void initDisPlayMessage(Message worlMessage)
    {
        addMsg(worldCache, MAX_CACHE, worlMessage);
    }

    /// <summary>
    /// Handles one message per call: types 1, 2, 4 and 5 go to their own cache and to the world
    /// cache, type 3 only to the world cache, and other types are dropped without any notification.
    /// </summary>
    public void dispMessage()
    {
        if (!msgCashQueue.isEmpty())
        {//当有消息时,
            Message message = (Message)msgCashQueue.remove();
            //switch的作用就是添加消息记录和刷新聊天框
            switch (message.getType())
            {
                case 4:
                    addMsg(personalCache, MAX_CACHE, message);
                    addMsg(worldCache, MAX_CACHE, message);
                    listenerList.change(this, ADD_NEW_MSG_CHANGED, message);
                    break;                                        
                case 3:
                    addMsg(worldCache, MAX_CACHE, message);
                    listenerList.change(this, ADD_NEW_MSG_CHANGED, message);
                    break;
                case 1:
                case 2:
                    addMsg(sysCache, MAX_CACHE, message);
                    addMsg(worldCache, MAX_CACHE, message);
                    listenerList.change(this, ADD_NEW_MSG_CHANGED, message);
                    break;
                case 5:
                    addMsg(gangCache, MAX_CACHE, message);
                    addMsg(worldCache, MAX_CACHE, message);
                    listenerList.change(this, ADD_NEW_MSG_CHANGED, message);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Keeps a rolling window: at capacity the oldest entry at index 0 is removed first, so the
    /// 51st message pushes out the 1st.
    /// </summary>
    private static void addMsg(ArrayListYK list
            , int maxSize, Message msg)
    {
        if (list.size() >= maxSize)
        {
	        list.remove(0);
	    }
        list.add(msg);
    }
    
    public static void addMessage(Message message)
    {
        msgCashQueue.add(message);
    }

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action  ;
        if (action == "sendMsg")
        {
            if (actionEvent.isOK())
            {
                // The interval clock starts only on success, so a failed send doesn't block the
                // next attempt.
                LAST_SEND_TIME = TimeKit.getSecondTime();
                Message m = (Message)actionEvent.getTemp();
                // The sender's own message appears in chat only after the server accepts it.
                addMessage(m);
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Send Message error ,error=" + e.Message, e);
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
    }
}
