/*
 * A chapter button that stores a ChapterMission and its missions. It unlocks itself in update once
 * the player passes checkMission for the first mission. Clicks reach the base button only when the
 * view is unlocked and no drag has cleared the shared click flag.
 */
using UnityEngine;

public class MissionView : NGUI_buttonBase
{
    public GameObject starIcon;
    public UILabel starLabel;
    public UISprite icon;
    private Mission[] _missions;
    private ChapterMission _chapterMission;

    public UILabel nameLabel;

    private int _starMax;
    private int _starTotal;

	/// <summary>
	/// Static, so one drag clears it for every MissionView; OnClick ignores clicks while it is
	/// false.
	/// </summary>
	public static bool effectiveClick = true;
    public void setMissions(ChapterMission chapterMission, Mission[] missions)
    {
        this.chapterMission = chapterMission;
        _missions = missions;

        update();
    }

    private bool isOpen = false;
    private bool isshow = false;
    public bool isShow()
    {
        return isshow;
    }

    public ChapterMission chapterMission
    {
        set { _chapterMission = value; }
        get { return _chapterMission; }
    }

    public Mission[] getMissions()
    {
        return _missions;
    }

    /// <summary>
    /// Needs a non-empty _missions. isOpen and isshow are only ever set to true here, so a later
    /// call cannot lock the view again.
    /// </summary>
    public void update()
    {
        Player p = Player.self;
        if (p.checkMission(_missions[0]))
        {
            isOpen = true;
            isshow = true;
        }
        setActive(isOpen);
        icon.MakePixelPerfect();
        starLabel.text = _starTotal + "/" + _starMax;
    }

    public void setActive(bool active)
    {
        if (active)
        {
            gameObject.GetComponent<UIButton>().enabled = true;
            icon.color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            gameObject.GetComponent<UIButton>().enabled = false;
            // Locked views get a disabled UIButton and a dark grey icon at 0.2 brightness.
            icon.color = new Color(0.2f, 0.2f, 0.2f, 1f);
        }
    }

    public void OnDrag(Vector2 delta)
    {
		effectiveClick = false;
        // Drags are passed to the current scene as event type 3018 together with the drag delta.
        SceneManager.instance.getScene().change(delta, 3018);
    }

    public void OnClick()
    {
		if(!effectiveClick) return;//eff off
        if (isOpen)
        {
            base.OnClick();
        }
    }
}
