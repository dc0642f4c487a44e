using UnityEngine;

public class AngleGuide : FunctionGuide{
	#region 构造函数
	public AngleGuide(){}
	#endregion


	public static string [] descs = { "Angle_guide_0", "Angle_guide_1", "Angle_guide_2" };
	public static int [] manFramePositions = { 2, 2, 2 };
	public static int [] arrowPositions = { 0, 0, 0 };
	public static int [] selectAreaSOPs = { 0, 0, 0 };
	public static float [] scaleXs = { 0f, 0f, 0f };
	public static float [] scaleYs = { 0f, 0f, 0f };


	public override void CreateGuide(int openL,int guideS,int guideT,GameObject guideO){
		base.CreateGuide(openL,guideS,guideT,guideO);
	}
	public override void RunGuide(float x,float y){

	}
	/// <summary>
	/// Each call moves the guide object to the target and moves on one step; once the step reaches
	/// the total, the call only holds the step there.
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
