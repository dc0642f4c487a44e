/*
 * Makes a new TavernGuide on each call, as a FactoryFunction.
 */
using UnityEngine;

public class TavernFactory : FactoryFunction
{
	#region 构造函数
	public TavernFactory(){}
	#endregion

	public FunctionGuide createFunctionGuide(){
		return new TavernGuide();
	}
}
