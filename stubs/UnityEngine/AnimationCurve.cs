// Stand-in for the Unity engine: a curve of keys, evaluated linearly between them.
namespace UnityEngine
{
	public class AnimationCurve
	{
		/// <summary>
		/// A field here, so editing its elements changes the curve; Unity's keys property returns a
		/// copy.
		/// </summary>
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public int length { get { return keys.Length; } }

		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					float span = b.time - a.time;
					return span <= 0 ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
				}
			return keys[keys.Length - 1].value;
		}
	}
}
