/*
 * Static helpers that set an object's texture by resource name, set its local scale, or set its
 * material's alpha while keeping the colour's other channels.
 */
using UnityEngine;

public class v2d {

	public static void ChangeSp(GameObject obj, string sp)
	{
		obj.renderer.material.mainTexture = Game.get_sp(sp);
	}

	public static void SetScale(GameObject obj, Vector3 v)
	{
		obj.transform.localScale = v;
	}

	public static void SetAlpha(GameObject obj, float a)
	{
		// Color is a struct, so it is copied, changed and assigned back.
		Color c = obj.renderer.material.color;
		c.a = a;
		obj.renderer.material.color = c;
	}
}
