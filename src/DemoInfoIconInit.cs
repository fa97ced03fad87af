using UnityEngine;

public class DemoInfoIconInit : MonoBehaviour {

	// Use this for initialization
	void Awake () {

		float real_orthographicSize = DemoVar.OrthographicSize  * 2f * ((float)Screen.width / Screen.height);

		float a = -(real_orthographicSize/2f) + 80f ;

		Vector3 b = gameObject.transform.localPosition;
		b.x = a ;
		gameObject.transform.localPosition = b ;

	}
	
	void Start () {
		Destroy(this) ;
	}
}
