/*
 * Pinch-zooms the target's x and y scale by a fixed step. While two touches move, Update compares
 * their spacing with the spacing saved on the last move or touch start. It then adds or subtracts
 * distance and writes the scale and the z position to a label. isEnlarge does the spacing
 * comparison. Start freezes rigidbody rotation.
 */
using UnityEngine;

public class ScenesScale : MonoBehaviour
{
	
	public Transform target;  
	public UILabel scale;
	/// <summary>
	/// The scale step applied once per moved frame; it has nothing to do with touch spacing.
	/// </summary>
	public float distance = 0.0005f;

    private float xSpeed = 250.0f;
    private float ySpeed = 120.0f;
 
    public float yMinLimit =0.0006f;
    public float yMaxLimit = 0.01f;

    private float x = 0.8f;
    private float y = 0.8f;


	
	/// <summary>
	/// Both start at the same point, so the saved spacing is zero until a Began phase overwrites
	/// them.
	/// </summary>
	private Vector2 oldPosition1 = new Vector2(0.01f,0.01f);
	private Vector2 oldPosition2 = new Vector2(0.01f,0.01f);

	public float addscale = 0.00005f;

    // Use this for initialization
    void Start()
    {

		if (rigidbody)
		{
			rigidbody.freezeRotation = true;
		}
    }
 
    void Update()
    {
        // If there are two touches on the device... 
        if (Input.touchCount > 1)
        {
	  

            // ... if either touch just began, ...
            if (Input.GetTouch(0).phase == TouchPhase.Began ||
                Input.GetTouch(1).phase == TouchPhase.Began)
            {
                // ... save current touch 1 and touch 2 positions
                oldPosition1 = Input.GetTouch(0).position;
                // Saving on Began keeps a new pinch from being measured against an earlier
                // gesture.
                oldPosition2 = Input.GetTouch(1).position;
            }

            // Otherwise, if either touch is moving, ...
            if (Input.GetTouch(0).phase == TouchPhase.Moved ||
                Input.GetTouch(1).phase == TouchPhase.Moved )
            {
                // ... store the new touch positions.
                Vector2 newPosition1 = Input.GetTouch(0).position;
                Vector2 newPosition2 = Input.GetTouch(1).position;

                if (isEnlarge(oldPosition1,oldPosition2,newPosition1,newPosition2))
                {
					// The limits are checked before stepping, so a step can overshoot by up to
					// distance. For example, 2.4998 + 0.0005 = 2.5003, and the next frame sets it
					// back to 2.5.
					if(target.transform.localScale.x > 2.5f){
						target.transform.localScale = new Vector3(2.5f,2.5f,target.transform.localScale.z);
					}
					else if(target.transform.localScale.x < 0.25f){
						target.transform.localScale = new Vector3(0.25f,0.25f,target.transform.localScale.z);
					}
					else {
						target.transform.localScale = new Vector3(distance , distance, target.transform.localScale.z) + target.transform.localScale;
					}
					// Gives text such as "b1.25bz0": the x scale, then the target's local z
					// position.
					scale.text = "b" + target.transform.localScale.x.ToString()  +"bz" +  target.transform.localPosition.z;
                }
                else
                {
					if(target.transform.localScale.x > 2.5f){
						target.transform.localScale = new Vector3(2.5f,2.5f,target.transform.localScale.z);
					}
					else if(target.transform.localScale.x < 0.25f){
						target.transform.localScale = new Vector3(0.25f,0.25f,target.transform.localScale.z);
					}
					else {
						// Uses the same limits as enlarging, but subtracts the step.
						target.transform.localScale = new Vector3(-distance , -distance, target.transform.localScale.z) + target.transform.localScale;
					}
					scale.text = "b" + target.transform.localScale.x.ToString() +"bz" +  target.transform.localPosition.z;
                }
                
                // Cache the position
                oldPosition1 = newPosition1;
                oldPosition2 = newPosition2;
            }
        }
    }
 
    void LateUpdate()
    {
        if (target != null )
        {
        }
    }
	
	 public bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
	{
		// Both spacings are Euclidean distances. Old 100 apart and new 120 apart returns true;
		// equal spacing returns false and counts as shrinking.
		float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
		float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
		if (leng1 < leng2)
		{
			//放大手势
			return true;
		}
		return false;
	}
}
