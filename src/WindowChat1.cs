/// <summary>
/// Runs a three-channel chat window (world, union, private). It listens to MessagePort for incoming
/// messages, keeps up to 30 per channel in a list and redraws them into 30 pre-built row objects.
/// It also sends typed text and turns clicks on rows into server requests for a battle replay or a
/// sender profile. init must run first: it indexes the row children by their numeric names and
/// registers the listeners that OnDestroy removes. Button codes arrive through change(source,
/// type), server replies through action, and selectChannel and the static desMessage tie the
/// sending, rendering and channel-switching paths together.
/// </summary>
public class WindowChat1 : NGUI_windowBase, ActionListener
{
	public const int SCENE_MAX = 3;

	private const int WORLD_CHANNEL = 0;

	private const int UNION_CHANNEL = 1;

	private const int PRIVATE_CHANNEL = 2;

	/// <summary>
	/// Indexed by selectChannel (0 world, 1 union, 2 private) to pick the channel icon shown in the
	/// channel sprite.
	/// </summary>
	public static string[] CHANNELSPRITENAMES = new string[3] { "icon_chat_world", "icon_chat_union", "icon_chat_frends" };

	/// <summary>
	/// Scene cycle order used by initIndex and nextScene; _index points into this array.
	/// </summary>
	public static readonly string[] SCENES_NAMES = new string[3] { "SceneCity", "SceneManor", "SceneWorld" };

	/// <summary>
	/// Static, so every instance shares the same private-chat partner. Private sends take their
	/// recipient name and id from it, and ReadCacheMessage overwrites it with the newest private
	/// message sent by someone else.
	/// </summary>
	public static Message desMessage = null;

	private const int ChatMaxSize = 52;

	public MyUICenterOnChild center;

	private int _index;

	public ChatInput chatInput;

	public UnityEngine.GameObject inputBackGround;

	public UnityEngine.GameObject inputLabel;

	public UnityEngine.GameObject nameLabelShow;

	public UILabel nameLabel;

	public UnityEngine.GameObject messageContentObject;

	public UIDraggablePanel draggPanel;

	public UISprite channel;

	public UnityEngine.GameObject parentsMessageObjcet;

	/// <summary>
	/// Per-channel display stores; AddMessage caps each at 30 by dropping the entry at index 0 once
	/// the list is full.
	/// </summary>
	private System.Collections.Generic.List<Message> StorageWorldMessage = new System.Collections.Generic.List<Message>();

	private System.Collections.Generic.List<Message> StorageUnionMessage = new System.Collections.Generic.List<Message>();

	private System.Collections.Generic.List<Message> StoragePrivateMessage = new System.Collections.Generic.List<Message>();

	/// <summary>
	/// Display rows, one per slot 0–29, filled in init from children of parentsMessageObjcet whose
	/// names parse as these indices; in ascending mode slot 0 holds the newest message.
	/// </summary>
	private UnityEngine.GameObject[] MessageObjects = new UnityEngine.GameObject[30];

	/// <summary>
	/// Active channel: 0 world, 1 union, 2 private, compared against these literal values
	/// throughout.
	/// </summary>
	private int selectChannel;

	private TimerEvent timeEvent;

	private Message receiveMesage;

	private Message privateMessage;

	private UnityEngine.GameObject chatPopWindow;

	public UILabel oneMessageLabel;

	/// <summary>
	/// Page counters for ViewHistoryMessage: each call shows the block ending 30*k entries before
	/// the end of the snapshot, then increments k.
	/// </summary>
	private int worldKFlags;

	private int unionKFlags;

	private int privateKFlags;

	private int worldEndPoint;

	private int unionEndPoint;

	private int privateEndPoint;

	/// <summary>
	/// Set once the matching history snapshot has been taken; the snapshot is not refreshed
	/// afterwards, so messages arriving later never enter paging.
	/// </summary>
	private bool isInitWorldMessageList;

	private bool isInitUnionMessageList;

	private bool isInitPrivateMessageList;

	private Message[] worldHisMsg;

	private Message[] unionHisMsg;

	private Message[] privateHisMsg;

	private int messageObjectFlags;

	private UnityEngine.GameObject messageObject;

	/// <summary>
	/// Battle reply buffer kept between the replay response in action and goSceneBattleHandler,
	/// already read past its leading boolean.
	/// </summary>
	private ByteBuffer _data;

	/// <summary>
	/// Sets the private-chat partner and shows its sender name; msg must not be null because getSrc
	/// is called on it.
	/// </summary>
	public void setDesMsg(Message msg)
	{
		desMessage = msg;
		nameLabel.text = desMessage.getSrc();
	}

	/// <summary>
	/// Must run before any message is rendered, because the loop below fills MessageObjects, which
	/// AddMessage and DestoryMessageObjects index directly.
	/// </summary>
	public override void init()
	{
		base.init();
		SceneManager.instance.getScene().addListener(this);
		ManorBases manorBases = Player.self.getManorBases();
		manorBases.getChangeListenerList().addListener(this);
		Player.self.getChangeListenerList().addListener(this);
		MessagePort.addChangeListener(this);
		selectChannel = 0;
		channel.spriteName = CHANNELSPRITENAMES[selectChannel];
		// Each child's name must parse as an integer from 0 to 29; int.Parse throws on anything
		// else, and a larger number falls outside the 30-slot array.
		for (int i = 0; i < parentsMessageObjcet.transform.GetChildCount(); i++)
		{
			messageObjectFlags = int.Parse(parentsMessageObjcet.transform.GetChild(i).gameObject.name);
			messageObject = parentsMessageObjcet.transform.GetChild(i).gameObject;
			MessageObjects[messageObjectFlags] = messageObject;
		}
		oneMessageLabel.lineWidth = 506;
		// Loads the world channel's cached messages, since selectChannel was just set to 0.
		ReadCacheMessage(isAscending: true);
		nameLabelShow.transform.localScale = new UnityEngine.Vector3(0.01f, 0.01f, 0.01f);
		initIndex();
		SceneManagerLayer.Instance.setWindowUIOpen(base.name);
	}

	/// <summary>
	/// Puts the draggable panel back to a fixed position and clip rectangle; called on each channel
	/// switch before the rows are refilled.
	/// </summary>
	public void resetPanel()
	{
		draggPanel.transform.localPosition = new UnityEngine.Vector3(0f, -69.30005f, 0f);
		draggPanel.transform.GetComponent<UIPanel>().clipRange = new UnityEngine.Vector4(263.85f, 318.4f, 552f, 652.8f);
	}

	/// <summary>
	/// Handles a new message from MessagePort. The world view shows every incoming message whatever
	/// its type, the union view takes only type 5 and the private view only type 4; any other
	/// combination is dropped without being stored.
	/// </summary>
	public override void change(object source, int type, object parm)
	{
		string content = string.Empty;
		string str = string.Empty;
		if (source is MessagePort && type == MessagePort.ADD_NEW_MSG_CHANGED)
		{
			Message message = parm as Message;
			int type2 = message.getType();
			receiveMesage = message;
			if (selectChannel == 0)
			{
				content = receiveMesage.getText();
				AddMessage(receiveMesage, content, 0, isAscending: true);
			}
			else if (selectChannel == 1)
			{
				if (type2 == 5)
				{
					str = FirstName("Union", receiveMesage.getSrc(), receiveMesage.getSrcId());
					content = receiveMesage.getText();
					AddMessage(receiveMesage, content, 1, isAscending: true);
				}
			}
			else if (selectChannel == 2 && type2 == 4)
			{
				str = FirstName("Private chat", receiveMesage.getSrc(), receiveMesage.getSrcId());
				content = receiveMesage.getText();
				AddMessage(receiveMesage, content, 2, isAscending: true);
			}
		}
	}

	public void ChangePrivate(bool isChange)
	{
	}

	/// <summary>
	/// Dispatches window button codes: 4000 world, 4001 union, 4002 or 4012 private, 4003 send,
	/// 4009 click on a message row.
	/// </summary>
	public override void change(object source, int type)
	{
		if (type == 4000)
		{
			// Re-selecting the active channel returns early, so its rows are not wiped and
			// reloaded.
			if (selectChannel == 0)
			{
				return;
			}
			if (selectChannel == 1)
			{
				// DestoryMessageObjects clears all three stores, not only the old channel's, so
				// the reload below starts from empty.
				DestoryMessageObjects();
			}
			else if (selectChannel == 2)
			{
				DestoryMessageObjects();
			}
			selectChannel = 0;
			channel.spriteName = CHANNELSPRITENAMES[selectChannel];
			resetPanel();
			ChangePrivate(isChange: false);
			ReadCacheMessage(isAscending: true);
		}
		else if (type == 4001)
		{
			if (selectChannel == 1)
			{
				return;
			}
			if (selectChannel == 0)
			{
				DestoryMessageObjects();
			}
			else if (selectChannel == 2)
			{
				DestoryMessageObjects();
			}
			selectChannel = 1;
			channel.spriteName = CHANNELSPRITENAMES[selectChannel];
			resetPanel();
			ChangePrivate(isChange: false);
			ReadCacheMessage(isAscending: true);
		}
		else if (type == 4002 || type == 4012)
		{
			ButtonClickPrivateChannel();
		}
		else if (type == 4003)
		{
			resetDragPanel();
			string text = null;
			text = chatInput.InputString();
			// Length is weighted by StrLength, where a multi-byte character counts 2. For 100
			// single-byte characters, StrCut(text, 79) keeps 78, because it stops before the
			// character that brings the count to 79.
			if (StrLength(text) > 79)
			{
				text = StrCut(text, 79);
			}
			// Blank or whitespace-only text is never sent. On the private channel nothing is sent
			// either while desMessage is null.
			if (selectChannel == 0)
			{
				if (text.Trim() == string.Empty)
				{
					return;
				}
				MessagePort.sendWorldMessage(text);
			}
			else if (selectChannel == 1)
			{
				if (text.Trim() == string.Empty)
				{
					return;
				}
				MessagePort.sendUnionMessage(text);
			}
			else
			{
				if (selectChannel != 2 || text.Trim() == string.Empty)
				{
					return;
				}
				// The recipient is the sender of desMessage, so private text goes to whoever that
				// message came from.
				if (desMessage != null)
				{
					Message message = desMessage;
					MessagePort.sendP2PMessage(message.getSrc(), message.getSrcId(), text);
				}
			}
		}
		else if (type == 4009)
		{
			// The clicked row carries its Message in the button's data. A positive fight log id
			// marks a battle report and triggers a replay request instead of a profile lookup.
			NGUI_buttonBase nGUI_buttonBase = source as NGUI_buttonBase;
			Message message2 = nGUI_buttonBase.data as Message;
			if (message2 != null && message2.getFightLogId() > 0)
			{
				replayBattle(message2.getFightLogId());
			}
			else
			{
				// No profile lookup is made for system messages (type 2), messages with sender id
				// 0, or the player's own messages, which are matched by name.
				if (message2 == null || message2.getType() == 2 || message2.getSrcId() == 0 || message2.getSrc().Equals(Player.self.getName()) || message2.getType() == 2)
				{
					return;
				}
				// Only the label shows the clicked sender here; desMessage itself is left
				// unchanged.
				nameLabel.text = message2.getSrc();
				ButtonClickNameReturePrivaeChannel(message2);
			}
		}
	}

	/// <summary>
	/// Uses a slightly different fixed position and clip than resetPanel; applied before each send.
	/// </summary>
	private void resetDragPanel()
	{
		draggPanel.transform.localPosition = new UnityEngine.Vector3(0f, -68.8f, -0.2f);
		draggPanel.transform.GetComponent<UIPanel>().clipRange = new UnityEngine.Vector4(263.85f, 317.9f, 552f, 652.8f);
	}

	/// <summary>
	/// Switches to the private channel unless already there, clearing all rows and reloading cached
	/// type-4 messages. The partner label is refreshed only when desMessage is set, and
	/// ReadCacheMessage may then replace desMessage.
	/// </summary>
	public void ButtonClickPrivateChannel()
	{
		if (selectChannel != 2)
		{
			if (selectChannel == 1)
			{
				DestoryMessageObjects();
			}
			else if (selectChannel == 0)
			{
				DestoryMessageObjects();
			}
			selectChannel = 2;
			channel.spriteName = CHANNELSPRITENAMES[selectChannel];
			resetPanel();
			ChangePrivate(isChange: true);
			if (desMessage != null)
			{
				nameLabel.text = desMessage.getSrc();
			}
			ReadCacheMessage(isAscending: true);
		}
	}

	/// <summary>
	/// Requests a short profile for the clicked sender: request code 1020 carrying a byte
	/// sub-command, then the sender id as a long. The clicked Message rides along as the event's
	/// temp object so action can hand it to the profile popup.
	/// </summary>
	private void ButtonClickNameReturePrivaeChannel(Message msg)
	{
		ByteBuffer byteBuffer = new ByteBuffer();
		byteBuffer.writeByte(ShowPlayerPortDef.SHOW_CHAT_SIMPLE);
		byteBuffer.writeLong(msg.getSrcId());
		ActionEvent actionEvent = new ActionEvent(this, "showChatMsg");
		actionEvent.setTemp(msg);
		DataAccessHandler.instance.access(TcpManager.connect, 1020, byteBuffer, actionEvent);
	}

	/// <summary>
	/// Builds the coloured prefix shown before a message's text: a translated channel tag, then the
	/// sender name in green (33cc66) if the sender id is the local player's, otherwise cyan
	/// (66cccc). An unrecognised nameType returns an empty string.
	/// </summary>
	private string FirstName(string nameType, string name, long recPID)
	{
		string str = string.Empty;
		string str2 = string.Empty;
		if (nameType == "World")
		{
			if (recPID == Player.self.getPid())
			{
				str2 = "[33cc66]";
			}
			else
			{
				str2 = "[66cccc]";
			}
			str = ColorKit.strColor(Translator.trans("World") + "   ,", "[ffffff]") + ColorKit.strColor(name, str2, ":");
		}
		else if (nameType == "Union")
		{
			if (recPID == Player.self.getPid())
			{
				str2 = " [33cc66]";
			}
			else
			{
				str2 = " [66cccc]";
			}
			str = ColorKit.strColor(Translator.trans("Union") + "  ,", "[1681d4]") + ColorKit.strColor(name, str2, ":");
		}
		else if (nameType == "Private chat")
		{
			// Only while the private channel is active does an own message show the translated
			// "toprivateName" text built from the name instead of the bare name.
			if (selectChannel == 2)
			{
				if (recPID == Player.self.getPid())
				{
					str2 = "[33cc66]";
					name = Translator.trans("toprivateName", name);
				}
				else
				{
					str2 = "[66cccc]";
				}
				str = ColorKit.strColor(Translator.trans("Private chat") + "   ,", "[c917b6]") + ColorKit.strColor(name, str2, ":");
			}
			else
			{
				if (recPID == Player.self.getPid())
				{
					str2 = "[33cc66]";
				}
				else
				{
					str2 = "[66cccc]";
				}
				str = ColorKit.strColor(Translator.trans("Private chat") + "   ,", "[c917b6]") + ColorKit.strColor(name, str2, ":");
			}
		}
		else if (nameType == "System Message")
		{
			// System messages carry no sender name; only the tag is coloured, with ":" passed as
			// the extra argument.
			str = ColorKit.strColor(Translator.trans("WindowChatSystemMessage") + "   ,", "[eab604]", ":");
		}
		else if (nameType == "MailFightFlags")
		{
			// Battle reports use the world tag whatever channel they are shown in.
			if (recPID == Player.self.getPid())
			{
				str2 = "[33cc66]";
			}
			else
			{
				str2 = "[66cccc]";
			}
			str = ColorKit.strColor(Translator.trans("World") + "  ,", "[ffffff]") + ColorKit.strColor(name, str2, ":");
		}
		return str;
	}

	/// <summary>
	/// Appends rMessage to the store for messageType (0 world, 1 union, 2 private) and redraws
	/// every stored message, not just the new one. contentMessage is not read; each row's text is
	/// rebuilt from its stored Message.
	/// </summary>
	private void AddMessage(Message rMessage, string contentMessage, int messageType, bool isAscending)
	{
		int num = 0;
		string message = string.Empty;
		string content = string.Empty;
		int num2 = 0;
		int num3 = 0;
		switch (messageType)
		{
		case 0:
			// Below 30 entries the store grows. At 30, the new message is added and the oldest
			// removed, so the count stays at 30.
			if (StorageWorldMessage.Count < 30)
			{
				StorageWorldMessage.Add(rMessage);
				num2 = StorageWorldMessage.Count - 1;
				// Walks from newest to oldest. In ascending mode slot = Count - 1 - index, so with
				// 3 messages index 2 lands in slot 0 and index 0 in slot 2.
				while (num2 >= 0)
				{
					// World rows are formatted by type: battle reports in grey with a translated
					// suffix, then type 3 world, 5 union, 4 private and 2 system, each with its
					// own colour. A message of any other type reuses the content left from the
					// previous iteration, which is empty on the first.
					if (StorageWorldMessage[num2].getFightLogId() > 0)
					{
						message = FirstName("MailFightFlags", StorageWorldMessage[num2].getSrc(), StorageWorldMessage[num2].getSrcId());
						content = "[cccccc]" + message + StorageWorldMessage[num2].getText() + "[-]" + Translator.trans("MailFightReport");
					}
					else if (StorageWorldMessage[num2].getType() == 3)
					{
						message = FirstName("World", StorageWorldMessage[num2].getSrc(), StorageWorldMessage[num2].getSrcId());
						content = message + ColorKit.strColor(StorageWorldMessage[num2].getText(), "[ffffff]");
					}
					else if (StorageWorldMessage[num2].getType() == 5)
					{
						message = FirstName("Union", StorageWorldMessage[num2].getSrc(), StorageWorldMessage[num2].getSrcId());
						content = message + ColorKit.strColor(StorageWorldMessage[num2].getText(), "[1681d4]");
					}
					else if (StorageWorldMessage[num2].getType() == 4)
					{
						message = FirstName("Private chat", StorageWorldMessage[num2].getSrc(), StorageWorldMessage[num2].getSrcId());
						content = message + ColorKit.strColor(StorageWorldMessage[num2].getText(), "[c917b6]");
					}
					else if (StorageWorldMessage[num2].getType() == 2)
					{
						message = FirstName("System Message", StorageWorldMessage[num2].getSrc(), StorageWorldMessage[num2].getSrcId());
						content = message + ColorKit.strColor(StorageWorldMessage[num2].getText(), "[eab604]");
					}
					if (isAscending)
					{
						num = StorageWorldMessage.Count - 1 - num2;
					}
					else
					{
						// Descending mode counts from the far end: with 1 stored message the slot
						// is 29 - 1 - 1 - 0 = 27.
						num = 29 - StorageWorldMessage.Count - 1 - num2;
					}
					MessageObjects[num].GetComponent<MessageContent>().InitMessage(StorageWorldMessage[num2], content, 0);
					// Gives the row's label a collider sized to the widget, which NGUI needs for
					// the label to receive touches.
					NGUITools.AddWidgetCollider(MessageObjects[num].GetComponentInChildren<UILabel>().gameObject);
					num2--;
				}
				// Asks the UITable to lay the rows out again now that their content changed.
				parentsMessageObjcet.GetComponent<UITable>().repositionNow = true;
			}
			else
			{
				StorageWorldMessage.Add(rMessage);
				StorageWorldMessage.RemoveAt(0);
				num3 = StorageWorldMessage.Count - 1;
				while (num3 >= 0)
				{
					if (StorageWorldMessage[num3].getFightLogId() > 0)
					{
						message = FirstName("MailFightFlags", StorageWorldMessage[num3].getSrc(), StorageWorldMessage[num3].getSrcId());
						// In the full-store path the grey colour is applied through ColorKit,
						// rather than by raw tags as in the growing path.
						content = ColorKit.strColor(message + StorageWorldMessage[num3].getText(), "[cccccc]") + Translator.trans("MailFightReport");
					}
					else if (StorageWorldMessage[num3].getType() == 3)
					{
						message = FirstName("World", StorageWorldMessage[num3].getSrc(), StorageWorldMessage[num3].getSrcId());
						content = message + ColorKit.strColor(StorageWorldMessage[num3].getText(), "[ffffff]");
					}
					else if (StorageWorldMessage[num3].getType() == 5)
					{
						message = FirstName("Union", StorageWorldMessage[num3].getSrc(), StorageWorldMessage[num3].getSrcId());
						content = message + ColorKit.strColor(StorageWorldMessage[num3].getText(), "[1681d4]");
					}
					else if (StorageWorldMessage[num3].getType() == 4)
					{
						message = FirstName("Private chat", StorageWorldMessage[num3].getSrc(), StorageWorldMessage[num3].getSrcId());
						content = message + ColorKit.strColor(StorageWorldMessage[num3].getText(), "[c917b6]");
					}
					else if (StorageWorldMessage[num3].getType() == 2)
					{
						message = FirstName("System Message", StorageWorldMessage[num3].getSrc(), StorageWorldMessage[num3].getSrcId());
						content = message + ColorKit.strColor(StorageWorldMessage[num3].getText(), "[eab604]");
					}
					if (isAscending)
					{
						num = StorageWorldMessage.Count - 1 - num3;
					}
					else
					{
						num = 29 - StorageWorldMessage.Count - 1 - num3;
					}
					MessageObjects[num].GetComponent<MessageContent>().InitMessage(StorageWorldMessage[num3], content, 0);
					NGUITools.AddWidgetCollider(MessageObjects[num].GetComponentInChildren<UILabel>().gameObject);
					num3--;
				}
				parentsMessageObjcet.GetComponent<UITable>().repositionNow = true;
			}
			break;
		case 1:
			if (StorageUnionMessage.Count < 30)
			{
				StorageUnionMessage.Add(rMessage);
				num2 = StorageUnionMessage.Count - 1;
				while (num2 >= 0)
				{
					if (isAscending)
					{
						num = StorageUnionMessage.Count - 1 - num2;
					}
					else
					{
						num = 29 - StorageUnionMessage.Count - 1 - num2;
					}
					// Union rows show every non-report message with the union prefix; reports get
					// the translated "MailFightFlags" suffix instead.
					if (StorageUnionMessage[num2].getFightLogId() > 0)
					{
						message = FirstName("MailFightFlags", StorageUnionMessage[num2].getSrc(), StorageUnionMessage[num2].getSrcId());
						message = message + StorageUnionMessage[num2].getText() + Translator.trans("MailFightFlags");
					}
					else
					{
						message = FirstName("Union", StorageUnionMessage[num2].getSrc(), StorageUnionMessage[num2].getSrcId());
						message += ColorKit.strColor(StorageUnionMessage[num2].getText(), "[1681d4]");
					}
					MessageObjects[num].GetComponent<MessageContent>().InitMessage(StorageUnionMessage[num2], message, 0);
					if (MessageObjects[num] != null && MessageObjects[num].GetComponentInChildren<UILabel>().gameObject != null)
					{
						NGUITools.AddWidgetCollider(MessageObjects[num].GetComponentInChildren<UILabel>().gameObject);
					}
					num2--;
				}
				parentsMessageObjcet.GetComponent<UITable>().repositionNow = true;
			}
			else
			{
				StorageUnionMessage.Add(rMessage);
				StorageUnionMessage.RemoveAt(0);
				num3 = StorageUnionMessage.Count - 1;
				while (num3 >= 0)
				{
					if (isAscending)
					{
						num = StorageUnionMessage.Count - 1 - num3;
					}
					else
					{
						num = 29 - StorageUnionMessage.Count - 1 - num3;
					}
					if (StorageUnionMessage[num3].getFightLogId() > 0)
					{
						message = FirstName("MailFightFlags", StorageUnionMessage[num3].getSrc(), StorageUnionMessage[num3].getSrcId());
						message = message + StorageUnionMessage[num3].getText() + Translator.trans("MailFightFlags");
					}
					else
					{
						message = FirstName("Union", StorageUnionMessage[num3].getSrc(), StorageUnionMessage[num3].getSrcId());
						message += ColorKit.strColor(StorageUnionMessage[num3].getText(), "[1681d4]");
					}
					MessageObjects[num].GetComponent<MessageContent>().InitMessage(StorageUnionMessage[num3], message, 0);
					if (MessageObjects[num] != null && MessageObjects[num].GetComponentInChildren<UILabel>().gameObject != null)
					{
						NGUITools.AddWidgetCollider(MessageObjects[num].GetComponentInChildren<UILabel>().gameObject);
					}
					num3--;
				}
				parentsMessageObjcet.GetComponent<UITable>().repositionNow = true;
			}
			break;
		case 2:
			if (StoragePrivateMessage.Count < 30)
			{
				StoragePrivateMessage.Add(rMessage);
				int num4 = 0;
				num2 = StoragePrivateMessage.Count - 1;
				while (num2 >= 0)
				{
					if (isAscending)
					{
						num = StoragePrivateMessage.Count - 1 - num2;
					}
					else
					{
						num = 29 - StoragePrivateMessage.Count - 1 - num2;
					}
					// Private rows name the other party. Messages from someone else show their
					// sender name, and the player's own messages show getDesc() as the name.
					if (StoragePrivateMessage[num2].getFightLogId() > 0)
					{
						message = FirstName("MailFightFlags", StoragePrivateMessage[num2].getSrc(), StoragePrivateMessage[num2].getSrcId());
						message = message + StoragePrivateMessage[num2].getText() + Translator.trans("MailFightFlags");
					}
					else if (Player.self.getPid() != StoragePrivateMessage[num2].getSrcId())
					{
						message = FirstName("Private chat", StoragePrivateMessage[num2].getSrc(), StoragePrivateMessage[num2].getSrcId());
						message += ColorKit.strColor(StoragePrivateMessage[num2].getText(), "[c917b6]");
					}
					else
					{
						message = FirstName("Private chat", StoragePrivateMessage[num2].getDesc(), StoragePrivateMessage[num2].getSrcId());
						message += ColorKit.strColor(StoragePrivateMessage[num2].getText(), "[c917b6]");
					}
					// num4 stays 0, so InitMessage always receives 0 in this branch.
					MessageObjects[num].GetComponent<MessageContent>().InitMessage(StoragePrivateMessage[num2], message, num4);
					if (MessageObjects[num] != null && MessageObjects[num].GetComponentInChildren<UILabel>().gameObject != null)
					{
						NGUITools.AddWidgetCollider(MessageObjects[num].GetComponentInChildren<UILabel>().gameObject);
					}
					num2--;
				}
				parentsMessageObjcet.GetComponent<UITable>().repositionNow = true;
			}
			else
			{
				int type = 0;
				StoragePrivateMessage.Add(rMessage);
				StoragePrivateMessage.RemoveAt(0);
				num3 = StoragePrivateMessage.Count - 1;
				while (num3 >= 0)
				{
					type = 0;
					if (isAscending)
					{
						num = StoragePrivateMessage.Count - 1 - num3;
					}
					else
					{
						num = 29 - StoragePrivateMessage.Count - 1 - num3;
					}
					if (StoragePrivateMessage[num3].getFightLogId() > 0)
					{
						message = FirstName("MailFightFlags", StoragePrivateMessage[num3].getSrc(), StoragePrivateMessage[num3].getSrcId());
						message = message + StoragePrivateMessage[num3].getText() + Translator.trans("MailFightFlags");
					}
					else if (Player.self.getPid() != StoragePrivateMessage[num3].getSrcId())
					{
						message = FirstName("Private chat", StoragePrivateMessage[num3].getSrc(), StoragePrivateMessage[num3].getSrcId());
						message += ColorKit.strColor(StoragePrivateMessage[num3].getText(), "[c917b6]");
					}
					else
					{
						// Once the store is full, own messages are labelled with the partner from
						// desMessage and flagged with 1 for InitMessage. Without a partner, the
						// own sender name is shown and the flag stays 0.
						if (desMessage != null)
						{
							message = FirstName("Private chat", desMessage.getSrc(), StoragePrivateMessage[num3].getSrcId());
							type = 1;
						}
						else
						{
							message = FirstName("Private chat", StoragePrivateMessage[num3].getSrc(), StoragePrivateMessage[num3].getSrcId());
						}
						message += ColorKit.strColor(StoragePrivateMessage[num3].getText(), "[c917b6]");
					}
					MessageObjects[num].GetComponent<MessageContent>().InitMessage(StoragePrivateMessage[num3], message, type);
					if (MessageObjects[num] != null && MessageObjects[num].GetComponentInChildren<UILabel>().gameObject != null)
					{
						NGUITools.AddWidgetCollider(MessageObjects[num].GetComponentInChildren<UILabel>().gameObject);
					}
					num3--;
				}
				parentsMessageObjcet.GetComponent<UITable>().repositionNow = true;
			}
			break;
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	/// <summary>
	/// Sets _index to the position of the current scene in SCENES_NAMES; if none matches, _index
	/// keeps its previous value.
	/// </summary>
	public void initIndex()
	{
		for (int i = 0; i < 3; i++)
		{
			if (SceneManager.instance.compareScene(SCENES_NAMES[i]))
			{
				_index = i;
				break;
			}
		}
	}

	/// <summary>
	/// Empties all three stores and blanks every row. Each slot of MessageObjects is dereferenced,
	/// so init must have filled all 30.
	/// </summary>
	public void DestoryMessageObjects()
	{
		StoragePrivateMessage.Clear();
		StorageWorldMessage.Clear();
		StorageUnionMessage.Clear();
		for (int i = 0; i < MessageObjects.Length; i++)
		{
			MessageObjects[i].GetComponent<MessageContent>().InitMessage(null, null, 0);
		}
	}

	/// <summary>
	/// Reloads the active channel from MessagePort's history for its message type (3 world, 5
	/// union, 4 private). At most the last 30 are fed to AddMessage oldest first, so the newest
	/// ends in slot 0; with 45 cached messages, indices 15 to 44 are added. Null entries are
	/// skipped.
	/// </summary>
	public void ReadCacheMessage(bool isAscending)
	{
		Message message = null;
		string content = string.Empty;
		string content2 = string.Empty;
		if (selectChannel == 0)
		{
			// Only this world branch passes isAscending through; the union and private branches
			// always pass true.
			ArrayListYK typeMessage = MessagePort.getTypeMessage(3);
			Message[] array = new Message[typeMessage.size()];
			typeMessage.toArray(array);
			if (array.Length >= 30)
			{
				for (int i = array.Length - 30; i < array.Length; i++)
				{
					message = array[i];
					if (message != null)
					{
						content = message.getText();
						AddMessage(message, content, 0, isAscending);
					}
				}
			}
			else if (array.Length < 30)
			{
				for (int j = 0; j < array.Length; j++)
				{
					message = array[j];
					if (message != null)
					{
						content = message.getText();
						AddMessage(message, content, 0, isAscending);
					}
				}
			}
		}
		else if (selectChannel == 1)
		{
			ArrayListYK typeMessage2 = MessagePort.getTypeMessage(5);
			Message[] array2 = new Message[typeMessage2.size()];
			typeMessage2.toArray(array2);
			if (array2.Length >= 30)
			{
				for (int k = array2.Length - 30; k < array2.Length; k++)
				{
					message = array2[k];
					if (message != null)
					{
						content = message.getText();
						AddMessage(message, content, 1, isAscending: true);
					}
				}
			}
			else if (array2.Length < 30)
			{
				for (int l = 0; l < array2.Length; l++)
				{
					message = array2[l];
					if (message != null)
					{
						content = message.getText();
						AddMessage(message, content, 1, isAscending: true);
					}
				}
			}
		}
		else if (selectChannel == 2)
		{
			ArrayListYK typeMessage3 = MessagePort.getTypeMessage(4);
			Message[] array3 = new Message[typeMessage3.size()];
			typeMessage3.toArray(array3);
			if (array3.Length >= 30)
			{
				for (int m = array3.Length - 30; m < array3.Length; m++)
				{
					message = array3[m];
					if (message != null)
					{
						content = message.getText();
						// Each message from someone else overwrites desMessage, so after the loop
						// it holds the newest such message, which then becomes the private send
						// target.
						if (Player.self.getPid() != message.getSrcId())
						{
							desMessage = message;
						}
						AddMessage(message, content, 2, isAscending: true);
					}
				}
			}
			else if (array3.Length < 30)
			{
				for (int n = 0; n < array3.Length; n++)
				{
					message = array3[n];
					if (message != null)
					{
						content = message.getText();
						if (Player.self.getPid() != message.getSrcId())
						{
							desMessage = message;
						}
						AddMessage(message, content, 2, isAscending: true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Pages backwards through a snapshot of the channel's history, one block of up to 30 per call.
	/// For 75 messages, the first call shows 45–74, the second 15–44 and the third 0–14; later
	/// calls compute a negative end and add nothing.
	/// </summary>
	public void ViewHistoryMessage(bool isAscending)
	{
		Message message = null;
		string content = string.Empty;
		string content2 = string.Empty;
		if (selectChannel == 0)
		{
			ArrayListYK typeMessage = MessagePort.getTypeMessage(3);
			if (!isInitWorldMessageList)
			{
				worldHisMsg = new Message[typeMessage.size()];
				typeMessage.toArray(worldHisMsg);
				worldKFlags = 0;
				isInitWorldMessageList = true;
			}
			// The end index shrinks by 30 for each earlier call on this channel.
			worldEndPoint = worldHisMsg.Length - 30 * worldKFlags;
			if (worldEndPoint >= 30)
			{
				for (int i = worldEndPoint - 30; i < worldEndPoint; i++)
				{
					message = worldHisMsg[i];
					if (message != null)
					{
						content = message.getText();
						AddMessage(message, content, 0, isAscending);
					}
				}
			}
			else if (worldEndPoint < 30)
			{
				for (int j = 0; j < worldEndPoint; j++)
				{
					message = worldHisMsg[j];
					if (message != null)
					{
						content = message.getText();
						AddMessage(message, content, 0, isAscending);
					}
				}
			}
			worldKFlags++;
		}
		else if (selectChannel == 1)
		{
			if (!isInitUnionMessageList)
			{
				ArrayListYK typeMessage2 = MessagePort.getTypeMessage(5);
				unionHisMsg = new Message[typeMessage2.size()];
				typeMessage2.toArray(unionHisMsg);
				unionKFlags = 0;
				isInitUnionMessageList = true;
			}
			unionEndPoint = unionHisMsg.Length - 30 * unionKFlags;
			if (unionEndPoint >= 30)
			{
				for (int k = unionEndPoint - 30; k < unionEndPoint; k++)
				{
					message = unionHisMsg[k];
					if (message != null)
					{
						content = message.getText();
						AddMessage(message, content, 1, isAscending);
					}
				}
			}
			else if (unionEndPoint < 30)
			{
				for (int l = 0; l < unionEndPoint; l++)
				{
					message = unionHisMsg[l];
					if (message != null)
					{
						content = message.getText();
						AddMessage(message, content, 1, isAscending);
					}
				}
			}
			unionKFlags++;
		}
		else if (selectChannel == 2)
		{
			if (!isInitPrivateMessageList)
			{
				ArrayListYK typeMessage3 = MessagePort.getTypeMessage(4);
				privateHisMsg = new Message[typeMessage3.size()];
				typeMessage3.toArray(privateHisMsg);
				privateKFlags = 0;
				isInitPrivateMessageList = true;
			}
			privateEndPoint = privateHisMsg.Length - 30 * privateKFlags;
			if (privateEndPoint >= 30)
			{
				for (int m = privateEndPoint - 30; m < privateEndPoint; m++)
				{
					message = privateHisMsg[m];
					if (message != null)
					{
						content = message.getText();
						AddMessage(message, content, 2, isAscending);
					}
				}
			}
			else if (privateEndPoint < 30)
			{
				for (int n = 0; n < privateEndPoint; n++)
				{
					message = privateHisMsg[n];
					if (message != null)
					{
						content = message.getText();
						AddMessage(message, content, 2, isAscending);
					}
				}
			}
			privateKFlags++;
		}
	}

	public override void update()
	{
		change(null, 0);
		change(null, 2);
	}

	/// <summary>
	/// Advances to the next scene in SCENES_NAMES, wrapping from 2 back to 0.
	/// </summary>
	public void nextScene()
	{
		_index++;
		if (_index >= 3)
		{
			_index = 0;
		}
		SceneManager.run(SCENES_NAMES[_index]);
	}

	/// <summary>
	/// Requests a battle replay: request code 1023 with a leading byte 1, then the fight log id as
	/// a long. The reply is handled in action under "replayBattleShow".
	/// </summary>
	private void replayBattle(long mailUid)
	{
		ByteBuffer byteBuffer = new ByteBuffer();
		byteBuffer.writeByte(1);
		byteBuffer.writeLong(mailUid);
		ActionEvent actionEvent = new ActionEvent(this, "replayBattleShow");
		DataAccessHandler.instance.access(TcpManager.connect, 1023, byteBuffer, actionEvent);
	}

	/// <summary>
	/// Receives server replies by action name. The profile reply must be read in order: a UTF
	/// string, an int, then another UTF string, passed on as union name, fight value and head
	/// style.
	/// </summary>
	public void action(ActionEvent actionEvent)
	{
		string text = (string)actionEvent.action;
		if (text == "showChatMsg")
		{
			if (actionEvent.isOK())
			{
				Message message = (Message)actionEvent.getTemp();
				ByteBuffer byteBuffer = (ByteBuffer)actionEvent.parameter;
				string value = byteBuffer.readUTF();
				int value2 = byteBuffer.readInt();
				string value3 = byteBuffer.readUTF();
				PopRoleMessageWindow(message, value, value2, value3);
			}
			else
			{
				// On failure the parameter is treated as a DataAccessException, then logged and
				// passed to the network error handler.
				DataAccessException error = actionEvent.parameter as DataAccessException;
				Log.error((object)("Get user info error ,error=" + error.Message), error);
				NetErrorManager.Instance.NetErrorPrograss(error);
			}
		}
		else if (text == "replayBattleShow" && actionEvent.isOK())
		{
			ByteBuffer byteBuffer2 = actionEvent.parameter as ByteBuffer;
			// The reply starts with a boolean. When true, the rest of the buffer is the battle
			// data, kept in _data for goSceneBattleHandler once the battle scene loads; when
			// false, a tip is shown.
			if (byteBuffer2.readBoolean())
			{
				_data = byteBuffer2;
				SceneManager.run("SceneBattle", goSceneBattleHandler);
			}
			else
			{
				Tips.show("@invaild fight id");
			}
		}
	}

	/// <summary>
	/// Opens the chat name window and fills it with the message, its sender, the union name, the
	/// fight value passed through StringKit.intToThousand, and the head style.
	/// </summary>
	private void PopRoleMessageWindow(Message age, string unionname, int fightValue, string headStyle)
	{
		WindowChatName windowChatName = WindowManager.openWindow("WindowChatName") as WindowChatName;
		windowChatName.gameObject.SetActive(value: true);
		windowChatName.InitWindowChatName(age, age.getSrc(), unionname, StringKit.intToThousand(fightValue), headStyle);
	}

	private void onTimer(TimerEvent timerEvent)
	{
	}

	/// <summary>
	/// Removes the listeners that init added for manor bases, the player and MessagePort.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		Player.self.getManorBases().getChangeListenerList().removeListener(this);
		Player.self.getChangeListenerList().removeListener(this);
		MessagePort.removeChangeListener(this);
	}

	/// <summary>
	/// Returns the text unchanged when its weighted length is below num; otherwise StrCut trims it.
	/// Unlike the send path, a length of exactly num is cut as well.
	/// </summary>
	private string CutMessage(string messageTxt, int num)
	{
		string result = messageTxt;
		if (StrLength(messageTxt) >= num)
		{
			result = StrCut(messageTxt, num);
		}
		return result;
	}

	/// <summary>
	/// Weighted length: each char counts 1 if Encoding.Default encodes it in at most one byte, else
	/// 2. Under a UTF-8 default, "ab" gives 2 and a single CJK character also gives 2.
	/// </summary>
	public int StrLength(string str)
	{
		int num = 0;
		for (int i = 0; i < str.Length; i++)
		{
			byte[] bytes = System.Text.Encoding.Default.GetBytes(str.Substring(i, 1));
			num = ((bytes.Length <= 1) ? (num + 1) : (num + 2));
		}
		return num;
	}

	/// <summary>
	/// Keeps characters while the running weight stays below length, and drops the character that
	/// reaches it. For length 4 and "abcdef", the count hits 4 at "d", so the result is "abc".
	/// </summary>
	public string StrCut(string str, int length)
	{
		int num = 0;
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < str.Length; i++)
		{
			byte[] array = System.Text.Encoding.Default.GetBytes(str.Substring(i, 1));
			if (array.Length > 1)
			{
				num += 2;
			}
			else
			{
				num++;
			}
			if (num >= length)
			{
				break;
			}
			stringBuilder.Append(str[i]);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Runs once the battle scene has loaded. It clears two static flags on other windows and marks
	/// the fight as a report, then hands _data to the scene with setData before calling startFight.
	/// </summary>
	private void goSceneBattleHandler()
	{
		if (WindowPowCamp.isPowCampBattle)
		{
			WindowPowCamp.isPowCampBattle = false;
		}
		if (WindowMagicDragon.isReOpen)
		{
			WindowMagicDragon.isReOpen = false;
		}
		SceneBattle obj = SceneManager.instance.getScene() as SceneBattle;
		FightScene.isReported = true;
		obj.setData(_data);
		obj.fightScene.startFight();
	}
}
