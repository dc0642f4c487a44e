/*
 * Shows the player's union activity log and handles leaving the union and replaying logged
 * battles. update requests the union with GET_UNION on port 1016. action parses the reply and
 * stores the Union on the player's manor data and the parent window. showMessage then rebuilds one
 * row per record in reverse array order, decoding each record type's cached bytes into a
 * translated line. Change type 1512 shows the parent's right group A and refreshes. Type 1515
 * sends the chairman to the dissolution window and any other member to an exit confirmation. Type
 * 1526 requests a battle replay on port 1023. When a reply says the player has no union, the
 * alert's NoUnion callback closes the union window.
 */
using UnityEngine;

//联盟消息和成员名单
public class ShowUnionMessage : MonoBehaviour,IView,ActionListener,ChangeListener
{	public WindowUnion fawin;
	public UIGrid gridMsg;
    private Union union;
	
	
	/// <summary>
	/// Holds the replay reply between action() and the scene-load callback, which reads the battle
	/// data from it.
	/// </summary>
	private ByteBuffer _data;
	
	public void update()
	{    
        // union is first filled from local data; the server reply replaces it when it arrives.
        union=Player.self.getManorBases().getUnion();
	   GetUnionMsg();
    }
	public void showMessage()
	{
		foreach(Transform child in gridMsg.transform)
		{
			Destroy (child.gameObject);
		}
		Record[] re=union.getRecordBox().getRecords();
		Record rd=null;
		int begin=re.Length-1;
		int num=0;
		// Records are walked from the last array element back to the first, so the rows appear in
		// reverse array order.
		for (int i=begin; i>=0; i--) {
			WindowUnion_MsgBOX bo = ResourceManager.instance.creatGameObject("scenes/windows/union/WindowUnion_MsgBOX").GetComponent<WindowUnion_MsgBOX>() as WindowUnion_MsgBOX;
			bo.transform.parent = gridMsg.transform;
			bo.transform.localPosition=new Vector3(0f,0f,-10f);
			bo.transform.localScale=new Vector3(1f,1f,1f);
			// Row names are zero-padded by position: 5 becomes "00005", 42 becomes "00042" and 123
			// becomes "00123". While num stays below 1000, the names compare in display order as
			// strings.
			if(num>=100) {
				bo.gameObject.name="00"+num;
			}else if(num<100&&num>=10){
				bo.gameObject.name="000"+num;
			}else{
			bo.gameObject.name="0000"+num;
			}
			num++;
			rd=re[i];
			// Each record type chooses a translation key and its arguments. Types that reach
			// default, such as 22, still get a row with no text set.
			switch (rd.type)
      		{
          		case 1:
					bo.labelName.text=Translator.trans("unionmsg1",rd.name);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    break;
			    case 2:
					bo.labelName.text=Translator.trans("unionmsg2",rd.name);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    break;
				case 3:
					bo.labelName.text=Translator.trans("unionmsg3",rd.name);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    break;
				case 4:
					bo.labelName.text=Translator.trans("unionmsg4",rd.name);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    break;
			    case 5:
					// getDevote yields the resource type code and the amount. The codes match
					// those ShowUnionContributeUI sends, from 0 gold through 5 food.
					int[] a=rd.getDevote(rd);
				    string b=string.Empty;
					switch(a[0])
				    {
						case 1:
							b=Translator.trans("money");
				        	break;
						case 2:
							b=Translator.trans("iron");
				        	break;
						case 3:
							b=Translator.trans("wood");
				        	break;
						case 4:
							b=Translator.trans("leather");
				        	break;
						case 5:
							b=Translator.trans("food");
				        	break;
						case 0:
							b=Translator.trans("gold");
				        	break;
					}
					bo.labelName.text=Translator.trans("unionmsg5",rd.name,StringKit.intToThousand(a[1]),b);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    break;
				case 6:
					int sid=rd.getEffectSid(rd);
				    // If the union's effect box has no effect with this sid, the row keeps no
				    // text. Types 8 and 11 behave the same way.
				    ChangeAttributeEffect effe=union.getEffectBox().getEffect(sid);
				    if(effe!=null)
					{
						bo.labelName.text=Translator.trans("unionmsg6",rd.name,effe.getName());
		  		        bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
					}
				    break;
				case 7:
					bo.labelName.text=Translator.trans("unionmsg7",rd.name);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    break;
				case 8:
					int sid1=rd.getEffectSid(rd);
				    ChangeAttributeEffect effe1=union.getEffectBox().getEffect(sid1);
				    if(effe1!=null)
					{
						bo.labelName.text=Translator.trans("unionmsg8",rd.name,effe1.getName());
		  		        bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
					}
				    break;
				case 9:
					bo.labelName.text=Translator.trans("unionmsg9",rd.name);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    break;
				case 10:
					bo.labelName.text=Translator.trans("unionmsg10",rd.name);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    break;
				case 11:
					int sid2=rd.getEffectSid(rd);
				    ChangeAttributeEffect effe2=union.getEffectBox().getEffect(sid2);
				    if(effe2!=null)
					{
						bo.labelName.text=Translator.trans("unionmsg11",rd.name,effe2.getName());
		  		        bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
					}
				    break;
				case 12:
					bo.labelName.text=Translator.trans("unionmsg12",rd.name);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    break;
				case 13:
				    byte[] data=null;
				    ByteBuffer ds=null;
				    string name=null;
				    int sTime=0;
				 	// Types 13 to 16 share a payload of a UTF name followed by an int time. Types
				 	// 13 and 16 show that time through DateKit.toString.
				 	data=rd.getCacheData();
				    ds=new ByteBuffer(data);
					name=ds.readUTF();
					sTime=ds.readInt();
					bo.labelName.text=Translator.trans("unionmsg13",name,rd.name,DateKit.toString(sTime));
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    break;
				case 14: 
					data=rd.getCacheData();
				    ds=new ByteBuffer(data);
					name=ds.readUTF();
					sTime=ds.readInt();
					bo.labelName.text=Translator.trans("unionmsg14",name,rd.name);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    
				    break;
				case 15:
					 data=rd.getCacheData();
				    ds=new ByteBuffer(data);
					name=ds.readUTF();
					sTime=ds.readInt();
					bo.labelName.text=Translator.trans("unionmsg15",name);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    break;
				case 16:
					data=rd.getCacheData();
				    ds=new ByteBuffer(data);
					name=ds.readUTF();
					sTime=ds.readInt();
					bo.labelName.text=Translator.trans("unionmsg16",name,rd.name,DateKit.toString(sTime));
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
				    break;
				case 17:
					data=rd.getCacheData();
				    ds=new ByteBuffer(data);
				    // Payload: a flag that chooses the "Mail_ZD3" or "Mail_ZD4" wording, a name,
				    // and a long id that is stored on the row along with its command.
				    bool type=ds.readBoolean();
					name=ds.readUTF();
					long id=ds.readLong();
					string zb=null;
					if(type){
					  zb=Translator.trans("Mail_ZD3");
					}else{
					  zb=Translator.trans("Mail_ZD4");
					}
					bo.labelName.text=Translator.trans("unionmsg17",name,rd.name,zb);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
					bo.cmd="CMD_UNION_MSGZB";
					
					bo.data=id;
					break;
				case 18:
					data=rd.getCacheData();
				    ds=new ByteBuffer(data);
					string zbname =ds.readUTF();
					string oldname=ds.readUTF();
					// Payload: two names, an int count, then that many strings joined with commas,
					// so ["a","b"] gives "a,b". The count must be read before the loop.
					int length=ds.readInt();
					string[] typeArr=new string[length];
					string typeValue=string.Empty;
					for (int m = 0; m < length; m++) {
			       		typeArr[m]=ds.readUTF();
					}
					typeValue=string.Join(",",typeArr);
					bo.labelName.text=Translator.trans("unionmsg18",zbname,oldname,typeValue);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
					break;
				case 19: 
					bo.labelName.text=Translator.trans("unionmsg22",rd.name);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
					break;
				case 20: 
					data=rd.getCacheData();
				    ds=new ByteBuffer(data);
					string fromMemberName=ds.readUTF();
					bo.labelName.text=Translator.trans("unionmsg23",rd.name,fromMemberName);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
					break;
				case 21:
					data=rd.getCacheData();
				    ds=new ByteBuffer(data);
					// The three flags choose the template and how many strings follow: one string
					// for keys 25 and 27, two for the other keys. The reads must match the payload
					// exactly, because the fight id is read after them.
					bool attacker = ds.readBoolean();
					bool win = ds.readBoolean();
					bool findNest = ds.readBoolean();
					string Report=null;
					if(attacker){
					    if(win){
					        if(!findNest){
					      		Report=Translator.trans("unionmsg25",ds.readUTF());
       					    }else{
			                    Report=Translator.trans("unionmsg24",ds.readUTF(),ds.readUTF());
	     				    }
					    }else{
		                    Report=Translator.trans("unionmsg28",ds.readUTF(),ds.readUTF());
				        }
					}else{
					   if(win){
					     if(!findNest){
						     Report=Translator.trans("unionmsg27",ds.readUTF());
       					}else{
					      	 Report=Translator.trans("unionmsg26",ds.readUTF(),ds.readUTF());
		     			}
					   }else{
		                  Report=Translator.trans("unionmsg29",ds.readUTF(),ds.readUTF());
				           }
					}
					
					
					// A positive fight id adds the report hint to the text. The id is stored on
					// the row in either case.
					long fightIds=ds.readLong();
					bo.data=fightIds;
					if(fightIds>0)
					{
						Report+=Translator.trans("MailFightReport");
					}

					bo.labelName.text=Report;
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
					bo.cmd="CMD_UNION_MSGZB";
					break;
				
				case 23: 
					data=rd.getCacheData();
				    ds=new ByteBuffer(data);
					// Payload: a member name followed by an int score.
					string memberName=ds.readUTF();
					int integral=ds.readInt();
					bo.labelName.text=Translator.trans("unionmsg30",rd.name,integral.ToString(),memberName);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
					break;
				case 24:
					data=rd.getCacheData();
				    ds=new ByteBuffer(data);
					// Payload: a single string, shown after the record's name.
					string zbDara=ds.readUTF();
					bo.labelName.text=Translator.trans("unionmsg31",rd.name,zbDara);
		  		    bo.labelTime.text=DateKit.getLastTime(rd.time,TimeKit.getSecondTime());
					break;
          		default:
             		break;   
       		}
		}
	   gridMsg.repositionNow=true;
	}
	
	
	
	
	private void GetUnionMsg()
	{

		ByteBuffer Buff = new ByteBuffer ();
		// The GET_UNION reply starts with a membership boolean; when it is true, a union record
		// follows.
		Buff.writeByte(UnionPortDef.GET_UNION);
		ActionEvent e = new ActionEvent(this,"getUnionMessage");
		
		DataAccessHandler.instance.access(TcpManager.connect, 1016,Buff,e);
	}
	
	private void GetAllUnions()
    {
	    ByteBuffer Buff = new ByteBuffer ();
		Buff.writeByte(UnionPortDef.GET_UNIONS);
		ActionEvent e = new ActionEvent(this,"getAllUnion");
		DataAccessHandler.instance.access(TcpManager.connect, 1016,Buff,e);
    }
   	
	private void ExitUnion()
	{
		ByteBuffer Buff = new ByteBuffer ();
		Buff.writeByte(UnionPortDef.EXIT_UNION);
		ActionEvent e = new ActionEvent(this,"EXIT_UNION");
		DataAccessHandler.instance.access(TcpManager.connect, 1016,Buff,e);
	}
	
	public void action(ActionEvent actionEvent)
	{
		string action=(string)actionEvent.action;
		if(action=="getUnionMessage")
		{
			if (actionEvent.isOK()){
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				bool isHasUnion = data.readBoolean ();
				if(isHasUnion){
				   Union fa=new Union();
				   fa.bytesRead(data);
				   Player.self.getManorBases().setUnion(fa,Player.self);
				   fawin.setUnion(fa);
				   union=fa;
				   // showMessage reads the union field that was set just above.
				   showMessage();
				}else{
					// With no union, the stored union is cleared and the alert's NoUnion callback
					// closes the window.
					Player.self.getManorBases().setUnion(null ,Player.self  );
					 Alert.show("@alert",
		     		            	"@The union disbanded",NoUnion);
				}
			} else {
				 var e = actionEvent.parameter as DataAccessException;
				 Debug.Log(e.Message);
				 NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}
		else if(action=="EXIT_UNION")
		{
			if (actionEvent.isOK()){
				
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				// In the exit reply the flag has the opposite sense. False carries a union record
				// and leads to a refresh; true clears the stored union and shows "@exitunion0".
				bool isHasUnion = data.readBoolean ();
				if(!isHasUnion){
				   Union fa=new Union();
				   fa.bytesRead(data);
				   Player.self.getManorBases().setUnion(fa,Player.self);
				   fawin.setUnion(fa);
				   update();
				}else{
					Player.self.getManorBases().setUnion(null ,Player.self  );
					 Alert.show("@alert",
		     		            	"@exitunion0",NoUnion);
				}
			} else {
				 var e = actionEvent.parameter as DataAccessException;
				 Debug.Log(e.Message);
				   NetErrorManager.Instance.NetErrorPrograss(e);
		}
		}
		else if(action=="replayBattle")
		{
			if (actionEvent.isOK()){
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				// The replay reply starts with a validity flag; the rest of the buffer is the
				// battle data.
				bool flag=data.readBoolean();
				if(flag)
				{
  				   // The buffer must be stored before the scene switch, because
  				   // goSceneBattleHandler reads it when it runs.
  				   _data=data;
					SceneManager.run("SceneBattle", goSceneBattleHandler);
				}else{
					Tips.show("@invaild fight id");
				}
			} else {
				 var e = actionEvent.parameter as DataAccessException;
				 Log.error("replayBattle="+e.Message,e);
				 NetErrorManager.Instance.NetErrorPrograss(e);
			}
		}
	}
	
	private void goSceneBattleHandler()
	{
		var sceneBattle=SceneManager.instance.getScene() as SceneBattle;
		FightScene.isReported=true;//统一处理战报
		// setData receives the buffer positioned just after the validity flag.
		sceneBattle.setData(_data);
	    sceneBattle.fightScene.startFight();

	}

	
	private void NoUnion()
	{
		WindowManager.closeWindow (fawin.name , true);
		long unionID = Player.self.getManorBases().getUnionId();
		// The apply window opens only when the player's union id is 0.
		if( unionID==0)
		WindowManager.openWindow("WindowUnion_Apply");

	}
	
	/**
	 * 重放战斗
	 * */
	private void replayBattle(long fightId){
		var Buff = new ByteBuffer ();
		// Replay request on port 1023: a byte 1 followed by the long fight id.
		Buff.writeByte(1);
		Buff.writeLong(fightId);
		ActionEvent e = new ActionEvent(this,"replayBattle");
		DataAccessHandler.instance.access(TcpManager.connect, 1023,Buff,e);	
	}
	#region ChangeListener implementation
	public void change (object source, int type)
	{
		if(type==1512)
		{
			fawin.rightGroup_A.SetActive(true);
			fawin.rightGroup_B.SetActive(false);		
		    update();		
		}
		else if(type==1515)
		{
		    // The chairman check decides between the dissolution window and the exit confirmation;
		    // choosing OK in that confirmation runs ExitUnion.
		    if(union.isChairman(Player.self))//盟主
		    {
		      var fa=WindowManager.openWindow("WindowUnionDissolution")as WindowUnionDissolution;
			  fa.fawin=fawin;
			}
			else
			{
			   Alert.show("@alert",
		     		"@exitunion",ExitUnion,"@ok","@cancle");
			}
		}
		else if(type==1526)
		{	
			// The button's data must hold a boxed long fight id; otherwise the unboxing cast
			// throws.
			long fightId=(long)((NGUI_buttonBase)source).data;
			replayBattle(fightId);
		}
	}
	public void change (object source, int type, int value)
	{
			
	}
	public void change (object source, int type, int v1, int v2)
	{
			
	}
	public void change (object source, int type, int v1, int v2, int v3)
	{
			
	}
	public void change (object source, int type, int v1, long v2, int v3)
	{
			
	}
	public void change (object source, int type, object value)
	{
	}
	
	public void change (object source, int type, object v1, object v2)
	{

	}
	
	public void change (object source, int type, object v1, object v2, object v3)
	{

	}
	#endregion
}
