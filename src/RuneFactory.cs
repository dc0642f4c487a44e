/*
 * Makes a new RuneGuide on each call, as a FactoryFunction.
 */
using UnityEngine;

public class RuneFactory : FactoryFunction
{
	#region 构造函数
	public RuneFactory(){}
	#endregion
	
	public FunctionGuide createFunctionGuide(){
		return new RuneGuide();
	}
}
