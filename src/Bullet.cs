/*
 * Moves a projectile each frame along a path chosen by attackFlags, then spawns the bomb prefab
 * and destroys itself. Flags 2 and 3 integrate a velocity under a gravity vector and explode after
 * a fixed lifetime. Flag 2 also swings that gravity sideways on a repeating timer. Flags 0 and 1
 * steer toward targetPoint, either directly or through precomputed waypoints. initData should run
 * after Awake, because the waypoint pass reads the transform that Awake caches.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public Vector3 initialVelocity = new Vector3(0,0,0);
	private Vector3 gravity = new Vector3(0,25,0);
	private float bulletLife = 0.16f;
	private Vector3 currentVelocity;
	private float startTime;
	private float timetcout;
	public Vector3 targetPoint;
	public float positionSpeed = 0.5f,gravityK = 100;
	private TimerEvent timeEvent;
	public GameObject  bomb;
	public int attackFlags;
	private Transform thistransform;
	private float Speed = 4.8f;
	private bool isfly;
	/// <summary>
	/// Indices 0 to 49 hold curve samples at t = 0, 0.02 … 0.98, and index 50 holds the exact
	/// target.
	/// </summary>
	private Vector3[] nextTargets = new Vector3[51];
	private int bezierNum;
	private Vector2 middle1,middle2;
	public float beaierSpeed = 12;

	public void initData(Vector3 initV,Vector3 tPoint,int attackf,bool isflying){
		initialVelocity = initV;
		targetPoint = tPoint;
		attackFlags = attackf;
		isfly = isflying;
		NextTarget();

	}
	void NextTarget(){
		for(int i=0;i<50;i++){
			nextTargets[i] = Bezier.Bezier3V3(new Vector2(thistransform.localPosition.x,thistransform.localPosition.y),new Vector2(targetPoint.x,targetPoint.y),new Vector2(targetPoint.x,targetPoint.y),new Vector2(targetPoint.x,targetPoint.y),i*0.02f);
		}
		nextTargets[50] = targetPoint;
	}
	Vector2 MiddlePosition(Vector3 startPosition,Vector3 endPosition){
		Vector2 middle = new Vector2(0.5f*(startPosition.x+endPosition.x),0.5f*(startPosition.y+endPosition.y));
		return middle;
	}
	void Awake () {
		startTime = Time.time;
		thistransform = transform;
		if(attackFlags ==0){
			gravity = new Vector3 (0,9.8f,0);
		}
	}

	void Update () {

		// Flags 2 and 3 use the gravity-driven arc; every other flag is steered toward its target.
		if(attackFlags ==3 || attackFlags ==2){
			MoveBullet();
		}else{
				MoveBullet1(1);
		}
	}
	float Distance(Vector3 d1, Vector3 d2) {
		return Vector3.Distance(new Vector3(d1.x,d1.y,0), new Vector3(d2.x,d2.y,0));
	}

	void MoveBullet1(float speed){
		if(attackFlags ==0){

			thistransform.up = targetPoint - thistransform.localPosition;
			thistransform.localPosition = Vector3.MoveTowards(thistransform.localPosition,targetPoint,beaierSpeed);
			// Flight ends once the bullet is within 1.2 units of the target in x and y.
			if(Distance(thistransform.localPosition,targetPoint)>=0 && Distance(thistransform.localPosition,targetPoint)<=1.2f){
				EndDestroy();	
			}

		}else if(attackFlags ==1){

			thistransform.localPosition = Vector3.MoveTowards(thistransform.localPosition,nextTargets[bezierNum],beaierSpeed);
			// Advances to the next waypoint once the bullet is within 0.5 units of the current
			// one.
			if(Distance(thistransform.localPosition,nextTargets[bezierNum])>=0 && Distance(thistransform.localPosition,nextTargets[bezierNum])<=0.5f){
				bezierNum++;
			}
			// The bound keeps the facing update inside the 51-entry waypoint array.
			if(bezierNum <=50)
				thistransform.up = nextTargets[bezierNum]-thistransform.localPosition;
			if(Distance(thistransform.localPosition,targetPoint)>=0 && Distance(thistransform.localPosition,targetPoint)<=0.1f){
				EndDestroy();	
				bezierNum =0;
			}
		}
	}
	void MoveBullet(){
		if(attackFlags == 2){
			// Repeating cycle of sideways gravity: +0.455·gravityK for the first 0.1 s, −gravityK
			// until 0.4 s, +gravityK until 0.7 s, then reset. With gravityK 100 this gives 45.5,
			// −100 and 100.
			if(timetcout <0.1f){
				gravity = new Vector3 (gravityK*0.455f,0,0);
				timetcout+= Time.deltaTime;

			}else if(timetcout >=0.1f && timetcout <=0.4f){
				gravity = new Vector3 (-gravityK,0,0);
				timetcout+= Time.deltaTime;

			}else if(timetcout >=0.4f && timetcout <=0.7f){
				gravity = new Vector3 (gravityK,0,0);
				timetcout+= Time.deltaTime;
			}else{
				timetcout = 0;
			}


		}
		initialVelocity += gravity*Time.deltaTime;
		// Position moves twice per frame. With zero gravity, a velocity v advances by (0.5 +
		// 4.8)·v·dt.
		transform.localPosition += positionSpeed*initialVelocity*Time.deltaTime;
		transform.localPosition += (initialVelocity+0.5f*gravity*Time.deltaTime)*Time.deltaTime*Speed;
		transform.up = initialVelocity;
		
		// After 0.16 s, spawns the bomb under the same parent at the target's x,y, z −500 and 0.75
		// scale.
		if(Time.time - startTime > bulletLife && gameObject!=null){
			GameObject obj = Instantiate(bomb,transform.position,bomb.transform.rotation) as GameObject;
			obj.transform.parent = transform.parent;

			obj.transform.localPosition = new Vector3(targetPoint.x,targetPoint.y,-500);
			obj.transform.localScale = new Vector3(0.75f,0.75f,0.75f);

			Destroy(gameObject);
		}
	}
	void	EndDestroy(){
		Transform obj = Instantiate(bomb,transform.position,transform.rotation) as Transform;
		Destroy(gameObject);
	}
}
