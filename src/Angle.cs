/*
 * Holds one angle's data (name, quality, type, level, sort, style and effect sids) and applies or
 * withdraws its attribute effects on a ManorBases. addEffect builds one ChangeAttributeEffect per
 * sid through that class's factory, and removeEffect removes by the same sids, so the two act on
 * matching effects.
 */
using UnityEngine;

public class Angle : Sample {
	
	private string  name;
	
	private int     quality;
	
	private int     type;
	
	private int     level;
	
	private int[]   effectSids;
	
	private string  style;
	
	private int 	sort;
	
	public static SampleFactory factory = new SampleFactory();
	
	 
	
	/// <summary>
	/// Each sid gets a fresh effect sample from the factory. An empty effectSids adds nothing.
	/// </summary>
	public void addEffect(ManorBases manorBases){
		ChangeAttributeEffect effect = null;
		for(int i = 0; i < effectSids.Length; i++){
			effect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample(effectSids[i]);
			manorBases.addEffect(effect);
		}
	}
	
	public void removeEffect(ManorBases manorBases){
		for(int i = 0; i < effectSids.Length; i++){
			manorBases.removeEffect(effectSids[i]);
		}
	}
	
	public int getSort(){return sort;}
	
	public string getName(){return name;}
	
	public int getLevel(){return level;}
	
	public int getQuality(){return quality;}
	
	public string getStyle(){return style;}
	
	public int getType(){return type;}
	
	public int[] getEffectSids(){return effectSids;}
}
