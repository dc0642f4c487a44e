/*
 * Shows a rating of 0 to 3 stars by switching three sprites between the filled and empty star
 * images. Setting star stores the count and redraws at once.
 */
using UnityEngine;

public class WindowBattleWindStars : MonoBehaviour {

    public UISprite star1;
    public UISprite star2;
    public UISprite star3;

    /// <summary>
    /// Starts at 0, but the sprites change only when star is set or update is called.
    /// </summary>
    private int _star = 0;


    public int star
    {
        set
        {
            _star = value;
            update();
        }

    }


    public void update()
    {
        // A count outside 0 to 3 leaves the sprites as they were.
        if (_star == 3)
        {
            star1.spriteName = "icon_star_fg";
            star2.spriteName = "icon_star_fg";
            star3.spriteName = "icon_star_fg";
        }
        else if (_star == 2)
        {
            star1.spriteName = "icon_star_fg";
            star2.spriteName = "icon_star_fg";
            star3.spriteName = "icon_star_bg";
        }
        else if (_star == 1)
        {
            star1.spriteName = "icon_star_fg";
            star2.spriteName = "icon_star_bg";
            star3.spriteName = "icon_star_bg";
        }
        else if (_star == 0)
        {
            star1.spriteName = "icon_star_bg";
            star2.spriteName = "icon_star_bg";
            star3.spriteName = "icon_star_bg";
        }
        
    }



}
