/*
 * Magic book production queue; its running and waiting tasks are read as ManaTask, and lookups
 * filter them by magic book sid. getProduceBook collects a book sample from every running task
 * whose time is up, and checkHarvest reports whether any such book exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * 魔法书的队列
 * 则最大1个魔法书队列
 */
public class ManaBookQueue:WaitQueue
{
	public static readonly int  DEFAULT=1;
	public static readonly  int MAX_SIZE=1;
	

	public  int getTypeCount(int bookSid)
	{		
		// The copy is typed ManaTask[], so every task in runArray has to be a ManaTask for toArray
		// to fill it.
		ManaTask[] runArray = new ManaTask[this.runArray.size()];
		this.runArray.toArray(runArray);
			
		int count = 0;
		for (int i = 0; i < runArray.Length; i++) {
			if (runArray [i].getMagicBookSid () == bookSid) {
				count++;
			}
		}
		return count;
	}

	
	public  ManaTask[] getManaTask() {
		ManaTask[] runArray = new ManaTask[this.runArray.size()];
		this.runArray.toArray(runArray);
		
		return runArray;
	}

	public  ManaTask[]  getManaWaitTasks() {
		ManaTask[] waitArray = new ManaTask[this.waitArray.size ()];
		this.waitArray.toArray (waitArray);
		return waitArray;
	}


	/// <summary>
	/// Searches only waiting tasks and returns the first one with that book sid, or null.
	/// </summary>
	public  ManaTask  getManaWaitTaskBySid(int sid) {
		ManaTask[] waitArray = new ManaTask[this.waitArray.size ()];
		this.waitArray.toArray(waitArray);
		
		for (int i = 0; i < waitArray.Length; i++) {
			if (waitArray [i].getMagicBookSid () ==sid ) {
				return waitArray [i];
			}
		}
		return null;
	}
	

	
	public override  Queue.QueueTypeEnum getType ()
	{
		return Queue.QueueTypeEnum.MANABOOK_TYPE;
	}
	
	public  MagicBook[] getProduceBook(ManorBases manorBases, int time, Player player) {
		ManaTask[] runArray = new ManaTask[this.runArray.size()];
		this.runArray.toArray(runArray);
			
		ObjectArray books = new ObjectArray ();
		MagicBook book = null;
		for (int i = runArray.Length-1; i >= 0; i--) {
			book = runArray[i].getProduceBook(manorBases,time,player);
			if(book!=null){
				books.add(book);
			}
		}
		// Null instead of an empty array when nothing has finished; for example, a single running
		// task ending at 200 and checked at time 150 gives null.
		if (books.size () == 0)
			return null;
		MagicBook[] bookArray = new MagicBook[books.size()];
		books.toArray (bookArray);
		return bookArray;
	}
		

	
	public override bool checkHarvest (int time, ManorBases bases, Player player)
	{
		if(bases ==null){return false;}		
		MagicBook[] books = getProduceBook(bases,time,player);
		if(books !=null){
			return true;
		}
		return false;
	}

	public override int getClearCDCost (QueueTask task)
	{				
		return base.getClearCDCost (task);
	}
}
