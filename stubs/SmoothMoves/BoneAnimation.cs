// Replacement for the SmoothMoves plug-in: a bone animation that plays nothing, so it is never playing; keeps its mesh colour.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public class BoneAnimation : MonoBehaviour
	{
		public Color mMeshColor = Color.white;
		Dictionary<int, BoneAnimationState> mStates = new Dictionary<int, BoneAnimationState>();

		/// <summary>A play ends at once.</summary>
		public bool isPlaying
		{
			get { return false; }
		}

		/// <summary>The settings of the clip at this index.</summary>
		public BoneAnimationState this[int clipIndex]
		{
			get
			{
				BoneAnimationState state;
				if (!mStates.TryGetValue(clipIndex, out state))
				{
					state = new BoneAnimationState();
					mStates[clipIndex] = state;
				}
				return state;
			}
		}

		public void Play(string clipName)
		{
		}

		public void Play(int clipIndex)
		{
		}

		public void SetMeshColor(Color color)
		{
			mMeshColor = color;
		}
	}
}
