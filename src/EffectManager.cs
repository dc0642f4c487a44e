/*
 * A lazily created singleton. It instantiates one of two named effect prefabs under a parent and
 * names the object after the effect; any other name creates nothing.
 */
using UnityEngine;

public class EffectManager {
	private static EffectManager instance;

	public static EffectManager Instance {
		get {
			if (instance == null)
				instance = new EffectManager ();
			return instance;
		}
	}

	public void addEffect(Transform parent,string effectName){
		GameObject effectObj = null;
		switch (effectName) {
		case "activeEffect":
			effectObj = ResourceManager.instance.creatGameObject("Effect/Active/activeEffect");
			effectObj.name = "activeEffect";
			setObj(effectObj,parent);
			break;
		case "surroundEffect":
			effectObj = ResourceManager.instance.creatGameObject("UI/Surroundeffect/Surroundeffect_4");
			effectObj.name = "surroundEffect";
			setObj(effectObj,parent);
			break;
		default:
			break;
		}
		
	}

	/// <summary>
	/// The parent is set before the local scale and position, so 0.8 scale and z -20 are measured
	/// in the parent's space.
	/// </summary>
	private void setObj(GameObject setObj,Transform parent){
		setObj.transform.parent = parent;
		setObj.transform.localScale = new Vector3 (0.8f, 0.8f,1);
		setObj.transform.localPosition = new Vector3 (0, 0,-20);
	}
}
