/*
 * Makes a new AngleGuide on each call, as a FactoryFunction.
 */
using UnityEngine;

public class AngleFactory : FactoryFunction
{
	#region 构造函数
	public AngleFactory(){}
	#endregion

	public FunctionGuide createFunctionGuide(){
		return new AngleGuide();
	}
}
