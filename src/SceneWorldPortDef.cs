/// <summary>Sub-commands of the world requests on port 1002.</summary>
public class SceneWorldPortDef
{
	public static int ADD_MANORBASES = 6;
}
