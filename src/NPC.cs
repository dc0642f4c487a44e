/*
 * Makes a sprite wander back and forth along a chain of point transforms. Start places it on a
 * random point, then a coroutine chooses a neighbouring point. setTarget splits the distance into
 * _totalFrame equal steps and picks the walk animation and facing. FixedUpdate applies one step
 * per physics tick and, on arrival, shows the standing animation and waits 10 seconds before
 * starting the next leg.
 */
using UnityEngine;
using System.Collections;

public class NPC : MonoBehaviour 
{
	public Transform[] points;

	private Vector3 _speed;
	private Vector3 _target;
	private int _index;

	private int _currentFrame;
    private int _totalFrame = 300;
    private bool _isAction;
	private float _fixedScaleX;
	private float _actionInterval = 5.0f;
	private string _direct = string.Empty;

	void Start ()
	{	
		// points must be long enough for any index RandomKit.randomValue(1,4) can return. The
		// first leg starts after a random delay of 0 to 5 seconds, so several NPCs don't all move
		// at once.
		_index = RandomKit.randomValue(1,4);
		transform.localPosition = points[_index].localPosition;
		StartCoroutine(nextTarget(RandomKit.randomValue(0f,5f)));
		_fixedScaleX = transform.localScale.x;
		GetComponent<UISpriteAnimation>().namePrefix = "xingzou_down_01";
	}
	
	private IEnumerator nextTarget(float interval)
	{
		yield return new WaitForSeconds(interval);
			int randomNum = RandomKit.randomValue(0,1);
			if (randomNum == 0)
			{
				_index --;
			}
			else
			{
				_index ++;
			}
        // These two lines bounce the index off the ends of the array. With 5 points, stepping from
        // 4 to 5 gives 3, and stepping from 0 to -1 gives 1.
        _index = _index >= points.Length ? points.Length - 2 : _index;
        _index = _index < 0 ? 1 : _index;
		_currentFrame = 0;
		_isAction = true;
		setTarget(points[_index].localPosition);
	}
	
	private void setTarget(Vector3 target)
	{
		_target = target;
        // The velocity is per FixedUpdate step, not per second. For a target 300 units to the
        // right, velocityX is 1, and the sprite arrives after 300 ticks.
        float velocityX = (_target.x - transform.localPosition.x) / _totalFrame;
        float velocityY = (_target.y - transform.localPosition.y) / _totalFrame;
        if (velocityY > 0)
        {
            _direct = "down";
        }
        else
        {
            _direct = "up";
        }
        GetComponent<UISpriteAnimation>().namePrefix = "xingzou_" + _direct;
		// Facing is done by the sign of the X scale, so the sprite is mirrored when it moves left
		// or straight up or down. _fixedScaleX keeps the original magnitude.
		if (velocityX > 0)
		{
			transform.localScale = new Vector3(_fixedScaleX, transform.localScale.y, transform.localScale.z);
		}
		else
		{
			transform.localScale = new Vector3(-_fixedScaleX, transform.localScale.y, transform.localScale.z);
		}
        _speed = new Vector3(velocityX, velocityY, 0);
	}
	
	private void FixedUpdate()
	{
		if (_isAction)
		{
			_currentFrame ++;
			Vector3 localPosition = transform.localPosition;
			transform.localPosition = new Vector3(localPosition.x + _speed.x, localPosition.y + _speed.y, localPosition.z);
			// _isAction is cleared before the coroutine starts, so no further steps are applied
			// while the NPC stands and waits.
			if (_currentFrame >= _totalFrame)
			{
				_isAction = false;
				StartCoroutine(nextTarget(10f));
                GetComponent<UISpriteAnimation>().namePrefix = "zhanli_" + _direct;
            }
        }
	}
}
