/*
 * Holds the rune guide's per-step data in static arrays indexed by step, and moves the guide
 * object one step at a time.
 */
using UnityEngine;

public class RuneGuide : FunctionGuide{
	#region 构造函数
	public RuneGuide(){}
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
	public override void SetTransform(GameObject targetObj,float x,float y,bool isoverWirte){
		// When the last step has been passed, guideStep is held at guideTotle and the object does
		// not move, so isEnd stays true.
		if(guideStep>=guideTotle){
			guideStep=guideTotle;return;
		}	
		ChangeParent(guideObj,targetObj,x,y,isoverWirte);
		
		// guideStep is advanced after the move, so each call shows one step and then counts it.
		if(guideStep<guideTotle){
			guideStep++;
		}
	}
}
