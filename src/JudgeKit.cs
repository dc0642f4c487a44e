/*
 * Remembers the last string given to getJudge: a new one is written to both messages with the next
 * index, marks that index in bitSet and returns false, while repeating the last one returns true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class JudgeKit
{
	private JudgeMsg curjudgeStr;
	private JudgeMsg oldjudgeStr;
	private List<JudgeMsg> msgList=new List<JudgeMsg>();
	private int bitSet; //多处引用则该bitSet会将某位更改为1
	private int index;

	public JudgeMsg CurMsg {
		get {
			return this.curjudgeStr;
		}
		set {
			this.curjudgeStr = value;
		}
	}
	public JudgeMsg OldMsg {
		get {
			return this.oldjudgeStr;
		}
		set {
			this.oldjudgeStr = value;
		}
	}
	public void clearKit()
	{
		bitSet=0;
		oldjudgeStr.msg=null;
	}
	
	// bitSet设置，如果为第一次出现返回false 
	public bool getJudge(String str)
	{
		bool b=false;
		if(oldjudgeStr.msg==null||!(oldjudgeStr.msg.Equals(str)))
		{
		curjudgeStr.msg=str;
		curjudgeStr.index=this.index;
		oldjudgeStr.msg=str;
		oldjudgeStr.index=this.index;		
		// The shift uses only the low five bits of index, so index 33 sets bit 1.
		bitSet|=(1 << index);
		index++;
		b=false;
			
		
			
		}
		else if(oldjudgeStr.msg.Equals(str) || ((bitSet>>oldjudgeStr.index & 1)==1))
		{
			b=true;

		}
		
		
		return b;
		
		
	}
}
