/*
 * Fills one enslave event row with its coloured name, description, time and button data, and
 * alternates the background by row index. setDisPathch shows or hides the row's button according
 * to the dispatch flag. IsDisPatch sets the same flag without changing any UI.
 */
using UnityEngine;

public class EnslaveEventContent : MonoBehaviour
{
    public UILabel eventnameLabel;
    public UILabel eventdesLabel;
    public UILabel timeLabel;
    public NGUI_buttonBase button;
    public UISprite backSprite;

    private bool isdispatch = false;

    private TimerEvent timerEvent = null;

    private EnemyRole enemyRole;
    private EnslaveEvent enslaveevent = null;
    // Use this for initialization
    public void Awake()
    {
    }



    public bool IsDisPatch
    {
        get
        {
            return isdispatch;
        }
        set
        {
            isdispatch = value;
        }
    }

    public void SetData( EnslaveEvent enslaveEvent,int index )
    {
        enslaveevent = enslaveEvent;
        // The event's quality is passed to ColorKit unchanged.
        eventnameLabel.text = ColorKit.setLabelColor( enslaveevent.getName(), enslaveevent.getQuality() );
        eventdesLabel.text = enslaveevent.getDescribe();
        // The button carries the event, so its click handler receives which event was chosen.
        button.data = enslaveevent;
        timeLabel.text = DateKit.toString( enslaveevent.getTime() );

        if ( index % 2 == 0 )
        {
            backSprite.spriteName = "icon_bg_box_1";
        }
        else
        {
            backSprite.spriteName = "icon_bg_box_2";
        }
    }

    private void setDisPathch( bool dispathch )
    {
        isdispatch = dispathch;
        if ( isdispatch )
        {
            // Once dispatched, the button is hidden so the event cannot be sent again from this
            // row.
            button.gameObject.SetActive( false );
        }
        else
        {
            button.gameObject.SetActive( true );
            // When the row is not dispatched, the label is set to the fixed text "4:59:59" instead
            // of the event's own time.
            timeLabel.text = "4:59:59";
        }
    }
}
