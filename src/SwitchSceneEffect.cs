/*
 * Plays scene-transition animations. One-argument SwitchEffect starts a rotation tween on each
 * effect object, each lasting longer than the one before (initTime + splitTime·i: 0.2 s, 0.3 s and
 * so on). Awake records their starting rotations so ResetRotation can restore them. The
 * two-argument form drives the objeffects grid: in line mode it alternates between collapsing
 * every cell to extendPos at small scale and expanding it back to its initObjPos at full scale.
 * isout and the play counters are static, so this alternation is shared by all instances.
 */
using UnityEngine;

public class SwitchSceneEffect : MonoBehaviour {
	
    public GameObject[] effectObjs = new GameObject[8];
	public Vector3[,] initObjPos = new Vector3[8,5];
	public float initTime = 0.2f;
	public float splitTime = 0.1f;
	private static int playNumX = 0;
    private static int playNumY = 0;
	private Vector3 extendPos = new Vector3(-10,10,0);
	private Vector3 scaleSmall = new Vector3(0.1f,0.1f,1);
	private Vector3 scaleBig = new Vector3(128,120,1);
	private Vector3 temp = new Vector3(-100,-100,1);
	private static bool isout = true; 
	
	private GameObject[,] objeffects;
	
	Vector3 rotation_from = new Vector3(0f, 0, 0);
    Vector3 rotation_to = new Vector3(90f, 0, 0);
	
	private Quaternion[] initRotation;

    public void Awake () {
        initRotation = new Quaternion[effectObjs.Length];
        for(int i = 0; i < effectObjs.Length; i++) {
            initRotation[i] = effectObjs[i].transform.localRotation;
        }
    }

    public void ResetRotation() {
        for(int i = 0; i < effectObjs.Length; i++) {
            effectObjs[i].transform.localRotation = initRotation[i];
        }
    }

    public void SwitchEffect(bool isEffect){
        if (isEffect){
            for (int i = 0; i < effectObjs.Length; i++)
        	{
        	    UITweener.Begin<TweenRotation>(effectObjs[i],initTime+splitTime*i);
        	}
        }
    }

	public void SwitchEffect(bool isEffect, bool isLine){
        if (isEffect){
			if(isLine && isout){
				for(int i=0; i<objeffects.GetLength(0); i++){
					for(int j=0; j<objeffects.GetLength(1); j++){
						objeffects[i,j].GetComponent<TweenPosition>().to = extendPos;
						objeffects[i,j].GetComponent<TweenPosition>().from = initObjPos[i,j];
						objeffects[i,j].GetComponent<TweenScale>().to = scaleSmall;
						objeffects[i,j].GetComponent<TweenScale>().from = scaleBig;
						// Row i=1, column j=2: the position tween lasts 0.4 + 0.15 = 0.55 s and
						// the scale tween 0.4 s, so cells further along a row reach the target
						// later.
						UITweener.Begin<TweenPosition>(objeffects[i,j], 0.2f*(i+1)+0.05f*(j+1));
						UITweener.Begin<TweenScale>(objeffects[i,j], 0.2f*(i+1));
					}
				}
				// The next line-mode call plays the expand branch.
				isout = false;
			}else if(isLine && !isout){
				for(int i=0; i<objeffects.GetLength(1); i++){
					for(int j=0; j<objeffects.GetLength(0); j++){
						objeffects[j,i].GetComponent<TweenPosition>().to = initObjPos[j,i];
						objeffects[j,i].GetComponent<TweenPosition>().from = extendPos;
						objeffects[j,i].GetComponent<TweenScale>().to = scaleBig;
						objeffects[j,i].GetComponent<TweenScale>().from = scaleSmall;
						UITweener.Begin<TweenPosition>(objeffects[j,i], 0.2f*(j+1));
						UITweener.Begin<TweenScale>(objeffects[j,i], 0.2f*(j+1));
					}
				}
				isout = true;
			}else if(!isLine){
				for(int i=0; i<objeffects.GetLength(1); i++){
					for(int j=0; j<objeffects.GetLength(0); j++){
						// Swaps from and to so that replaying reverses the previous motion.
						if(playNumY == 1){
							temp = objeffects[j,i].GetComponent<TweenPosition>().to;
							objeffects[j,i].GetComponent<TweenPosition>().to = objeffects[j,i].GetComponent<TweenPosition>().from;
							objeffects[j,i].GetComponent<TweenPosition>().from = temp;
							temp = objeffects[j,i].GetComponent<TweenScale>().to;
							objeffects[j,i].GetComponent<TweenScale>().to = objeffects[j,i].GetComponent<TweenScale>().from;
							objeffects[j,i].GetComponent<TweenScale>().from = temp;
						}
						UITweener.Begin<TweenPosition>(objeffects[j,i],0.2f*(i+1));
						UITweener.Begin<TweenScale>(objeffects[j,i],0.2f*(i+1));
					}
				}
			}
        }
    }
}
