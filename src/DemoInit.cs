/*
 * Requests screen status 8 and adds DemoChangeScreen to perform the switch. When DemoVar.APP_Type
 * is 1, it swaps the title sprite on eight screens for an alternate one at scale 60. It then
 * removes itself.
 */
using UnityEngine;

public class DemoInit : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Status 8 is also the one the tilt screen's back button requests.
		DemoVar.ScreenStatus = 8 ;
		gameObject.AddComponent("DemoChangeScreen");
		
		if (DemoVar.APP_Type == 1) {
			v2d. ChangeSp(Game. obj ("Dj Screen/title"),"Robibot title");
			v2d. SetScale(Game. obj ("Dj Screen/title"),new Vector3(60,60,60));

			v2d. ChangeSp(Game. obj ("Mainmenu screen/title"),"Robibot title");
			v2d. SetScale(Game. obj ("Mainmenu screen/title"),new Vector3(60,60,60));
			
			v2d. ChangeSp(Game. obj ("Control 01 screen/title"),"Robibot title");
			v2d. SetScale(Game. obj ("Control 01 screen/title"),new Vector3(60,60,60));
			
			v2d. ChangeSp(Game. obj ("Control 05 screen/title"),"Robibot title");
			v2d. SetScale(Game. obj ("Control 05 screen/title"),new Vector3(60,60,60));
			
			v2d. ChangeSp(Game. obj ("Control 02 screen/title"),"Robibot title");
			v2d. SetScale(Game. obj ("Control 02 screen/title"),new Vector3(60,60,60));
			
			v2d. ChangeSp(Game. obj ("Music screen/title"),"Robibot title");
			v2d. SetScale(Game. obj ("Music screen/title"),new Vector3(60,60,60));
			
			v2d. ChangeSp(Game. obj ("Record screen/title"),"Robibot title");
			v2d. SetScale(Game. obj ("Record screen/title"),new Vector3(60,60,60));
			
			v2d. ChangeSp(Game. obj ("DemoShow screen/title"),"Robibot title");
			v2d. SetScale(Game. obj ("DemoShow screen/title"),new Vector3(60,60,60));
		
		}


		// Only this component goes; the DemoChangeScreen added above stays on the object.
		Destroy(this) ;

	}
}
