/*
 * Runs the invite and share window. init registers with the scene and shows the player's share
 * code, and begin and update each build one WindowInvitItem per entry of
 * ShareManager.shareFriendNums. change routes clicks: 93 sends a typed code, 88 shares, first
 * fetching a share code when the player has none, 94 claims a tier award, and 102 rates the game
 * and reports it while not yet flagged. Requests 1030 carry a leading kind byte (1 fetches a code,
 * 2 claims, 3 checks a code), 1039 reports the rating, and action handles every reply by its event
 * name.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;

public class WindowInvit : NGUI_windowBase, ActionListener {

    public GameObject invitItemPrefabs;
    public Transform invitParents;
    public UILabel initnumLabel;
    public UIInput input;
    /// <summary>
    /// Assigning through the award property also rebuilds the list.
    /// </summary>
    public Award _award = new Award();
    /// <summary>
    /// Channel of the pending share, kept so the share-code reply can share on it.
    /// </summary>
    private string messagetype ;

    /// <summary>
    /// Tier index of the pending claim, read by the getInvitAward reply; -1 until a claim is sent.
    /// </summary>
    private int indexT = -1;

    public Award award
    {
        get { return _award; }
        set
        {
            _award = value;
            update();
        }
    }
    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        initnumLabel.text = Translator.trans("self invitName", Player.self.getShareCode().ToString());
    }

    protected override void begin()
    {
        // Unlike update, begin does not clear existing children first.
        for (int i = 0; i < ShareManager.shareFriendNums.Length; i++)
        {
            GameObject go = (GameObject)GameObject.Instantiate(invitItemPrefabs, invitItemPrefabs.transform.localPosition, invitItemPrefabs.transform.rotation);
            go.transform.parent = invitParents;
            go.transform.localPosition = new Vector3(0f, 0f, 0f);
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.name = i.ToString("D4");
            go.SetActive(true);
            Award award = ShareManager.instance.getAwardByIndex(i);
            Prop[] props = award.getNormalProps();
            if (ShareManager.instance.checkGetShareAward(i))
            {
                // Names are four-digit and zero-padded, so text order matches number order; a
                // claimed tier is renamed to i + 6, so i = 2 becomes 0008 instead of 0002.
                go.name = (11 - (5 - i)).ToString("D4");
            }
            else
            {
                go.name = i.ToString("D4");
            }

            // Passes the tier's props, the invite target, the current invite count, the button
            // command, the tier index and whether the award can be claimed.
            go.GetComponent<WindowInvitItem>().setData(props, ShareManager.shareFriendNums[i], Player.self.getShareFriendNums(), "CMD_WINDOWINVIT_GETAWARD_BUTTON", i, ShareManager.instance.checkShareAward(i));
        }
        // Asks the grid to lay out the new children again.
        invitParents.GetComponent<UIGrid>().repositionNow = true;
    }

    public void update()
    {
        // Clearing first keeps repeated calls from stacking duplicate rows.
        TransformKit.destroyImmediateChilds(invitParents);
        for (int i = 0; i < ShareManager.shareFriendNums.Length; i++)
        {
            GameObject go = (GameObject)GameObject.Instantiate(invitItemPrefabs, invitItemPrefabs.transform.localPosition, invitItemPrefabs.transform.rotation);
            go.transform.parent = invitParents;
            go.transform.localPosition = new Vector3(0f, 0f, 0f);
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.name = i.ToString("D4");
            go.SetActive(true);
            Award award = ShareManager.instance.getAwardByIndex(i);
            Prop[] props = award.getNormalProps();
            if (ShareManager.instance.checkGetShareAward(i))
            {
                go.name = (11 - (5 - i)).ToString("D4");
            }
            else
            {
                go.name = i.ToString("D4");
            }

            go.GetComponent<WindowInvitItem>().setData(props, ShareManager.shareFriendNums[i], Player.self.getShareFriendNums(), "CMD_WINDOWINVIT_GETAWARD_BUTTON", i, ShareManager.instance.checkShareAward(i));
        }
        invitParents.GetComponent<UIGrid>().repositionNow = true;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        QueueTaskManager.removeChangeListener(this);
    }

    public void action(ActionEvent actionEvent)
    {
        string type = (string)actionEvent.action;

        if (type.Equals("getsharenumber"))
        {
            if (actionEvent.isOK() == true)
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
                // The reply holds the share code as a long; once it is stored, sharing continues
                // on the channel saved by the click.
                long sharenum = (long)buffer.readLong();

                Player.self.setShareCode(sharenum);

                shareMessage(messagetype);
            }
            else
            {
                WindowLoadingManager.CloseLoading();
                DataAccessException e = (actionEvent.parameter) as DataAccessException;
                Log.error("saveSystemSetting error" + e.Message, e);
                Alert.show("@alert", e.Message);
            }
        }

        if (type.Equals("sureCompareNum"))
        {
            if (actionEvent.isOK() == true)
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
                int awardId = (int)buffer.readUnsignedShort();
                Award award = (Award)Award.factory.newSample(awardId);
                award.bytesRead(buffer);
                award.award(Player.self, 4);
                // Records the state in ShareManager; the list is not rebuilt here.
                ShareManager.instance.setFriendAwardState();
                string text = Translator.trans("share success") + award.toString();
                Tips.show(text);
            }
            else
            {
                WindowLoadingManager.CloseLoading();
                DataAccessException e = (actionEvent.parameter) as DataAccessException;
                Log.error("saveSystemSetting error" + e.Message, e);
                Alert.show("@alert", e.Message);
            }
        }

        if (type.Equals("getInvitAward"))
        {
            if (actionEvent.isOK() == true)
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
                int awardId = (int)buffer.readUnsignedShort();
                Award award = (Award)Award.factory.newSample(awardId);
                award.bytesRead(buffer);
                award.award(Player.self, 4);
                // Marks the tier from the request, then update rebuilds so its button shows the
                // claimed state.
                ShareManager.instance.setShareAwardState(indexT);
                OpenWardTips(award);
                update();
            }
            else
            {
                WindowLoadingManager.CloseLoading();
                DataAccessException e = (actionEvent.parameter) as DataAccessException;
                Log.error("saveSystemSetting error" + e.Message, e);
                Alert.show("@alert", e.Message);
            }
        }

        if (type.Equals("sendEvaluateEvent"))
        {
            if (actionEvent.isOK())
            {
                // Adds 20 system gold locally and sets the flag, so later 102 clicks skip the
                // report.
                Player.self.inceSystemGold(20);
                Player.self.setEvaluate(true);
            }
            else
            {
                DataAccessException e = (actionEvent.parameter) as DataAccessException;
                Alert.show("@alert", e.Message);
            }
        }
    }

    private void OpenWardTips(Award award)
    {
        Tips.show(award.toString());
    }
    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == 93)
        {
            // Rejects blank text and anything but digits; the pattern alone would accept an empty
            // string, so the Trim test covers that case.
            if (input.label.text.Trim().Equals(string.Empty) || !Regex.IsMatch(input.label.text, "^[0-9]*$"))
            {
                string text = Translator.trans("chatinputErrorOnlyNum");
                Tips.show(text);
                return;
            }
            long invitNum = long.Parse(input.label.text);
            SureCompare(invitNum);
        }
        if (type == 88)
        {
            messagetype = "weixin";
            // A code of 0 means none is stored yet; ShareInvit fetches one and its reply does the
            // share.
            if (Player.self.getShareCode() != 0)
            {
                shareMessage(messagetype);
            }
            else
            {
                ShareInvit();
            }
        }
        if (type == 94)
        {
            NGUI_buttonBase button = source as NGUI_buttonBase;
            // button.data is the tier index that WindowInvitItem.setData puts on an unclaimed
            // tier's button.
            int index = (int)button.data;
            GetInvitAward(index);
        }
        if (type == 102)
        {
            // The rating page opens on every click; the report is sent only while the flag is
            // unset.
            if(!Player.self.getEvaluate())
            {
                sendEvaluateEvent();
            }
            AndroidSDKManager.current.rateGame();
        }
    }

    private void GetInvitAward(int index)
    {
        WindowLoadingManager.OpenLoading();
        indexT = index;
        ByteBuffer _buffer = new ByteBuffer();
        // The payload is kind byte 2 followed by the tier index.
        _buffer.writeByte(2);
        _buffer.writeByte(index);
        ActionEvent action = new ActionEvent(this, "getInvitAward");
        DataAccessHandler.instance.access(TcpManager.connect, 1030, _buffer, action);
    }

    private void SureCompare(long invitNum)
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer _buffer = new ByteBuffer();
        _buffer.writeByte(3);
        // The payload is kind byte 3 followed by the typed code as a long.
        _buffer.writeLong(invitNum);
        ActionEvent action = new ActionEvent(this, "sureCompareNum");
        DataAccessHandler.instance.access(TcpManager.connect, 1030, _buffer, action);
    }

    private void shareMessage(string msgtype)
    {
        // The share text is built from the share code and the server name.
        string url = Translator.trans("sharelanguage", Player.self.getShareCode().ToString(), CacheServerManager.getServerName());
        AndroidSDKManager.current.share(msgtype, url, AndroidSDKManager.SHARE_ADDRESS);
    }

    private void ShareInvit()
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer _buffer = new ByteBuffer();
        // Kind byte 1 alone asks for a share code.
        _buffer.writeByte(1);
        ActionEvent action = new ActionEvent(this, "getsharenumber");
        DataAccessHandler.instance.access(TcpManager.connect, 1030, _buffer, action);
    }

    /// <summary>
    /// Sends message 1039 with the single byte 1; the reply lands in the sendEvaluateEvent branch
    /// of action.
    /// </summary>
    public void sendEvaluateEvent()
    {
        ByteBuffer buffer = new ByteBuffer();
        buffer.writeByte(1);
        ActionEvent action = new ActionEvent(this, "sendEvaluateEvent");
        DataAccessHandler.instance.access(TcpManager.connect, 1039, buffer, action);
    }
}
