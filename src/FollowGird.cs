/*
 * Moves this object to the NGUI mouse position plus the offset each frame. When the left button is
 * released, it sends cmd to the current scene, with itself as the source, and then destroys
 * itself.
 */
using UnityEngine;

public class FollowGird : MonoBehaviour {
	
	
	private float offx;
	private float offy;

	public object data;
	
	public ButtonCommand cmd = ButtonCommand.CMD_ICON_DRAG_OVER;
	
	public void Update()
	{
		Vector2 pos = MouseKit.getNGUIMouse();
		float x = pos.x + offx;
		float y = pos.y + offy;
		Debug.Log(x+"______"+y);
		float z = this.transform.localPosition.z;
		this.transform.localPosition = new Vector3(x,y,z);
		if(!Input.GetMouseButton(0))
		{
			dragOver();
		}
	}
	
	public void dragOver()
	{
		
		SceneManager.instance.getScene().change(this, (int) cmd);
		
		Destroy(this.gameObject);
	}
	
	public void setOffSet(float offx,float offy)
	{
		this.offx = offx;
		this.offy = offy;
	}
	
	
}
