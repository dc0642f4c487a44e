// Stand-in for the Unity engine: a legacy particle emitter; it emits nothing.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
	}
}
