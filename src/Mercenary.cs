/*
 * Read-only mercenary record of name, level, cost and a fight count held as a string, with a
 * static SampleFactory like other Sample types.
 */
using UnityEngine;

public class Mercenary: Sample
{
	public static SampleFactory factory = new SampleFactory();
	
	/**名字*/
	private string name;
	/**等级*/
	private int level;
	/**战力*/
	private string fightCount;
	/**花费*/
	private int needMoney;
	
	public Mercenary(){}
	
	public string getName()
	{
		return name;
	}
	
	public int getLevel()
	{
		return level;
	}
	
	public string getFightCount()
	{
		return fightCount;
	}
	
	public int getNeedMoney()
	{
		return needMoney;
	}
}
