/*
 * Moves its object to 80 units right of the screen's left edge, derived from
 * DemoVar.OrthographicSize and aspect ratio, then removes itself.
 */
using UnityEngine;

public class DemoInfoIconInit : MonoBehaviour {

	// Use this for initialization
	void Awake () {

		float screen_width = DemoVar.OrthographicSize  * 2f * ((float)Screen.width / Screen.height);

		float x = -(screen_width/2f) + 80f ;

		Vector3 pos = gameObject.transform.localPosition;
		pos.x = x ;
		gameObject.transform.localPosition = pos ;

	}
	
	void Start () {
		Destroy(this) ;
	}
}
