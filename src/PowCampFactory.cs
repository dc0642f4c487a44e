/*
 * Makes a new PowCampGuide on each call, as a FactoryFunction.
 */
using UnityEngine;

public class PowCampFactory : FactoryFunction
{
	#region 构造函数
	public PowCampFactory(){}
	#endregion

	public FunctionGuide createFunctionGuide(){
		return new PowCampGuide();
	}
}
