/*
 * Holds attribute-changing effects read from the stream. Each effect is created by the effect
 * factory from its sid and then filled by its own bytesRead. Callers fetch one effect by sid, all
 * of them, or the summed percent bonus that applies.
 */
using UnityEngine;

public class EffectBox{

	private ObjectArray effectList = new ObjectArray();
	
	public object bytesRead(ByteBuffer data){
		effectList.clear ();
		int size = data.readUnsignedByte ();
		int sid = 0;
		ChangeAttributeEffect effect = null;
		for (int i = 0; i < size; i++)
		{
			sid = data.readUnsignedShort();
			// The sid comes before each effect's body, so the factory picks the sample before its
			// remaining fields are read.
			effect = (ChangeAttributeEffect)ChangeAttributeEffect.factory.newSample(sid);
			effect.bytesRead(data);
			effectList.add(effect);
		}
		return this;
	}
	
	public ChangeAttributeEffect getEffect(int sid){
		ChangeAttributeEffect[] effects = new ChangeAttributeEffect[effectList.size()];
		effectList.toArray (effects);
		for (int i = 0; i < effects.Length; i++) {
			if(effects[i].getSid() == sid){
				return effects[i];
			}
		}
		return null;
	}

	public ChangeAttributeEffect[] getAllEffect(){
		ChangeAttributeEffect[] effects = new ChangeAttributeEffect[effectList.size()];
		effectList.toArray (effects);
		return effects;
	}

	/// <summary>
	/// 获取在对应的兵种战力的加成
	/// </summary>
	public double getValueForAbility(int attributeType, int soldierType, int quality){
		double addValue = 0;
		ChangeAttributeEffect[] effects = new ChangeAttributeEffect[effectList.size()];
		effectList.toArray (effects);
		ChangeAttributeEffect effct = null;
		for (int i = effects.Length-1; i >= 0; i--) {
			effct = effects[i];
			// Only effects that pass checkUse for a normal attack with the percent kind and the
			// given attribute, soldier type and quality are counted; their values add up, e.g. 0.1
			// and 0.05 give 0.15.
			if(effct.checkUse(attributeType, soldierType, FightScene.NORMAL, FightScene.ATTACK, ChangeAttributeEffect.PERCENT,quality)){
				addValue += effct.getValue();
			}
		}
		return addValue;
	}
}
