/*
 * Draws one captive slot row, either closed or empty via setDataBlack, or holding an enemy role
 * via SetData. For a held role it shows a countdown until the enslave end time. A repeating timer
 * registered with TimerCenter calls TimeRefreash. When the time runs out, the row switches to idle
 * and removes its own timer. Enabling the object adds the timer again, and disabling it removes
 * the timer.
 */
using UnityEngine;


public class CaptiveContent : MonoBehaviour , TimerListener
{
    public const int ENEMYBLACK = 0;
    public const int NOTOPEN2 = 2;
    public const int NOTOPEN3 = 3;

    public UILabel nameLabel;
    public UILabel timeLabel;

    public GameObject idleFlags;
    public GameObject[] timeFlags = new GameObject[2];

    private TimerEvent timerEvent = null;

    /// <summary>
    /// 其实就是否在奴役中
    /// </summary>
    public bool isidle = true;
    public UICheckbox checkbox;
    public UISprite backSprite;

    private EnemyRole enemyRole = new EnemyRole();

    public IconGrid iconGrid;
    /// <summary>
    /// 设置数据（未开启）
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    public void setDataBlack( int type, int index )
    {
        // Types 0 and 1 show the idle text and types 2 and 3 the two not-open texts. Any other
        // type leaves the label unchanged.
        switch( type )
        {
            case ENEMYBLACK:
                nameLabel.text = "@captive_idle";
                break;
            case 1:
                nameLabel.text = "@captive_idle";
                break;
            case NOTOPEN2:
                nameLabel.text = "@captive_open1";
                break;
            case NOTOPEN3:
                nameLabel.text = "@captive_open2";
                break;
        }

        checkbox.radioButtonRoot = base.transform.parent;
        // A closed slot has no role, so calls that read enemyRole, such as SetIdleStatus,
        // would fail on it. Marking it idle keeps TimeRefreash from reading the role.
        enemyRole = null;
        isidle = true;

        // Even and odd indexes alternate the two background sprites.
        if ( index % 2 == 0 )
        {
            backSprite.spriteName = "icon_army_bg1";
        }
        else
        {
            backSprite.spriteName = "icon_army_bg2";
        }

    }

    public EnemyRole getEnemyRole()
    {
        return enemyRole;
    }


    /// <summary>
    /// The role must be non-null, since its name and sex are read at once.
    /// </summary>
    public void SetData( EnemyRole enemyrole, int index )
    {
        enemyRole = enemyrole;


        nameLabel.text = enemyRole.getName();

        // Called directly so the refresh timer is registered even when the object is already
        // enabled.
        OnEnable();

        checkbox.radioButtonRoot = base.transform.parent;
        iconGrid.spriteName = enemyrole.getSex() == 1 ? "icon_head_male2" : "icon_head_female2";

        if ( index % 2 == 0 )
        {
            backSprite.spriteName = "icon_army_bg1";
        }
        else
        {
            backSprite.spriteName = "icon_army_bg2";
        }
        SetIdleStatus();

    }

    /// <summary>
    /// 界面显示信息
    /// </summary>
    public void SetIdleStatus()
    {
        bool resetstatus = false;
        // A countdown is shown only while the end time is still in the future. With an end time of
        // 1000 and a current time of 940, 60 seconds remain and the time flags are shown.
        if ( enemyRole.getEnslaveEndTime() > TimeKit.getSecondTime() )
        {
            resetstatus = false;
        }
        else
        {
            resetstatus = true;
        }
        setUIShow( resetstatus );

    }


    /// <summary>
    /// 是否是在空闲状态（剩余时间的Label的显示）
    /// </summary>
    /// <param name="idle"></param>
    private void setUIShow( bool idle )
    {
        // The idle flag and the two time flags are always shown opposite to each other.
        idleFlags.SetActive( idle );
        timeFlags[0].SetActive( !idle );
        timeFlags[1].SetActive( !idle );
        isidle = idle;
    }

    //界面倒数时间刷新
    public void TimeRefreash()
    {
        // Idle rows skip the refresh, which also keeps a closed slot's null role from being read.
        if ( !isidle )
        {
            int time = enemyRole.getEnslaveEndTime() - TimeKit.getSecondTime();
            if ( timeLabel != null )
            {
                timeLabel.text = DateKit.toString( time );
            }

            // At zero or below the row becomes idle and stops its own timer.
            if ( time <= 0 )
            {
                isidle = true;
                setUIShow( isidle );
                TimerCenter.timerCenter.removeEvent( timerEvent );
            }
        }
    }

    void OnEnable()
    {
        // A single TimerEvent is created once and reused on every enable.
        if ( timerEvent == null )
        {
            timerEvent = new TimerEvent( this, "Captiverefresh", 1000 );
        }
        TimerCenter.timerCenter.addEvent( timerEvent );
    }

    public void onTimer( TimerEvent timerEvent )
    {
        TimeRefreash();
    }

    void OnDisable()
    {
        TimerCenter.timerCenter.removeEvent( timerEvent );
    }
}
