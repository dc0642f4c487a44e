using UnityEngine;
 
public class ScenesScale2 : MonoBehaviour
{

	public Transform selectedCamera;

	//scale change applied per frame
	public float speed = 0.004f;
	
	//used to calculate the change in positions of 2 touches
	private float touchDelta = 0.0f;
	public float MINSCALE = 2;
	public float MAXSCALE = 5;
	public float minPinchSpeed = 5.0f;
	public float varianceInDistances = 5.0f;
	
	
	//used to calculate the speed of each touch
	private float speedTouch0 = 0.0f;
	private float speedTouch1 = 0.0f;
	
	
	//holds the distances between the previous 2 touches and current 2 touches
	private Vector2 prevDist = new Vector2(0,0);
	private Vector2 curDist = new Vector2(0,0);
	
	void Start()
	{

	}
	
	void Update()
	{

		//if we have two touches on the screen
		if (Input.touchCount >= 2)
		{		
			//only when both touches are moving
			if (Input.GetTouch(0).phase == TouchPhase.Moved 
			    && Input.GetTouch(1).phase == TouchPhase.Moved)
			{
				
				//calculate the distance between touches in the current frame
				curDist = Input.GetTouch(0).position - Input.GetTouch(1).position;
				
				//calculate the distance between touches in the last frame
				prevDist = ((Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) -
				            (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition));
				
				//calculate the delta magnitude between the two frames, for distances
				touchDelta = curDist.magnitude - prevDist.magnitude;

				 
				//calculate the speed of each touch
				speedTouch0 = (Input.GetTouch(0).deltaPosition.magnitude / Input.GetTouch(0).deltaTime);
				speedTouch1 = (Input.GetTouch(1).deltaPosition.magnitude / Input.GetTouch(1).deltaTime);
				
				
				//both touches must move faster than minPinchSpeed;
				//the change in distance decides whether to shrink or grow
				if (touchDelta + varianceInDistances <= 1 &&
				    speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed)
				{
					
					//shrink the scale
					float newValue=Mathf.Clamp(selectedCamera.transform.localScale.x- ( 1*speed), 0.15f, 3f);
					selectedCamera.transform.localScale = new Vector3(newValue,newValue,selectedCamera.transform.localScale.z);

				}
				
				if (touchDelta - varianceInDistances >= -1 &&
				    speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed)
				{
					
					//grow the scale
					float newValue=Mathf.Clamp(selectedCamera.transform.localScale.x+ ( 1*speed), 0.15f, 3f);
					selectedCamera.transform.localScale = new Vector3(newValue,newValue,selectedCamera.transform.localScale.z);

				}

			}
		}

	}
}
