/*
 * Lets the player pick which union members receive a prop, up to a cap, and sends that list to the
 * server. init registers the window as a scene listener and builds one AllocationMemberBox row per
 * member. setData supplies the cap and the prop sid. Checkbox events from the select-all box and
 * from each row arrive in change, which keeps memberLists in step with the ticked boxes, and the
 * confirm event sends the request. The reply in action lowers the union's prop count by the number
 * of chosen members, refreshes the WindowAllocation window and closes this one.
 */
using UnityEngine;

public class WindowAlloctionMember :NGUI_windowBase,ActionListener,ChangeListener {

    public UILabel allcoationDescLabel;
    public Transform allSelectRoot;
    public UICheckbox selectCheck;
    public Transform activeParent;

    /// <summary>
    /// Snapshot of the union's members taken in ApplyMembers; select-all copies from it, and its
    /// length is checked against conditions.
    /// </summary>
    private Member[] unionmembers;
    private int propsid;
    private Union union;

    /// <summary>
    /// Maximum number of members that may be selected; setData overwrites the default of 2, and
    /// change rejects any selection that would pass it.
    /// </summary>
    public int conditions = 2;
    /// <summary>
    /// Members currently ticked, in the order they were ticked. This list is the payload of the
    /// allocation request, and its Count is the amount deducted on success.
    /// </summary>
    private System.Collections.Generic.List<Member> memberLists = new System.Collections.Generic.List<Member>();

    public override void init()
    {
        base.init();
        // Registering with the scene is what makes change receive the checkbox and button events;
        // destroy removes the registration.
        SceneManager.instance.getScene().addListener(this);
        ApplyMembers();
    }

    public void setData(int memberNums,int propSid)
    {
        conditions = memberNums;
        propsid=propSid;
        allcoationDescLabel.text = Translator.trans("WindowUnion_Allocation_desc", conditions.ToString());
        // Kept for action, which calls decrProp on this union after a successful reply.
        union = Player.self.getManorBases().getUnion();
    }

    public void ApplyMembers()
    {
        // Reads the union afresh instead of the field, so it does not depend on setData having
        // run. With no union nothing is built and unionmembers stays null.
        Union union = Player.self.getManorBases().getUnion();
        if(union!=null)
        {
            int len = union.getMemberBox().getMembers().size();
            // The array is sized to the member count first so toArray can fill it in place.
            unionmembers = new Member[len];
            union.getMemberBox().getMembers().toArray(unionmembers);
            ShowActivingBox(unionmembers);
        }
    }

    //全选
    void CheckSelectAll(bool istrue)
    {
        // Select-all replaces the selection with every member in member order; unselect empties
        // it. In both cases each row checkbox is then set to match.
        if (istrue)
        {
           
            memberLists.Clear();
            for (int i=0; i < unionmembers.Length; i++)
                memberLists.Add(unionmembers[i]);
        }
        else
        {
            memberLists.Clear();
        }
        foreach (Transform child in allSelectRoot)
            child.GetComponent<UICheckbox>().isChecked= istrue;
    }

    void ApplyAllocationMsg()
    {      
        WindowLoadingManager.OpenLoading();
        ByteBuffer buff = new ByteBuffer();
        // Request layout is a leading byte of 20, the prop sid as a short and the member count as
        // a short, followed by a UTF name and a long pid per member. For example, two selected
        // members give byte, short, short 2, then two name/pid pairs.
        buff.writeByte(20);
        buff.writeShort(propsid);
        buff.writeShort(memberLists.Count);
        // With nothing selected the request is not sent; change already blocks this case before
        // calling.
        if(memberLists.Count==0)
        {         
        return;
        }
        for (int i = 0; i < memberLists.Count;i++ )
        {
            buff.writeUTF(memberLists[i].getName());
            buff.writeLong(memberLists[i].getPid());
        }
       
        // The action name routes the reply to the applyallocationmsg branch of action.
        ActionEvent action = new ActionEvent(this, "applyallocationmsg");

        DataAccessHandler.instance.access(TcpManager.connect, MessageDef.UNION, buff, action);

    }


    public override void change(object source, int type)
    {
        switch (type)
        {
            case NGUITools.CHANGE_CECK:
                // Select-all is refused when the union has more members than the cap. For example,
                // 12 members with conditions 10 shows the exceed tip and unticks the box, while 8
                // members selects all 8.
                if (selectCheck.isChecked)
                {
                    //判断是否可以全选，如果全选会超出规定人数
                    if (unionmembers.Length > conditions)
                    {
                        Tips.show("@WinowAllocation_Exceed");
                        selectCheck.isChecked = false;
                        return;
                    }                    
                    CheckSelectAll(true);
                }
                else
                {
                    CheckSelectAll(false);
                }
                break;
            case NGUITools.CHANGE_SELECT:
                // Confirming with nothing selected only shows a tip.
                if(memberLists.Count==0)
                {
                    Tips.show("@WinowAllocation_NoSelect");
                    return;
                }
                ApplyAllocationMsg();
              
                break;
            case NGUITools.CHANGE_ALLOCATION_SELECT:
                // Each row button carries an AllocationMsg in data, holding that row's checkbox
                // and member.
                NGUI_buttonBase single_btn = (NGUI_buttonBase)source;
                AllocationMsg allocationMsgCheck = new AllocationMsg();
                allocationMsgCheck = (AllocationMsg)single_btn.data;
               //单个成员选中状态
                if (allocationMsgCheck.checkSelect.isChecked)
                {
                    // A member is added only when absent, so memberLists holds no duplicates. Once
                    // Count reaches conditions the new tick is undone and a tip is shown; with
                    // conditions 3 and three members chosen, a fourth box is unticked.
                    if (!memberLists.Contains(allocationMsgCheck.member))
                    {
                        if (memberLists.Count < conditions)
                        {
                            memberLists.Add(allocationMsgCheck.member);
                        }
                        else
                        {
                            Tips.show("@WinowAllocation_Exceed");
                            allocationMsgCheck.checkSelect.isChecked = false;
                        }             
                    }
                   
                }
                //如果单击取消状态
                else
                {
                    // Unticking removes the member if present. Because of the duplicate check
                    // above, the first match found by IndexOf is the only one.
                    if (memberLists.Contains(allocationMsgCheck.member))
                    {
                        int remveindex = memberLists.IndexOf(allocationMsgCheck.member);
                        memberLists.RemoveAt(remveindex);
                    }
                }

                break;
  
        }
    }

    public void action(ActionEvent actionEvent) 
    {
        string type = (string)actionEvent.action;
        if (type == "applyallocationmsg")
        {
            if (actionEvent.isOK())
            {
                // Loading is closed only when the transport succeeded. A result byte of 0 means
                // the server accepted the allocation.
                WindowLoadingManager.CloseLoading();
                ByteBuffer buff = (ByteBuffer)actionEvent.parameter;
                int result = buff.readByte();
                if (result == 0)
                {
                    Tips.show("@WindowAllocationsucces"); 
                    // The union's count of this prop drops by one per selected member.
                    union.decrProp(propsid, memberLists.Count);

                    WindowAllocation window = WindowManager.getWindow("WindowAllocation") as WindowAllocation;
                    //获取 WindowAllocation 选中的所有成员后，更新数据;
                    window.ApplyGiftPacks();
                    //关闭窗口
                    WindowManager.closeWindow(name, true);
                }
                else
                {
                    // A non-zero result becomes a translation key by appending the code, so result
                    // 3 shows @WindowAllocationError3.
                    string msg ="@WindowAllocationError"+ result;
                    Tips.show(msg);
                }

            }
            else
            {
                // Transport failures are logged and passed to NetErrorManager; the result byte is
                // not read.
                DataAccessException bbe = actionEvent.parameter as DataAccessException;
                Log.error("Get user info error ,error=" + bbe.Message, bbe);
                NetErrorManager.Instance.NetErrorPrograss(bbe);
            }
        }
    }

    public void ShowActivingBox(Member[] members)
    {
        // Children are destroyed from the last index down with DestroyImmediate, so the child
        // count shrinks at once and the remaining indices stay valid.
        for (int c = allSelectRoot.childCount - 1; c >= 0; c--)
            GameObject.DestroyImmediate(allSelectRoot.GetChild(c).gameObject);
        allSelectRoot.gameObject.SetActive(true);
        if (members.Length > 0)
        {
            for (int i = 0; i < members.Length; i++)
            {
                AllocationMemberBox box = ResourceManager.instance.creatGameObject(ResourceManager.SCENES_PATH + "windows/union/AllocationMemberBox").GetComponent<AllocationMemberBox>();
                box.transform.parent = allSelectRoot;
                box.transform.localScale = Vector3.one;
                box.transform.localPosition = new Vector3(0, 0, -10);
                // Names count down from the member count: with 6 members the rows are named 000006
                // through 000001. Zero-padding to six digits keeps name order equal to numeric
                // order.
                box.name = (members.Length-i).ToString("D6");
                box.setData(members [i],members [i].getName ());
            }
        }
        // Asks the UITable to lay out the newly created rows.
        allSelectRoot.GetComponent<UITable>().repositionNow = true;
    }

    public override void destroy()
	{
        base.destroy();
        // Unregisters from the scene so events stop reaching this window once it is destroyed.
        SceneManager.instance.getScene().removeListener(this);
    }
}
