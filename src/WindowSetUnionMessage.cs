/*
 * Edits the union declaration. On confirm the input text is checked locally by
 * union.checkUpdateDeclaration, and a non-zero result shows a translated error and stops.
 * Otherwise the text is sent to the server. The reply re-reads the union from the response, and on
 * success the parent WindowUnion is refreshed through fawindow and this window closes.
 */
using UnityEngine;

public class WindowSetUnionMessage : NGUI_windowBase, ActionListener
{
    /// <summary>
    /// Parent window refreshed by Success; a successful reply dereferences it, so it must be set
    /// before the request goes out.
    /// </summary>
    public WindowUnion fawindow;
    public Union union;
    public UIInput unionMessage;
    private TextValidity textValidity = new TextValidity();
    public override void init()
    {
        base.init();
        this.union = Player.self.getManorBases().getUnion();
        // Scene registration routes the confirm event to change.
        SceneManager.instance.getScene().addListener(this);
    }

    public override void change(object source, int type)
    {
        base.change(source, type);
            switch (type)
            {
                case NGUITools.CHANGE_CONFIRM://确认
                    {
                        Union union = Player.self.getManorBases().getUnion();
                        // Result 0 means the text passed. Code 2 is shown with
                        // Union.MAX_DECLARATION filled in; any other code maps to the key message
                        // error plus the code, so 3 gives message error3.
                        int result = union.checkUpdateDeclaration(textValidity, unionMessage.label.text);
                        if (result != 0)
                        {
                            if (result == 2)
                            {
                                Tips.show(Translator.trans("message error2", Union.MAX_DECLARATION.ToString()));
                            }
                            else
                            {
                                Tips.show(Translator.trans("message error" + result));
                            }
                            return;
                        }
                        //发送协议
                        SetUnionMessage(unionMessage.label.text);
                    }
                    break;
            }
    }

    /**
     * 发送修改公会宣言协议
     * @param message
     */
    private void SetUnionMessage(string message)
    {
        ByteBuffer requestParam = new ByteBuffer();
        // Request layout is the UPDATE_DECLARATION byte followed by the new text as UTF.
        requestParam.writeByte(UnionPortDef.UPDATE_DECLARATION);
        requestParam.writeUTF(message);
        ActionEvent action = new ActionEvent(this,"UPDATE_DECLARATION");
        action.setTemp(message);
        DataAccessHandler.instance.access(TcpManager.connect, MessageDef.UNION, requestParam, action);

    }
    public void action(ActionEvent actionEvent)
    {
        string type = (string)actionEvent.action;
        if (type == "UPDATE_DECLARATION")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer buff = actionEvent.parameter as ByteBuffer;
                // The result byte is read first, and the rest of the buffer is then parsed as
                // union data whatever the result. When the player has no union yet, a new one is
                // created from the buffer and stored.
                int result = buff.readUnsignedByte();
                Union union = Player.self.getManorBases().getUnion();
                if (union == null)
                {
                    union = new Union();
                    union.bytesRead(buff);
                    Player.self.getManorBases().setUnion(union, Player.self);
                }
                else
                {
                    union.bytesRead(buff);
                }
                // The union has already been updated at this point, so an error alert still leaves
                // the re-read union in place.
                if (result != 0)
                {
                    Alert.show("@error", "@message error" + result);
                    return;
                }
                Success();
            }
            else
            {
                DataAccessException bbe = actionEvent.parameter as DataAccessException;
                Debug.Log(bbe.Message);
                NetErrorManager.Instance.NetErrorPrograss(bbe);
            }
        }
    }

    private void Success()
    {
        fawindow.update();
        WindowManager.closeWindow(name, true);
    }
}
