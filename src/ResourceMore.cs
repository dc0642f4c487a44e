/*
 * Fills a resource detail panel from resourcecell and loads a shop price for each of its item
 * sids. update copies the display fields into resourceItem, then sends one price request (1015,
 * sub-byte 3) per sid. Each reply carries an action name built from its sid. action matches that
 * name against the first three sids in order and fills the store box at the same position.
 * resourcecell must be set before update runs.
 */
using UnityEngine;

public class ResourceMore : MonoBehaviour,IView,ActionListener
{
	public GridResource resourceItem;
	public ChangeAttributeEffect skill;
	public	ResourceCellData resourcecell;
	//销售物品点
	public	StoreBox[] storeBoxs;
	public	NGUI_buttonBase upButton;
	
	//修改上面的显示部分
	private Prop showProp;
	
	public void update()
	{
		resourceItem.headIcon.spriteName = resourcecell.headiconName;
		resourceItem.nameLabel.text = resourcecell.nameStr;
		resourceItem.outputLabel.text = resourcecell.outputStr;
		resourceItem.percentLabel.text = resourcecell.percentStr;
		resourceItem.percentSlider.sliderValue = resourcecell.percentSliderValue;
		for(int i = 0;i < resourcecell.sids.Length;i++)
		{
			showProp = (Prop)Prop.factory.newSample(resourcecell.sids[i]);
			ByteBuffer bb = new ByteBuffer();
			bb.writeByte(3);
			bb.writeShort(resourcecell.sids[i]);
			// The sid is part of the action name because several price requests are in flight at
			// once, and the name is the only way to tell their replies apart.
			ActionEvent ae = new ActionEvent(this,"singlePrice" + resourcecell.sids[i]); 
			DataAccessHandler.instance.access(TcpManager.connect, 1015, bb, ae);
		}
	}
	
	public void action(ActionEvent actionEvent){
		string action = (string)actionEvent.action;
		int price = 0;
		// The sids are compared in order, so if two sids are equal, both replies land in the first
		// matching box. For example, "singlePrice" followed by the sid at position 0 fills
		// storeBoxs[0].
		if(action == "singlePrice" + resourcecell.sids[0])
		{
			if(actionEvent.isOK())
			{
				showProp = (Prop)Prop.factory.newSample(resourcecell.sids[0]);
				ByteBuffer bb = (ByteBuffer)actionEvent.parameter;
				// The reply holds the unit price as one int.
				price = bb.readInt();
				storeBoxs[0].InitShowBox1(showProp,price,0);
			}
			else
			{
				DataAccessException de = actionEvent.parameter as DataAccessException;
				Log.error("Get Shop prop singgle Price error ,error=" + de.Message, de);
				// Each failure is logged. Errors equal to err2 or err3 show under "@error"; any
				// other error shows under a fixed English title.
				if(de.Message.Equals(DataAccessHandler.err2) || de.Message.Equals(DataAccessHandler.err3))
				{
					Alert.show("@error",de.Message);
				}
				else
				{
					Alert.show("Get Shop prop single error",de.Message);
				}
			}
		}
		else if(action == "singlePrice" + resourcecell.sids[1])
		{
			if(actionEvent.isOK())
			{
				showProp = (Prop)Prop.factory.newSample(resourcecell.sids[1]);
				ByteBuffer bb = (ByteBuffer)actionEvent.parameter;
				price = bb.readInt();
				storeBoxs[1].InitShowBox1(showProp,price,1);
			}
			else
			{
				DataAccessException de = actionEvent.parameter as DataAccessException;
				Log.error("Get Shop prop singgle Price error ,error=" + de.Message, de);
				if(de.Message.Equals(DataAccessHandler.err2) || de.Message.Equals(DataAccessHandler.err3))
				{
					Alert.show("@error",de.Message);
				}
				else
				{
					Alert.show("Get Shop prop single error",de.Message);
				}
			}
		}
		else if(action == "singlePrice" + resourcecell.sids[2])
		{
			if(actionEvent.isOK())
			{
				showProp = (Prop)Prop.factory.newSample(resourcecell.sids[2]);
				ByteBuffer bb = (ByteBuffer)actionEvent.parameter;
				price = bb.readInt();
				storeBoxs[2].InitShowBox1(showProp,price,0);
			}
			else
			{
				DataAccessException de = actionEvent.parameter as DataAccessException;
				Log.error("Get Shop prop singgle Price error ,error=" + de.Message, de);
				if(de.Message.Equals(DataAccessHandler.err2) || de.Message.Equals(DataAccessHandler.err3))
				{
					Alert.show("@error",de.Message);
				}
				else
				{
					Alert.show("Get Shop prop single error",de.Message);
				}
			}
		}
	}
}
