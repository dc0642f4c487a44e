/*
 * Plays animation.mov full screen when the component starts, aspect-fit on black with full
 * playback controls.
 */
using UnityEngine;

public class AnimationPlay : MonoBehaviour {


	void Start () {

		Handheld.PlayFullScreenMovie ("animation.mov", Color.black, FullScreenMovieControlMode.Full,FullScreenMovieScalingMode.AspectFit);
	}

}
