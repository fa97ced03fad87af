/*
 * Derives the visible width from DemoVar.OrthographicSize and aspect ratio, then places the back
 * button on five screens 90 units (50 plus 40) right of the left edge, at fixed y 325 and z 900.
 * All work happens in Awake; Start and Update are empty.
 */
using UnityEngine;

public class DemoInitBackKeyLocation : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
		float screen_width = DemoVar.OrthographicSize  * 2f * ((float)Screen.width / Screen.height);	
		
		float x = -(screen_width/2f) + 50f ;

		Game. obj("Control 01 screen/Control 01 BackMenu").transform.localPosition = new Vector3(x+40f,325f,900f);
		Game. obj("Control 05 screen/Control 05 BackMenu").transform.localPosition = new Vector3(x+40f,325f,900f);
		Game. obj("Dj Screen/Dj Screen BackMenu").transform.localPosition = new Vector3(x+40f,325f,900f);
		Game. obj("Music screen/Music screen BackMenu").transform.localPosition = new Vector3(x+40f,325f,900f);
		Game. obj("Record screen/Record screen BackMenu").transform.localPosition = new Vector3(x+40f,325f,900f);

	}//void Awake () 

	void Start () {

	}

	void Update () {
	
	}
}
