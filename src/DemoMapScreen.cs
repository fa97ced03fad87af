/*
 * Shows the control-05 screen with a page05_test_draw component attached and the camera moved onto
 * it, then waits for the back button.
 */
using UnityEngine;

public class DemoMapScreen : MonoBehaviour
{
	private page05_test_draw vpage05_test_draw;
	int flow;

	void Start ()
	{
		flow = 0;
		gameObject.AddComponent ("page05_test_draw");
		vpage05_test_draw = gameObject.GetComponent<page05_test_draw> ();
		Game.obj ("Control 05 screen").transform.localPosition = new Vector3 (0, 0, 0);
		Game.obj ("Main Camera").transform.localPosition = new Vector3 (0, 0, 0);
		Game.obj ("BT status").transform.localPosition = new Vector3 (0, 0, 0);
	}

	void Update ()
	{
		switch (flow) {
		case 0:
			CheckTouch ();
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;
		case 99:
			flow++;
			Destroy (this);
			break;
		}
	}

	void OnDestroy ()
	{
		Game.obj ("Control 05 screen").transform.localPosition = new Vector3 (0, 3000, 0);
	}

	void CheckTouch ()
	{
		string vTouch = Game.get_touch ();
		// Ends the drawing only while still in flow 0 and then requests screen 8 through
		// DemoChangeScreen. Flow 99 makes Update destroy this component, and OnDestroy moves the
		// screen back up to y 3000.
		if (vTouch == "Control 05 BackMenu") {
			if (flow == 0) {
				vpage05_test_draw.end ();
			}
			flow = 99;
			DemoVar.ScreenStatus = 8;
			gameObject.AddComponent ("DemoChangeScreen");
			return;
		}
	}
}
