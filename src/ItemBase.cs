/*
 * Destroys a list row once its position plus the grandparent panel's offset leaves the min to max
 * range. The range is checked on y when isVscroll is set, otherwise on x. Rows with on set are
 * never removed, and nothing is removed when the grandparent has no UIPanel.
 */
using UnityEngine;

public class ItemBase : MonoBehaviour {
	[HideInInspector]
	public bool on = false;
	public float min = -100;
	public float max = 500;
	public bool isVscroll = true;
	Transform tr;
	Transform panel;
	// Use this for initialization
	void Start () {
		tr = this.transform;
		if(this.transform.parent.parent.GetComponent<UIPanel>()!= null){

			panel = this.transform.parent.parent;
		}else{
			panel = null;

		}
	}
	
	void OnOutside(){
		Destroy(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(panel != null){
			Vector3 pos = tr.localPosition + panel.localPosition;
			if(isVscroll){
				if(pos.y > max || pos.y < min){
					if(!on){
						OnOutside();
					}
				}	
			}
			if(isVscroll == false){
				if(pos.x > max || pos.x < min){
					if(!on){
						OnOutside();
					}
				}	
			}
			
		}
	}
}
