/// <summary>
/// ShakeTool attaches a Shake component, which nudges the object's local position by a random
/// offset each frame for 30 frames, then puts it back where it started and removes itself.
/// </summary>
public class ShakeTool  {
	public static void addObject(UnityEngine.GameObject obj){
		obj.AddComponent<Shake>();
	}

}
public class Shake : UnityEngine.MonoBehaviour
{
	
	private int _life=30;
	
	//图片抖动偏移值
	private const int off = 5;
	UnityEngine.Vector3 v3;
	
	
	// Use this for initialization
	public void Start ()
	{
		v3=base.gameObject.transform.localPosition;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		_life--;
		
		// Each axis moves by 2 minus a random value up to off, so the offsets stay roughly between
		// -3 and 2.
		float x=2-RandomKit.randomValue(0,off);
		float y=2-RandomKit.randomValue(0,off);
		base.transform.localPosition=new UnityEngine.Vector3(base.transform.localPosition.x+x,base.transform.localPosition.y+y,base.transform.localPosition.z);
		
		if(_life==0){
			base.gameObject.transform.localPosition=v3;
			UnityEngine.Object.Destroy(this);
		}
	}
}
