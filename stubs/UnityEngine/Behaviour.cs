// Stand-in for the Unity engine: a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour mb && mb.awoken && go != null && go.activeInHierarchy && !destroyed)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
