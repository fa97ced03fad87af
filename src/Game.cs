/*
 * Static helpers the screens share to find objects, hide and show them, read touches and load
 * textures by resource name. obj_off hides an object by moving it to (10000, 10000, 0) and first
 * stores its place in OnLocation. obj_on restores that place only when the object still stands at
 * the hiding point and has a stored place. The touch getters name the collider hit by a ray from
 * the main camera through the first touch in the wanted phase, and fall back to the mouse button.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game {

	//---obj_off 前的位置---//
	static Dictionary<GameObject, Vector3> OnLocation = new Dictionary<GameObject, Vector3>();
	static Vector3 OffLocation = new Vector3(10000f, 10000f, 0f);

	public static GameObject obj(string path)
	{
		return GameObject.Find(path);
	}

	public static void obj_on(string path)
	{
		obj_on(obj(path));
	}

	public static void obj_on(GameObject o)
	{
		// An object that was never hidden, or was moved after hiding, is left where it is.
		if (o.transform.localPosition == OffLocation && OnLocation.ContainsKey(o)) {
			o.transform.localPosition = OnLocation[o];
		}
	}

	public static void obj_off(string path)
	{
		obj_off(obj(path));
	}

	public static void obj_off(GameObject o)
	{
		// A second obj_off finds the object already at the hiding point, so the first stored place
		// is kept.
		if (o.transform.localPosition != OffLocation) {
			OnLocation[o] = o.transform.localPosition;
			o.transform.localPosition = OffLocation;
		}
	}

	//---這個 frame 放開的手指 下面的物件---//
	public static string get_touch()
	{
		return touch_name(TouchPhase.Ended, Input.GetMouseButtonUp(0));
	}

	//---這個 frame 按下的手指 下面的物件---//
	public static string get_touch_began()
	{
		return touch_name(TouchPhase.Began, Input.GetMouseButtonDown(0));
	}

	public static Vector3 get_touch_move()
	{
		// Converts the first touch, or else the mouse, from screen to world coordinates.
		if (Input.touchCount > 0) return Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
		return Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	static string touch_name(TouchPhase phase, bool mouse)
	{
		// Only the first touch in the phase counts, and an empty string means that nothing was
		// pressed or that the ray hit no collider.
		foreach (Touch t in Input.touches) {
			if (t.phase == phase) return hit_name(t.position);
		}
		if (mouse) return hit_name(Input.mousePosition);
		return string.Empty;
	}

	static string hit_name(Vector3 p)
	{
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(p), out hit)) return hit.collider.name;
		return string.Empty;
	}

	public static Texture2D get_sp(string name)
	{
		return Resources.Load<Texture2D>(name);
	}

	public static void set_angel(GameObject o, Vector3 v)
	{
		o.transform.localEulerAngles = v;
	}

	public static void destroy_component(GameObject o, string type)
	{
		// Finds the component by type name and does nothing when there is none.
		Component c = o.GetComponent(type);
		if (c != null) Object.Destroy(c);
	}
}
