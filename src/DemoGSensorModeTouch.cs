/*
 * Turns phone tilt into movement commands. Start saves the sensor's GX and GY as a baseline. While
 * flow is 0, Update passes the offset from that baseline to check_xy once a second. There a
 * dominant offset beyond 2 sends a direction command and lights one arrow, and both axes back
 * within 2 release it. The back button sets flow to 99, which switches screens, shuts the sensor
 * down and destroys this component. record_direction (0, 1, 2, 4 or 8) is shared by UpdateIcon,
 * check_xy and KeepSendCommand.
 */
using UnityEngine;
using System.Collections;

public class DemoGSensorModeTouch : MonoBehaviour {

	/// <summary>
	/// 0 polls touch and tilt, 99 leaves the screen, and 1 to 4 do nothing.
	/// </summary>
	int flow ;
	/// <summary>
	/// Baseline tilt is captured only when DEBUG_MODE is false, and read only under the same
	/// condition.
	/// </summary>
	float record_first_x;
	float record_first_y;
	float time;
	int record_direction ;

	DemoFaceControl vDemoFaceControl ;
	int NextScreenStatus;

	GameObject EffForward;
	GameObject EffBackward;
	GameObject EffRight;
	GameObject EffLeft;

	/// <summary>
	/// Set when a direction-1 tilt is released; while set, check_xy refuses direction 2 until
	/// DelayCancelForwardFlag clears it.
	/// </summary>
	bool StopForwardFlag;

	void Awake () {
	} 

	void Start () {
		flow = 0;
		time = 0.0f;
		StopForwardFlag = false;

		record_direction = 0;

		if (DemoVar.DEBUG_MODE == false) {
			plugins. init_sensor() ;
			record_first_x = plugins. GX;
			record_first_y = plugins. GY;
		}

		EffForward 	= Game. obj("Control 02 screen/Control 02 direction forrward") ;
		EffBackward = Game. obj("Control 02 screen/Control 02 direction backward") ;
		EffRight 	= Game. obj("Control 02 screen/Control 02 direction right") ;
		EffLeft 	= Game. obj("Control 02 screen/Control 02 direction left") ;

		UpdateIcon(0);

		vDemoFaceControl = Game. obj("FaceControl").GetComponent<DemoFaceControl>() ;
		vDemoFaceControl.FaceInit() ;

		Game. obj("Main Camera"). transform.localPosition = new Vector3(0f, 4000f,0f) ;
		Game. obj("BT status"). transform.localPosition = new Vector3(0f, 4000f,0f) ;
	}
	
	// Update is called once per frame
	void Update () {

		switch(flow){
		case 0 :
			CheckTouch();
			time = time + Time.deltaTime;
			// Sampling once a second can miss a tilt shorter than that; time resets to 0, so any
			// overshoot past 1 is dropped.
			if (time >= 1f) {
				time = 0f;
				if (DemoVar.DEBUG_MODE == false && DemoVar.APP_BAD_VERSION == 0) {
					float gx = plugins. GX - record_first_x ;
					float gy = plugins. GY - record_first_y ;
					check_xy(gx,gy);
				}
			}
			break;
		case 1 :
			break;
		case 2 :
			break;
		case 3 :
			break;
		case 4 :
			break;
		case 99 :
			// flow++ makes it 100, which matches no case, so the switch runs once even though
			// Destroy only takes effect at the end of the frame.
			DemoVar.ScreenStatus = NextScreenStatus;

			gameObject.AddComponent("DemoChangeScreen");
			flow++;

			if (DemoVar.DEBUG_MODE == false) {
				plugins. destroy_sensor();
			}

			Destroy(this);
			break;
		}

		if (DemoVar.CommandType == 1) {
			KeepSendCommand();
		}

	}//void Update () 

	/// <summary>
	/// Sends the same (9, 0) that check_xy sends before each new direction and on release.
	/// </summary>
	void OnDestroy(){
		demo_send_command.send(9,0);
	}

	void CheckTouch(){

		string vTouch = Game. get_touch() ;

		if (vTouch == "Control 02 BackMenu") {
		         flow = 99 ;
		         NextScreenStatus = 8 ;
		         return ;
		}
	}

	/// <summary>
	/// The axis with the larger magnitude decides. For example, xx 3 and yy 1 give direction 1 and
	/// command (1, 0), while xx -1 and yy -2.5 give direction 8 and command (3, 0). A direction
	/// already held sends nothing again.
	/// </summary>
	void check_xy(float xx, float yy){
		// 判斷哪個方向角度比較大
		if (Mathf.Abs(xx) > Mathf.Abs(yy)) {
			// 左右比較大
			if (xx > 2f) {
				if (record_direction != 1){
					demo_send_command.send(9,0);
					demo_send_command.send(1, 0);
					record_direction = 1;
					UpdateIcon(record_direction) ;
				}
			} else if (xx < -2f){
				// Refused while StopForwardFlag is set, that is, for
				// DemoVar.ForwardBackwardDelayTime after direction 1 was released.
				if (record_direction != 2 && StopForwardFlag==false){
					demo_send_command.send(9,0);
					demo_send_command.send(2, 0);
					record_direction = 2;
					UpdateIcon(record_direction) ;
				}
			}

		} else {
			// 前後比較大
			if (yy > 2f){
				if (record_direction != 4){
					demo_send_command.send(9,0);
					demo_send_command.send(4, 0);
					record_direction = 4;
					UpdateIcon(record_direction) ;
				}
			} else if (yy < -2f){
				if (record_direction != 8){
					demo_send_command.send(9,0);
					demo_send_command.send(3, 0);
					record_direction = 8;
					UpdateIcon(record_direction) ;
				}
			}
		}

		// An offset of exactly 2 neither starts nor releases a direction, so the previous state
		// holds.
		if (Mathf.Abs(xx) < 2f && Mathf.Abs(yy) < 2f && record_direction != 0) {
			if (record_direction == 1){
				// Only releasing direction 1 arms the delay flag.
				StopForwardFlag = true ;
				StartCoroutine( DelayCancelForwardFlag());
			}
			demo_send_command.send(9,0);
			record_direction = 0;
			UpdateIcon(record_direction) ;
		}



	}//void check_xy(float xx, float yy)

	IEnumerator DelayCancelForwardFlag(){
		yield return new WaitForSeconds(DemoVar.ForwardBackwardDelayTime);
		StopForwardFlag = false;
	}

	/// <summary>
	/// Hides all four arrows, then shows one for 1, 2, 4 or 8; 0 or any other value leaves all
	/// hidden.
	/// </summary>
	void UpdateIcon(int n){
		v2d.SetAlpha(EffForward, 0f) ;
		v2d.SetAlpha(EffBackward, 0f) ;
		v2d.SetAlpha(EffRight, 0f) ;
		v2d.SetAlpha(EffLeft, 0f) ;
		switch (n) {
		case 0 :
			break;
		case 1:
			v2d.SetAlpha(EffForward, 1f);
			break ;
		case 2 :
			v2d.SetAlpha(EffBackward, 1f);
			break ;
		case 4 :
			v2d.SetAlpha(EffRight, 1f);
			break ;
		case 8 :
			v2d.SetAlpha(EffLeft, 1f);
			break ;
		}
		
	}

	/// <summary>
	/// The accumulator lives in DemoVar, not in this object. The held direction's command is resent
	/// once a second, with the same mapping as check_xy; direction 0 sends nothing.
	/// </summary>
	void KeepSendCommand(){
		DemoVar.KeepSendCommandTime = DemoVar.KeepSendCommandTime + Time.deltaTime;
		if(DemoVar.KeepSendCommandTime >= 1.0f){
			DemoVar.KeepSendCommandTime = 0.0f;
			switch (record_direction) {
			case 1:
				demo_send_command.send(1, 0);
				break ;
			case 2 :
				demo_send_command.send(2, 0);
				break ;
			case 4 :
				demo_send_command.send(4, 0);
				break;
			case 8 :
				demo_send_command.send(3, 0);
				break ;
			}
		}
	}




}//public class DemoGSensorModeTouch : MonoBehaviour
