// Stand-in for iTween, a Unity tweening plug-in that no registry serves: MoveTo and RotateTo move or
// turn the object's local position or angles over "time" after "delay" with the ease, then send
// "oncomplete" with "oncompleteparams" to "oncompletetarget".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only an EaseType value of easeInOutSine eases here; any other, a missing one or an ease named by
/// string runs linear, whereas iTween reads string names and defaults to easeOutExpo.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutSine }

	static readonly List<iTween> running = new List<iTween>();
	Hashtable args;
	bool rotate;
	Vector3 from, to;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	public static void Stop()
	{
		foreach (iTween t in running) Destroy(t);
		running.Clear();
	}

	static void Launch(GameObject target, Hashtable args, bool rotate)
	{
		iTween t = target.AddComponent<iTween>();
		t.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		t.rotate = rotate;
		t.from = rotate ? target.transform.localEulerAngles : target.transform.localPosition;
		t.to = t.args.ContainsKey("rotation") ? (Vector3)t.args["rotation"]
			: new Vector3(t.Get("x", t.from.x), t.Get("y", t.from.y), t.Get("z", t.from.z));
		running.Add(t);
	}

	float Get(string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

	void Update()
	{
		elapsed += Time.deltaTime;
		float delay = Get("delay", 0f), time = Get("time", 1f);
		if (elapsed < delay) return;
		float k = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
		if (args["easetype"] is EaseType && (EaseType)args["easetype"] == EaseType.easeInOutSine) k = (1f - Mathf.Cos(Mathf.PI * k)) / 2f;
		Vector3 v = from + (to - from) * k;
		if (rotate) transform.localEulerAngles = v;
		else transform.localPosition = v;
		if (k < 1f) return;
		running.Remove(this);
		Destroy(this);
		if (args.ContainsKey("oncomplete")) {
			GameObject target = args["oncompletetarget"] as GameObject;
			(target == null ? gameObject : target).SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
		}
	}
}
