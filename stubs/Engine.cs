// The engine's own part of the Unity stand-in, which Unity runs natively: the frames, 30 a second
// (Awake, Start, Update, OnGUI, coroutines, sound, then Destroy and OnDestroy), and the touchscreen.
// The start program (host/) and the tests drive it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const int FramesPerSecond = 30;
		internal static int frame;
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<AudioSource> sources = new List<AudioSource>();
		static readonly List<Object> doomed = new List<Object>();

		internal class Finger { public int id; public Vector2 pos; public TouchPhase phase; public GameObject on; }
		internal static readonly List<Finger> fingers = new List<Finger>();

		internal static void Added(Component c)
		{
			if (c is AudioSource) sources.Add((AudioSource)c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			Send(b, "Awake");
		}

		internal static void Destroy(Object o)
		{
			if (ReferenceEquals(o, null) || o.doomed || o.destroyed) return;
			o.doomed = true;
			doomed.Add(o);
		}

		public static void Frame()
		{
			frame++;
			// Every frame lasts exactly 1/30 s here; in Unity, deltaTime is the measured time
			// since the last frame.
			Time.deltaTime = 1f / FramesPerSecond;
			Time.time = (float)frame / FramesPerSecond;
			Touch[] touches = new Touch[fingers.Count];
			for (int i = 0; i < touches.Length; i++)
				touches[i] = new Touch { fingerId = fingers[i].id, position = fingers[i].pos, phase = fingers[i].phase };
			Input.touches = touches;
			if (touches.Length > 0) Input.mousePosition = touches[0].position;

			// behaviours added by a Start start in the same frame
			for (int i = 0; i < behaviours.Count; i++)
				if (!behaviours[i].started && !behaviours[i].doomed) {
					behaviours[i].started = true;
					Send(behaviours[i], "Start");
				}
			MonoBehaviour[] now = behaviours.ToArray();
			foreach (MonoBehaviour b in now) if (b.started && !b.doomed && b.enabled) Send(b, "Update");
			// Called once per frame here; Unity calls OnGUI once per GUI event, often several
			// times a frame.
			foreach (MonoBehaviour b in now) if (b.started && !b.doomed && b.enabled) Send(b, "OnGUI");
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started) b.RunCoroutines();
			foreach (AudioSource a in sources.ToArray()) a.Advance(Time.deltaTime);

			while (doomed.Count > 0) {
				Object o = doomed[0];
				doomed.RemoveAt(0);
				o.destroyed = true;
				Component c = o as Component;
				if (ReferenceEquals(c, null)) continue;
				c.gameObject.components.Remove(c);
				sources.Remove(c as AudioSource);
				if (c is MonoBehaviour && behaviours.Remove((MonoBehaviour)c)) Send(c, "OnDestroy");
			}

			fingers.RemoveAll(f => f.phase == TouchPhase.Ended || f.phase == TouchPhase.Canceled);
			foreach (Finger f in fingers) f.phase = TouchPhase.Stationary;
		}

		internal static T Running<T>() where T : MonoBehaviour
		{
			foreach (MonoBehaviour b in behaviours) if (b is T && !b.doomed) return (T)b;
			return null;
		}

		public static Component[] ComponentsOf(GameObject g) { return g.components.ToArray(); }
		public static Vector3[] PointsOf(LineRenderer line) { return line.positions; }

		// the touchscreen: a finger put down on an object at a screen point, moved, lifted
		public static int Down(GameObject on, float x, float y)
		{
			int id = 0;
			while (fingers.Exists(f => f.id == id)) id++;
			fingers.Add(new Finger { id = id, pos = new Vector2(x, y), phase = TouchPhase.Began, on = on });
			return id;
		}

		public static void Move(int id, float x, float y)
		{
			Finger f = Get(id);
			f.pos = new Vector2(x, y);
			f.phase = TouchPhase.Moved;
		}

		public static void Up(int id) { Get(id).phase = TouchPhase.Ended; }

		// the phone takes the touch away (a call comes in, too many fingers): it ends without a lift
		public static void Cancel(int id) { Get(id).phase = TouchPhase.Canceled; }

		static Finger Get(int id)
		{
			Finger f = fingers.Find(g => g.id == id);
			if (f == null) throw new ArgumentException("no finger " + id + " is down");
			return f;
		}

		static void Send(Component c, string message)
		{
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) Invoke(c, m, null);
		}

		// an exception thrown by a script is printed and the frame goes on, as Unity does
		internal static void Invoke(object target, MethodInfo m, object[] args)
		{
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
		}

		internal static void Report(Exception e)
		{
			StackFrame f = new StackTrace(e).GetFrame(0);
			MethodBase m = f == null ? null : f.GetMethod();
			Console.WriteLine(e.GetType().Name + ": " + e.Message + (m == null ? string.Empty : " (at " + m.DeclaringType.Name + "." + m.Name + ")"));
		}
	}
}
