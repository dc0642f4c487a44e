using UnityEngine;

public class PowCampGuide : FunctionGuide{
	#region 构造函数
	public PowCampGuide(){}
	#endregion

	public static string [] descs = { "PowCamp_guide_0", "PowCamp_guide_1", "PowCamp_guide_2", "PowCamp_guide_3" };
	public static int [] manFramePositions = { 2, 2, 2, 2 };
	public static int [] arrowPositions = { 0, 0, 0, 0 };
	public static int [] selectAreaSOPs = { 0, 0, 0, 0 };
	public static float [] scaleXs = { 0f, 0f, 0f, 0f };
	public static float [] scaleYs = { 0f, 0f, 0f, 0f };
	
	public override void CreateGuide(int openL,int guideS,int guideT,GameObject guideO){
		base.CreateGuide(openL,guideS,guideT,guideO);
	}
	public override void RunGuide(float x,float y){

	}

	/// <summary>
	/// Moves on one step without moving the object; the step stops at the total and never goes past
	/// it.
	/// </summary>
	public void NextPowCampStep(){
		if(guideStep>=guideTotle){
			guideStep=guideTotle;return;
		}	
		if(guideStep<guideTotle){
			guideStep++;
		}
	}

	/// <summary>
	/// Moves the guide to the target and counts one step; it has no effect once the step reaches
	/// the total.
	/// </summary>
	public override void SetTransform(GameObject targetObj,float x,float y,bool isoverWirte){
		
		if(guideStep>=guideTotle){
			guideStep=guideTotle;return;
		}	
		ChangeParent(guideObj,targetObj,x,y,isoverWirte);
		
		if(guideStep<guideTotle){
			guideStep++;
		}
	}
}
