/*
 * Walks a squad of soldier transforms around three points. soliderTransform[0] is the leader,
 * which moves in equal per-tick steps like NPC does. The other entries are placed at fixed offsets
 * from the leader on every tick, and all of them are turned to face along the Y direction of
 * travel. nextTarget picks the next point from the current index and from isUp, which SetRotation
 * records. So the leader goes 0→1→2 and back, passing through point 1 instead of turning round
 * there. RandomSpeak chooses a speech key from the current point.
 */
using UnityEngine;
using System.Collections;

public class NPCShow : MonoBehaviour 
{
	public Transform[] points;
	private Vector3 _speed;
	private Vector3 _target;
	private int _index;
	private int _currentFrame;
	private int _totalFrame = 300;
    private bool _isAction;
    private float _fixedScaleX;
    private float _fixedScaleY;
    public Transform[] soliderTransform;
    public UISpriteAnimation[] uispriteAnimations;
    public UILabel soliderSpeak;
    private string _direct = string.Empty;
    private bool isUp = false;
    void Start()
	{
        // Even with a zero delay the coroutine yields first, so the scale fields below are set
        // before the first setTarget runs.
        StartCoroutine(InitTarget(0));
        _fixedScaleX = transform.localScale.x;
		_fixedScaleY = transform.localScale.y;

        for (int i = 0; i < uispriteAnimations.Length; i++)
        {
            uispriteAnimations[i].namePrefix = "xingzou_down_01";
        }
	}

    /// <summary>
    /// randomNum is always 1, so _index steps forward. It is then reset to 0, and the first leg
    /// always heads for points[0] from wherever the leader stands.
    /// </summary>
    IEnumerator InitTarget(float interval)
    {
        yield return new WaitForSeconds(interval);
        int randomNum = 1;
        if (randomNum == 0)
        {
            _index--;
        }
        else
        {
            _index++;
        }
        _index = _index >= points.Length ? points.Length - 2 : _index;
        _index = _index < 0 ? 1 : _index;
        _currentFrame = 0;
        _isAction = true;
        if (_index == 2)
        {
            _totalFrame = 250;
        }
        else
        {
            _totalFrame = 300;
        }
        _index = 0;

        setTarget(points[0].localPosition);
    }

    /// <summary>
    /// soliderTransform needs at least six entries, because index 5 is read even when it holds
    /// null. Entries 0 and 1 must not be null. Entries 2 to 5 may be null, and those are skipped.
    /// Followers are given a Z of 0.
    /// </summary>
    void SetTransform(Vector3 position)
    {
        soliderTransform[0].localPosition = position;
        soliderTransform[1].localPosition = new Vector3(soliderTransform[0].localPosition.x - 10, soliderTransform[0].localPosition.y + 12, 0);
        if (soliderTransform[2] != null)
        {
            soliderTransform[2].localPosition = new Vector3(soliderTransform[0].localPosition.x - 75, soliderTransform[0].localPosition.y - 27, 0);
        }
        if (soliderTransform[3] != null)
        {
            soliderTransform[3].localPosition = new Vector3(soliderTransform[0].localPosition.x - 83, soliderTransform[0].localPosition.y - 12, 0);
        }
        if (soliderTransform[4] != null)
        {
            soliderTransform[4].localPosition = new Vector3(soliderTransform[0].localPosition.x + 64, soliderTransform[0].localPosition.y + 29, 0);
        }
        if (soliderTransform[5] != null)
        {
            soliderTransform[5].localPosition = new Vector3(soliderTransform[0].localPosition.x + 57, soliderTransform[0].localPosition.y + 44, 0);
        }
    }

    void SetRotation(float rotation)
    {
            soliderTransform[0].eulerAngles = new Vector3(0, rotation, 0);
            soliderTransform[1].eulerAngles = new Vector3(0, rotation, 0);
            // Because setTarget only passes 0 or 180, isUp is true exactly when the last leg went
            // toward higher Y.
            if(rotation > 30)
            {
                isUp = false;
            }else{
                isUp = true;
            }
            if (soliderTransform[2] != null)
            {
                soliderTransform[2].eulerAngles = new Vector3(0, rotation, 0);
            }
            if (soliderTransform[3] != null)
            {
                soliderTransform[3].eulerAngles = new Vector3(0, rotation, 0);
            }
            if (soliderTransform[4] != null)
            {
                soliderTransform[4].eulerAngles = new Vector3(0, rotation, 0);
            }
            if (soliderTransform[5] != null)
            {
                soliderTransform[5].eulerAngles = new Vector3(0, rotation, 0);
            }
    }

	private IEnumerator nextTarget(float interval)
	{
		yield return new WaitForSeconds(interval);
        // This traces as follows: if the leg 0→1 raised Y, isUp is true and the leader goes on to
        // 2. The return leg 2→1 then lowers Y, so isUp is false and the leader goes on to 0.
        if (_index == 0)
        {
            _index += 1;
        }
        else if(_index == 1)
        {
            if(!isUp)
            {
                _index -= 1;
            }
            else
            {
                _index += 1;
            }
        }
        else if(_index == 2)
        {
            _index -= 1;
        }
		_currentFrame = 0;
		_isAction = true;
		// Legs toward point 2 take 250 ticks instead of 300. Because the speed is distance divided
		// by ticks, the same distance is covered faster.
		if (_index == 2)
		{
			_totalFrame = 250;
		}
		else
		{
			_totalFrame = 300;
		}
		
		setTarget(points[_index].localPosition);
	}

    

	private void setTarget(Vector3 target)
	{
		_target = target;
        // The distance is measured from the leader, not from this component's own transform, and
        // it is split into _totalFrame per-tick steps.
        float velocityX = (_target.x - soliderTransform[0].localPosition.x) / _totalFrame;
        float velocityY = (_target.y - soliderTransform[0].localPosition.y) / _totalFrame;
        // A leg with no change in Y counts as "up" and gets rotation 180, which also sets isUp to
        // false.
        if (velocityY > 0)
        {
            _direct = "down";
            SetRotation(0);
        }
        else
        {
            _direct = "up";
            SetRotation(180);
        }
        for (int i = 0; i < uispriteAnimations.Length; i++)
        {
            uispriteAnimations[i].namePrefix = "xingzou_" + _direct;
        }
		_speed = new Vector3(velocityX, velocityY, 0);
	}

	private void FixedUpdate()
    {
		

		if (_isAction)
		{
			_currentFrame ++;
			Vector3 localPosition = soliderTransform[0].localPosition;
            soliderTransform[0].localPosition = new Vector3(localPosition.x + _speed.x, localPosition.y + _speed.y, localPosition.z);
            // The leader's position is set again inside SetTransform, along with every follower's
            // offset.
            SetTransform(new Vector3(localPosition.x + _speed.x, localPosition.y + _speed.y, localPosition.z));
			if (_currentFrame >= _totalFrame)
			{
				_isAction = false;
				// This is only a one-second pause at each point, unlike the 10 seconds used by
				// NPC.
				StartCoroutine(nextTarget(1.0f));
			}
		}
	}

    void RandomSpeak()
    {

        // Point 1 uses a translated line formatted with the player's name. Points 0 and 2 use
        // plain localisation keys. Any other index leaves speak empty.
        int speakIndex = RandomKit.randomValue(0, 3);
        string speak = string.Empty;
        if (_index == 0)
        {
            speak = "@windowCitySoliderSpeak1";
        }
        else if (_index == 1)
        {
            speak = Translator.trans("windowCitySoliderSpeak2", Player.self.getName());
        }
        else if (_index == 2)
        {
            speak = "@windowCitySoliderSpeak3";
        }
    }
}
