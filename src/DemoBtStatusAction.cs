/*
 * Each frame sets its object's alpha to 1 while the static BtStatus flag is true, and to 0.3
 * otherwise.
 */
using UnityEngine;

public class DemoBtStatusAction : MonoBehaviour {

	public static bool BtStatus = false;

	void Update () {
		if (BtStatus) {
			v2d.SetAlpha(gameObject, 1f);
		} else {
			v2d.SetAlpha(gameObject, 0.3f);
		}
	}
}
