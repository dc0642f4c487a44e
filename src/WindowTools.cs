/*
 * Edit-time helper that runs its work once when one of its inspector flags is ticked and then
 * clears the flag. sort walks every descendant and sets each UILabel's z to startIndex minus its
 * visit order, stopping at maxIndex. Example with -100 and -200: labels get -100, -101 and so on
 * down to -200, and any later labels also get -200. setSound adds a ButtonSound to every
 * NGUI_buttonBase that lacks one.
 */
using UnityEngine;

/// <summary>
/// 小工具
/// 当前功能，重新排序.label上的Depth
/// </summary>

[ExecuteInEditMode]
public class WindowTools : MonoBehaviour {

	public bool sorNow = false;
	public int startIndex = -100;
	public int maxIndex = -200;
	private int index = 0;
	public bool setButtonSound = false;
    public void LateUpdate()
    {
    	if(sorNow)
    	{
    		sorNow = false;
			// Labels are only moved outside play mode, but the count is still logged and reset so
			// each run starts at startIndex.
			if( !Application.isPlaying ){
				sort(this.transform);
			}
    		Log.info(this.name+" sort label : "+index+".");
    		index = 0;
    	}
    	if(setButtonSound){
    		setButtonSound = false;
    		setSound(this.transform);
    	}
    }
    
    public void sort(Transform transform)
    {
    	foreach(Transform child in transform)
		{
			if(child.gameObject.GetComponent<UILabel>() != null)
			{
				int i = startIndex - index;
				child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y,(i>maxIndex?i:maxIndex));
				index++;
			}
			sort(child);
		}
    }
    
    public void setSound(Transform transform){
    	foreach(Transform child in transform)
		{
			if(child.gameObject.GetComponent<NGUI_buttonBase>() != null && child.gameObject.GetComponent<ButtonSound>() == null)
			{
				child.gameObject.AddComponent<ButtonSound>();
			}
			setSound(child);
		}
    }
}
