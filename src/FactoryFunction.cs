/// <summary>
/// Factory interface whose single method returns a FunctionGuide.
/// </summary>
public interface FactoryFunction
{
    FunctionGuide createFunctionGuide();
}
