using UnityEngine;

public class PlayEffectEnd : MonoBehaviour {

	public Animation animation;
	// Use this for initialization
	void Start () {
		// Removes the parent object, not just this one, 1.5 seconds after start.
		GameObject.Destroy ((transform.parent).gameObject, 1.5f);
	}
}
