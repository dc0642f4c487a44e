using UnityEngine;

public class RuneGuide : FunctionGuide{
	#region 构造函数
	public RuneGuide(){}
	#endregion

	public static string [] descs = { "Rune_guide_0", "Rune_guide_1" };
	public static int [] manFramePositions = { 2, 2 };
	public static int [] arrowPositions = { 0, 0 };
	public static int [] selectAreaSOPs = { 0, 0 };
	public static float [] scaleXs = { 0f, 0f };
	public static float [] scaleYs = { 0f, 0f };
	
	public override void CreateGuide(int openL,int guideS,int guideT,GameObject guideO){
		base.CreateGuide(openL,guideS,guideT,guideO);
	}
	public override void RunGuide(float x,float y){

	}
	/// <summary>
	/// Counts one step per placement, and the step never goes beyond the total.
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
