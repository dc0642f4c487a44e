/*
 * Intro window: begin plays animation.mp4 full screen on black with the controls hidden, then runs
 * SceneCity. A click, or the LoadCity coroutine after its delay, also runs SceneCity.
 */
using System.Collections.Generic;
using UnityEngine;
public class WindowIntroduction : NGUI_windowBase
{
    public UILabel descLabel;

    protected override void begin()
    {
        base.begin();
        Handheld.PlayFullScreenMovie("animation.mp4", Color.black, FullScreenMovieControlMode.Hidden);
        SceneManager.run("SceneCity");
    }

    public override void init()
    {
        base.init();       
    }

    void Update()
    {

    }

    System.Collections.IEnumerator LoadCity(float time)
    {
        yield return new WaitForSeconds(time);
        SceneManager.run("SceneCity");
    }
    private void OnClick()
    {
        SceneManager.run("SceneCity");
    }
}
