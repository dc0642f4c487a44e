/*
 * Holds the camp guide's per-step data in static arrays indexed by step. It can advance with or
 * without moving the guide object.
 */
using UnityEngine;

public class PowCampGuide : FunctionGuide{
	#region 构造函数
	public PowCampGuide(){}
	#endregion

	public static string [] descs;
	public static int [] manFramePositions;
	public static int [] arrowPositions;
	public static int [] selectAreaSOPs;
	public static float [] scaleXs;
	public static float [] scaleYs;
	
	public override void CreateGuide(int openL,int guideS,int guideT,GameObject guideO){
		base.CreateGuide(openL,guideS,guideT,guideO);
	}
	public override void RunGuide(float x,float y){

	}

	/// <summary>
	/// Advances the step without moving the guide object. At guideTotle it stays there, so isEnd
	/// remains true.
	/// </summary>
	public void NextPowCampStep(){
		if(guideStep>=guideTotle){
			guideStep=guideTotle;return;
		}	
		if(guideStep<guideTotle){
			guideStep++;
		}
	}

	public override void SetTransform(GameObject targetObj,float x,float y,bool isoverWirte){
		
		// At the end, guideStep is held at guideTotle. Otherwise the object moves for the current
		// step and then the step counter advances.
		if(guideStep>=guideTotle){
			guideStep=guideTotle;return;
		}	
		ChangeParent(guideObj,targetObj,x,y,isoverWirte);
		
		if(guideStep<guideTotle){
			guideStep++;
		}
	}
}
