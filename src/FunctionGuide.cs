/*
 * Base class for the level-gated feature guides. CreateGuide stores the opening level, the
 * starting step, the step count and the guide object, and the properties expose these to
 * subclasses and callers. Subclasses override SetTransform to move the guide object with
 * ChangeParent and advance guideStep. isEnd reports when guideStep has reached guideTotle.
 */
using UnityEngine;

public class FunctionGuide{
	#region 构造函数
	public FunctionGuide(){}
	#endregion

	//引导对象
	GameObject obj;
	//引导开发的等级
	int openlevel;
	//引导当前步骤
	int guidestep;
	//引导总步数
	int guidetotle;
	
	public virtual void CreateGuide(int openL,int guideS,int guideT,GameObject guideO){
		openLevel=openL;
		guideStep=guideS;
		guideTotle=guideT;

		obj=guideO;
	}

	public GameObject guideObj{
		get {
			return obj;
		} 
		set{
			obj = value;
		}
	}
	public int openLevel{
		get {
			return openlevel;
		} 
		set{
			openlevel = value;
		}
	}
	public int guideStep{
		get {
			return guidestep;
		} 
		set{
			guidestep = value;
		} 
	}
	public int guideTotle{
		get {
			return guidetotle;
		} 
		set{
			guidetotle = value;
		}
	}
	
	/// <summary>
	/// 引导的效果
	/// </summary>
	/// <param name="x">对应的x坐标 background</param>
	/// <param name="y">对应的y坐标 background</param>
	public virtual void RunGuide(float x,float y){}

	/// <summary>
	/// 设置位置方法
	/// </summary>
	/// <param name="targetObj">对应的Obj</param>
	public virtual void SetTransform(GameObject targetObj,float x,float y,bool isoverWirte){}

	/// <summary>
	/// 引导是否结束
	/// </summary>
	/// <returns></returns>
	public bool isEnd(){
		// Only equality counts as the end. The subclasses never let guideStep grow past
		// guideTotle.
		if(guideStep==guideTotle){
			return true;
		}	
		return false;
	}
	
	/// <summary>
	/// 切换引导父节点通用方法
	/// </summary>
	/// <param name="curobj">需要切换父节点</param>
	/// <param name="targetObj">目标节点</param>
	public void ChangeParent(GameObject curobj,GameObject targetObj,float xOffect,float yOffect,bool isOverWriteUI){
		
		// For example, offsets (10, -20) with isOverWriteUI false put the object at local (-45.8,
		// 117.7, -350). With isOverWriteUI true the z is -4500 instead.
		int setZ = 0;
		if( isOverWriteUI ){
			//覆盖UI的深度
			setZ = -4500;
		}else{
			setZ = -350;
		}
		curobj.transform.parent = targetObj.transform;
		curobj.transform.localPosition = new Vector3(-55.8f+xOffect,137.7f+yOffect,setZ);
		curobj.transform.localScale = new Vector3(480f,480f,1f);
	}
}
