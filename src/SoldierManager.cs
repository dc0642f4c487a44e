/*
 * Drives attack movement for Soldier and Guardian units by tweening a Vector2 from the unit's
 * parent position toward targets with iTween. iTween calls named handlers on the animated
 * GameObject at start, on each update and at completion. attackEffect chooses the path from the
 * style, and other styles do nothing.
 */
using UnityEngine;

public class SoldierManager
{
	private static SoldierManager instance;
	private GameObject ctrlobj;
	
	public static SoldierManager Instance {
		get {
			if (instance == null) {
				instance = new SoldierManager ();
			}
			return instance;
		}
	}
	
	public void attackEffect(string style, GameObject gameobject, Vector3 tarpos, Vector3[] tarposs)
	{
		//调用的所有方法内全部改成在外方法传入gameobject控制，便于管理
		if(style=="Soldier")
		{
			soldierAttack(gameobject, tarposs);
		}
		else if(style=="Guardian")
		{
			guardianAttack(gameobject, tarpos);
		}
	}
	
	public void guardianAttack(GameObject gameobject,Vector3 tarpos){
		ctrlobj = gameobject;
		Vector2 pos = new Vector2 (gameobject.transform.parent.localPosition.x , gameobject.transform.parent.localPosition.y );
		Vector2 pos1=new Vector2(gameobject.transform.localPosition.x +(tarpos.x-pos.x )/2,gameobject.transform.localPosition.y+(tarpos.y-pos.y )/2 );
		Vector2 pos2=new Vector2(tarpos.x,tarpos.y );
		//生成一组坐标数据
		Vector2[] path=new Vector2[]{pos,pos1,pos2};
		//调用方法；
		iTween.ValueTo(gameobject, iTween.Hash( 
			"from", path[0] , 
			"to",path[2], 
			"easeType", iTween.EaseType.easeOutQuint, 
			"onupdate", "animationUpdate",
			"onstart", "animationStart",
			"oncomplete", "animationEnd",
			"time",0.8f));
	}
	
	private void soldierAttack(GameObject obj, Vector3[] tarpos)
	{
		ctrlobj = obj;
		Vector2 pos = new Vector2 (obj.transform.parent.localPosition.x , obj.transform.parent.localPosition.y );
		// path holds the start followed by each target, so tarpos needs at least one entry for
		// path[1] to exist.
		Vector2[] path = new Vector2[tarpos.Length+1];
		for (int i = 0; i < path.Length; i++)
		{
			if (i == 0)
			{
				path[i] = pos;
			}
			else
			{
				path[i] = new Vector2(tarpos[i-1].x, tarpos[i-1].y);
			}
		}
    	// With one target, a single 0.8-second move fires animationOver. With two or more, a
    	// 0.5-second move to the first target fires instanceFireSoldier. Then a second move,
    	// delayed 0.5 seconds, goes from the first to the second target and fires animationOver
    	// with 1, and later targets are not visited.
    	if (path.Length <= 2)
		{//如果只有两个坐标一次移动
			SoldierITween(obj, 0, path[0], path[1], 0.4f, "animationOver", 0, 0.8f);
		}
		else
		{//如果三个及以上坐标
			SoldierITween(obj, 0, path[0], path[1], 0.2f, "instanceFireSoldier", 0, 0.5f);
			SoldierITween(obj, 0.5f, path[1], path[2], 0.1f, "animationOver", 1, 0.3f);
		}
	}
	
	private void SoldierITween(GameObject obj, float delay, Vector2 from, Vector2 to, object onStartParams, string OnComplete, int completeparams, float time)
	{
		iTween.ValueTo(obj, iTween.Hash(
			"from", from, 
			"to", to, 
			"delay", delay,
			"easeType", iTween.EaseType.easeOutExpo, 
			"onstart", "animationPlay",
			"onstartparams", onStartParams,
			"onupdate", "animationUpdate",
			"oncomplete", OnComplete,
			"oncompleteparams",completeparams,
			"time", time));
	}
	
	private void archerAttack ()
	{
		
	}
	
	private void magicianAttack ()
	{
		
	}
}
