// Replacement for the iTween plug-in: ValueTo runs a value from "from" to "to" over "time" as frames run, sending onstart, onupdate and oncomplete; nothing else moves.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>The easings the game names; values run linearly here.</summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutQuart, easeOutQuint, easeOutExpo, easeInBack }

	Hashtable args;
	float elapsed;
	bool started;
	bool done;

	/// <summary>Keys and values in turn.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Adds a tween to the target that sends it onupdate(value) each frame, "delay" seconds after the call and for "time" seconds (1 by default).</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLower()] = e.Value;
		target.AddComponent<iTween>().args = clean;
	}

	/// <summary>A shake ends where it started, so nothing moves.</summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
	}

	void Update()
	{
		if (done || args == null) return;
		float time = Number("time", 1f), delay = Number("delay", 0f);
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!started)
		{
			started = true;
			Send("onstart", "onstarttarget", args["onstartparams"]);
		}
		float t = time > 0f ? (elapsed - delay) / time : 1f;
		if (t < 1f)
		{
			Send("onupdate", "onupdatetarget", Lerp(args["from"], args["to"], t));
			return;
		}
		done = true;
		Send("onupdate", "onupdatetarget", args["to"]);
		Destroy(this);
		Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
	}

	float Number(string key, float otherwise)
	{
		return args[key] == null ? otherwise : Convert.ToSingle(args[key]);
	}

	void Send(string key, string targetKey, object value)
	{
		string method = args[key] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject receiver = args[targetKey] as GameObject;
		if (receiver == null) receiver = gameObject;
		if (value == null) receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	static object Lerp(object from, object to, float t)
	{
		if (from is Vector3 && to is Vector3) return (Vector3)from + ((Vector3)to - (Vector3)from) * t;
		if (from is Vector2 && to is Vector2) return (Vector2)from + ((Vector2)to - (Vector2)from) * t;
		if (from is IConvertible && to is IConvertible && !(from is string))
		{
			float a = Convert.ToSingle(from), b = Convert.ToSingle(to);
			return a + (b - a) * t;
		}
		return to;
	}
}
