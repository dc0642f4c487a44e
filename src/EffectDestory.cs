/*
 * Runs a spawned effect: it can move along a point path by chained tweens. At start it positions
 * child objects according to a static state shared by every instance. It destroys itself after
 * deadTime seconds.
 */
using UnityEngine;
public class EffectDestory : MonoBehaviour {
	static int state = -1;

	Vector2[] path;
	public Transform local;
	public EffectSetting effectSet;
	public GameObject[] disableObjs;
	public GameObject centerObjs;
	public float deadTime = 2;
	public float speedTime = 0.5f;
	
	public static void setState(int s)
	{
		// Shared by all instances: 7 or 8 gives -1 and anything else gives 1. While it is 1, Start
		// deactivates disableObjs.
		if (s == 7 || s == 8)
		{	state = -1;
		}else {
			state = 1;
		}
	}

	public void initEffect(Vector3[] tarposition){
		path = new Vector2[tarposition.Length];
		if (tarposition.Length > 0) {
						for (int i = 0; i < path.Length; i++) {
								path [i] = new Vector2 (tarposition [i].x, tarposition [i].y);
						}
						// One tween per segment, each delayed by i * speedTime so the segments
						// play back to back. Three points with 0.5 give tweens at 0 s and 0.5 s,
						// and a single point gives none.
						for (int i = 0; i < tarposition.Length-1; i++) {
								iTween.ValueTo (this.gameObject, iTween.Hash ("from", path [i], "to", path [i + 1], "onupdate", "animationUpdate", "delay", i * this.speedTime, "easeType", iTween.EaseType.easeInOutQuart, "time", this.speedTime));
						}
				}
	}
	private void animationUpdate(Vector2 position){
		this.transform.localPosition = new Vector3(position.x,position.y,transform.localPosition.z);
	}
	
	void Start () {
		if (local != null)
			local.localPosition = new Vector3 (0, 234, 0);

		if (effectSet == EffectSetting.Enable) {
			if (centerObjs != null) {
				// Only an effect left of centre (negative x) moves its centre object.
				if (transform.localPosition.x < 0) {
					centerObjs.transform.localPosition = new Vector3 (0, 0.3f, 0);
				}
			}
			if (state == 1) {
				foreach(GameObject go in disableObjs) {
					go.SetActive (false);
				}
			}
		}
		GameObject.Destroy (this.gameObject, deadTime);
	}
}
