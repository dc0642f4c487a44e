/*
 * On mouse down, clones its own GameObject and attaches a FollowGird carrying this icon's data and
 * command, then places the copy under parent at the mouse position with the set depth and z,
 * scaled by size. The static isRun flag lets FunctionGuide advance the angle guide at most once
 * while the flag stays set.
 */
using UnityEngine;

public class DragIcon : MonoBehaviour 
{
    public Transform parent;
    public object data;
    public float offX;
    public float offY;
    public int z = -200;
    public int depth = 100;
    public ButtonCommand cmd = ButtonCommand.CMD_ICON_DRAG_OVER;
    public static bool isRun = false;

    public float size = 1;

	public void OnMouseDown()
    {
        GameObject go = Instantiate(gameObject) as GameObject;
        FollowGird gd = go.AddComponent<FollowGird>();
        // Offsets are multiplied by the scene's x and y scale so that they match the current
        // screen scaling.
        gd.setOffSet(offX * SceneManager.instance.getScaleX(), offY * SceneManager.instance.getScaleY());
        gd.data = data; gd.cmd = cmd;
        gd.GetComponent<UISprite>().depth = depth;
        go.transform.parent = parent;
        go.transform.localScale = transform.localScale*size;
        Vector2 wp = MouseKit.getNGUIMouse();
        go.transform.localPosition = new Vector3(wp.x,wp.y,z);
    }

    private void FunctionGuide()
    {
        if (GameObject.FindWithTag("uiCamera") != null && !isRun)
        {
            RunFunctionGuide run = GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
            if (run.IsAngleGuide)
            {
                run.IsNext = true;
            }
            isRun = true;
        }
    }
	
	
}
