/*
 * Closes targetWindow by its GameObject name when clicked, with destroy choosing whether the
 * window is destroyed. Before closing it calls NGUIPosition.ContinueGuide with fixed numbers.
 * backPosition reverses the grandparent's open tween before closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class WindowCloseButton : MonoBehaviour
{
    public WindowBase targetWindow;
    public bool destroy = false;


    void OnClick()
	{

        // With no target window set, a click does nothing, including the guide call.
        if (targetWindow != null)
        {
            NGUIPosition.ContinueGuide(9, 17, 18, 35, 39, 42);
            WindowManager.closeWindow(this.targetWindow.gameObject.name, destroy);
        }
    }

    /// <summary>
    /// Reverses the grandparent's TweenPosition by swapping from and to. Otherwise it shrinks the
    /// TweenScale toward (0.3, 0.3, 1). It then plays the tween for 0.5 and closes the window.
    /// </summary>
    private IEnumerator backPosition(bool isPopPosition,bool isPopScale)
    {
        Vector3 From=new Vector3();
        if (isPopPosition)
        {
            From = transform.parent.parent.GetComponent<TweenPosition>().from;
            transform.parent.parent.GetComponent<TweenPosition>().from = transform.parent.parent.GetComponent<TweenPosition>().to;
            transform.parent.parent.GetComponent<TweenPosition>().to = From;
            UITweener.Begin<TweenPosition>(transform.parent.parent.gameObject, 0.5f);
        }
        else if (isPopScale)
        {
            From = transform.parent.parent.GetComponent<TweenScale>().from;
            transform.parent.parent.GetComponent<TweenScale>().from = transform.parent.parent.GetComponent<TweenScale>().to;
            transform.parent.parent.GetComponent<TweenScale>().to = new Vector3(0.3f,0.3f,1);
            targetWindow.gameObject.GetComponent<TweenScale>().enabled = true;
            UITweener.Begin<TweenScale>(transform.parent.parent.gameObject, 0.5f);
            
        }
        // Waits 0.6 seconds, slightly longer than the 0.5-second tween, so the animation finishes
        // before the window closes.
        yield return new WaitForSeconds(0.6f);
        WindowManager.closeWindow(targetWindow.gameObject.name, destroy);
    }
}
