/*
 * A one-shot behaviour that, on Start, maps DemoVar.ScreenStatus to the name of a screen script,
 * adds a FadeIn carrying that name to the target object, and removes itself. Case 3 also moves the
 * camera and the BT status object to the origin, and case 5 moves them to y 5000 and adds no
 * FadeIn. Case 7 puts the FadeIn on "Dj Screen" rather than on this object. A value outside 0 to 9
 * only removes the component.
 */
using UnityEngine;

public class DemoChangeScreen : MonoBehaviour {

	//---依 DemoVar.ScreenStatus 淡入後 啟動該頁面的 script---//
	void Start () {
		GameObject target = gameObject;
		string script_name = string.Empty;

		switch (DemoVar.ScreenStatus) {
		case 0:
			script_name = "DemoGSensorModeTouch";
			break;
		case 1:
			script_name = "DemoMapScreen2";
			break;
		case 2:
			script_name = "DemoDirectionModeTouch";
			break;
		case 3:
			script_name = "DemoPullBarModeTouch";
			MoveCamera(new Vector3(0f, 0f, 0f));
			break;
		case 4:
			script_name = "DemoMapScreen";
			break;
		case 5:  //DemoMusicControl 一直在 Music screen 上
			MoveCamera(new Vector3(0f, 5000f, 0f));
			break;
		case 6:
			script_name = "DemoRecordScreen";
			break;
		case 7:
			script_name = "DemoDJControl2";
			target = Game.obj("Dj Screen");
			break;
		case 8:
			script_name = "DemoMainmenuMain";
			break;
		case 9:
			script_name = "DemoShowMain";
			break;
		}

		if (script_name != string.Empty) {
			FadeIn vFadeIn = target.AddComponent<FadeIn>();
			vFadeIn.script_name = script_name;
		}
		Destroy(this);
	}

	void MoveCamera (Vector3 v) {
		Game.obj("Main Camera").transform.localPosition = v;
		Game.obj("BT status").transform.localPosition = v;
	}
}
