/// <summary>
/// Scene with no behaviour of its own; init and OnDestroy defer to SceneBase.
/// </summary>
public class SceneLoading : SceneBase
{
	public SceneLoading ()
	{
	}

	public override void init ()
	{
		base.init();
	}

	public override void OnDestroy ()
	{
		base.OnDestroy();
	}
}
