/*
 * Runs the main menu: six icons sit on a wheel (the frame object) that the user turns by dragging
 * sideways, and tapping the icon that is already selected opens another screen. While a drag is
 * held, CheckTouch rotates the wheel directly. MoveFrameNext or MoveFrameBack then set a target
 * angle, and MoveToNext turns toward it each frame. On arrival IconSelect steps with wrap between
 * 1 and 6, UpdateIcon restyles the icons and SendPageCommand sends that page's command. The
 * selection is kept in DemoVar across screen changes, and icon 03 also toggles an auto-run mode
 * shown by a spinning coloured circle.
 */
using UnityEngine;

public class DemoMainmenuMain : MonoBehaviour
{
	/// <summary>
	/// Selected icon, 1 to 6. In UpdateIcon icon 1 sits at 0 degrees and each next icon 42 degrees
	/// further, so icons 4 to 6 are stored as -126, -84 and -42.
	/// </summary>
	private int IconSelect = 1;
	private int flow = 0;
	private GameObject frame;
	private GameObject frame01, frame02, frame03, frame04, frame05, frame06;
	private GameObject frame07, frame08;
	private GameObject[] frame_array;
	private GameObject circle;
	private bool touched;
	private float moved;
	/// <summary>
	/// Net sideways drag, in world units, past which a swipe turns the wheel one step instead of
	/// snapping back.
	/// </summary>
	private float MoveMinLenth = 170.0f;
	private float RecordTouchX;
	private float RecordFirstX;
	private bool Moving = false;
	private float MoveLenth;
	private int NextScreenId;
	private int DemoShowTouchNum;
	private float DemoShowTouchTime;
	private bool AutoRunFlag = false;
	private float AutoRunCircleAngle = 0;
	private float RecordTouchDownTime = 0;
	private float NextAngle;
	private float NowAngle;
	/// <summary>
	/// Set by MoveFrameBack so that MoveToNext keeps IconSelect unchanged when it reaches the
	/// target; MoveToNext clears it after use.
	/// </summary>
	private bool MoveFrameBack_flag = false;

	void Start ()
	{
		flow = 0;
		touched = false;
		moved = 0;
		Moving = false;
		AutoRunFlag = false;
		DemoVar.AutoRunStatus = 0;
		DemoShowTouchNum = 0;
		DemoShowTouchTime = 0;

		frame = Game.obj ("Mainmenu screen/frame");
		frame01 = Game.obj ("Mainmenu screen/frame/Mainmenu icon 01");
		frame02 = Game.obj ("Mainmenu screen/frame/Mainmenu icon 02");
		frame03 = Game.obj ("Mainmenu screen/frame/Mainmenu icon 03");
		frame04 = Game.obj ("Mainmenu screen/frame/Mainmenu icon 04");
		frame05 = Game.obj ("Mainmenu screen/frame/Mainmenu icon 05");
		frame06 = Game.obj ("Mainmenu screen/frame/Mainmenu icon 06");
		frame07 = Game.obj ("Mainmenu screen/frame/Mainmenu icon right");
		frame08 = Game.obj ("Mainmenu screen/frame/Mainmenu icon left");
		frame_array = new GameObject[] { frame01, frame02, frame03, frame04, frame05, frame06, frame07, frame08 };
		circle = Game.obj ("Mainmenu screen/frame/mainmenu circle");
		// Parks the auto-run circle at x 5000 until EnableAutoRun moves it onto icon 03.
		circle.transform.localPosition = new Vector3 (5000, 0, 0);

		// The first visit starts on icon 1; later visits restore the icon that was saved in
		// DemoVar when this menu last left through flow 99.
		if (DemoVar.MainmenuAlreadyInit == false) {
			IconSelect = 1;
			UpdateIcon (IconSelect);
			DemoVar.MainmenuAlreadyInit = true;
		} else {
			IconSelect = DemoVar.RecordMainmenuLastStatus;
			UpdateIcon (IconSelect);
		}

		Game.obj ("Main Camera").transform.localPosition = new Vector3 (-2000, 3000, 0);
		Game.obj ("BT status").transform.localPosition = new Vector3 (-2000, 3000, 0);

		// The page command for the restored icon is not sent here; Update sends it once
		// demo_send_command.flow reaches 3.
		demo_send_command.Send_0xAAAA ();

		DemoVar.FirstIntoMainmenu = true;
	}

	void Update ()
	{
		// FirstIntoMainmenu is set at the end of Start, so this fires on just one frame per visit.
		if (DemoVar.FirstIntoMainmenu && demo_send_command.flow == 3) {
			SendPageCommand (IconSelect);
			DemoVar.FirstIntoMainmenu = false;
		} 


		// Called every frame, even outside flow 0, so a turn that has already started still
		// finishes.
		MoveToNext ();

		// Turns the circle by -100 degrees per second and adds 360 once it passes -360, so the
		// value stays bounded.
		if (AutoRunFlag) {
			AutoRunCircleAngle -= Time.deltaTime * 100.0f;
			if (AutoRunCircleAngle < -360) {
				AutoRunCircleAngle += 360;
			}
			Game.set_angel (circle, new Vector3 (0, 0, AutoRunCircleAngle));
		}

		switch (flow) {
		case 0:
			// Input is ignored while the wheel is settling, so a new drag cannot change NextAngle
			// in the middle of a turn.
			if (Moving == false) {
				CheckTouch ();
			}
			RunDemoShowTouch ();
			break;
		case 1: // do nothing wait change screen;
			break;
		case 2:
			break;
		case 3:
			break;
		// Bumping flow to 100 makes this branch run once: the next screen id goes to DemoVar,
		// DemoChangeScreen is attached and IconSelect is saved for the next Start, and then this
		// component removes itself.
		case 99:
			flow++;
			DemoVar.ScreenStatus = NextScreenId;
			gameObject.AddComponent ("DemoChangeScreen");
			DemoVar.RecordMainmenuLastStatus = IconSelect;
			Destroy (this);
			break;
		}
	}



	/// <summary>
	/// Resets all eight icons to scale 200, enlarges the icon for cnt to 242, turns the wheel to
	/// that icon's angle and stores the angle in NowAngle. Icons 2 and 3 share one layout of the
	/// two side buttons and icons 4 and 5 share another; icons 1 and 6 leave those buttons where
	/// they were. A cnt outside 1 to 6 only resets the scales.
	/// </summary>
	void UpdateIcon (int cnt)
	{
		for (int i = 0; i < frame_array.Length; i++) {
			v2d.SetScale (frame_array [i], new Vector3 (200, 200, 200));
		}

		switch (cnt) {
		case 1: // demo
			NowAngle = 0;
			v2d.SetScale (frame01, new Vector3 (242, 242, 242));	
			Game.set_angel (frame, new Vector3 (0, 0, 0));

			break;
		case 2: // recorder
			NowAngle = 42;
			v2d.SetScale (frame02, new Vector3 (242, 242, 242));

			Game.set_angel (frame, new Vector3 (0, 0, 42));

			frame08.transform.localPosition = new Vector3 (158, -733, 719);
			Game.set_angel (frame08, new Vector3 (0, 0, -168));
			v2d.ChangeSp (frame08, "main_btn_recoder");
			frame07.transform.localPosition = new Vector3 (607, -442, 719);
			Game.set_angel (frame07, new Vector3 (0, 0, 234));
			v2d.ChangeSp (frame07, "main_btn_music");
			break;
		case 3: // music
			NowAngle = 84;
			v2d.SetScale (frame03, new Vector3 (242, 242, 242));

			Game.set_angel (frame, new Vector3 (0, 0, 84));
			frame08.transform.localPosition = new Vector3 (158, -733, 719);
			Game.set_angel (frame08, new Vector3 (0, 0, -168));
			v2d.ChangeSp (frame08, "main_btn_recoder");
			frame07.transform.localPosition = new Vector3 (607, -442, 719);
			Game.set_angel (frame07, new Vector3 (0, 0, 234));
			v2d.ChangeSp (frame07, "main_btn_music");
			break;
		case 4: // dance
			NowAngle = -126;
			v2d.SetScale (frame04, new Vector3 (242, 242, 242));	

			Game.set_angel (frame, new Vector3 (0, 0, -126));
			frame08.transform.localPosition = new Vector3 (-151, -733, 719);
			Game.set_angel (frame08, new Vector3 (0, 0, 168));
			v2d.ChangeSp (frame08, "main_btn_dance");
			frame07.transform.localPosition = new Vector3 (372, -650, 719);
			Game.set_angel (frame07, new Vector3 (0, 0, 210));
			v2d.ChangeSp (frame07, "main_btn_path");
			break;
		case 5: // route
			NowAngle = -84;
			v2d.SetScale (frame05, new Vector3 (242, 242, 242));

			Game.set_angel (frame, new Vector3 (0, 0, -84));
			frame08.transform.localPosition = new Vector3 (-151, -733, 719);
			Game.set_angel (frame08, new Vector3 (0, 0, 168));
			v2d.ChangeSp (frame08, "main_btn_dance");
			frame07.transform.localPosition = new Vector3 (372, -650, 719);
			Game.set_angel (frame07, new Vector3 (0, 0, 210));
			v2d.ChangeSp (frame07, "main_btn_path");
			break;
		case 6: // Fun
			NowAngle = -42;
			v2d.SetScale (frame06, new Vector3 (242, 242, 242));	

			Game.set_angel (frame, new Vector3 (0, 0, -42));
			break;
		}
	}

	/// <summary>
	/// Acts only when the tapped collider is the icon already selected; a tap on any other icon
	/// does nothing here. Icons 01, 02, 04, 05 and 06 set screen ids 2, 4, 5, 6 and 7 and hand over
	/// through flow 99.
	/// </summary>
	void CheckTouchIcon (string vTouch)
	{
		if (vTouch == "Mainmenu icon 01") {
			if (IconSelect == 1) {
				NextScreenId = 2;
				flow = 99;
			}
		} 

		if (vTouch == "Mainmenu icon 02") {
			if (IconSelect == 2) {
				NextScreenId = 4;
				flow = 99;
			}
		}

		if (vTouch == "Mainmenu icon 03") {
			if (DemoVar.APP_BAD_VERSION == 1) {
				return;
			}

			if (IconSelect == 3) {
				// Each tap on the selected icon 03 advances DemoVar.AutoRunStatus. Status 0 starts
				// auto run with the red circle, statuses 1 to 4 swap its colour, and status 5
				// calls DisableAutoRun, which sets the status back to 0; status 6 does nothing.
				switch (DemoVar.AutoRunStatus) {
				case 0: // first in 
					EnableAutoRun ();
					v2d.ChangeSp (circle, "circle_red");
					DemoVar.AutoRunStatus++;
					break;
				case 1: // change color 
					v2d.ChangeSp (circle, "circle_yellow");
					DemoVar.AutoRunStatus++;
					break;
				case 2:
					v2d.ChangeSp (circle, "circle_green");
					DemoVar.AutoRunStatus++;
					break;
				case 3:
					v2d.ChangeSp (circle, "circle_blue");
					DemoVar.AutoRunStatus++;
					break;
				case 4:
					v2d.ChangeSp (circle, "circle_dblue");
					DemoVar.AutoRunStatus++;
					break;
				case 5:// disable
					DisableAutoRun ();
					break;
				case 6:
					break;
				}
			}
		}

		if (vTouch == "Mainmenu icon 04") {
			if (IconSelect == 4) {
				NextScreenId = 5;
				flow = 99;
			}
		}

		if (vTouch == "Mainmenu icon 05") {
			if (IconSelect == 5) {
				NextScreenId = 6;
				flow = 99;
			}
		}

		if (vTouch == "Mainmenu icon 06") {
			if (IconSelect == 6) {
				NextScreenId = 7;
				flow = 99;
			}
		}
	}

	/// <summary>
	/// Tracks one mouse or touch gesture: the press records the start, a held drag rotates the
	/// wheel, and the release decides between a tap, a snap back and a step.
	/// </summary>
	void CheckTouch ()
	{
		if (Input.GetMouseButtonDown (0)) {
			touched = true;
			moved = 0;
			Vector3 v3 = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0);
			// Positions are compared in world x, so MoveMinLenth and the tap limit of 20 are world
			// units, not pixels.
			RecordTouchX = Camera.main.ScreenToWorldPoint (v3).x;
			RecordFirstX = 0;
			RecordTouchDownTime = Time.time;
		}

		if (Input.GetMouseButton (0)) {
			if (touched) {
				Vector3 v3 = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0);
				float nowX = Camera.main.ScreenToWorldPoint (v3).x;
				float add_x = nowX - RecordTouchX;
				moved += Mathf.Abs (add_x);

				// The wheel follows the finger at a tenth of a degree per world unit; for example,
				// a 50-unit drag turns it 5 degrees.
				MoveFrame (add_x / 10.0f);

				RecordTouchX = nowX;
				RecordFirstX += add_x;
				// Once the net drag passes 170, the step is committed while the finger is still
				// down; clearing touched makes the later release return early.
				if (Mathf.Abs (RecordFirstX) > MoveMinLenth) {
					DisableAutoRun ();
					MoveFrameNext (RecordFirstX);
					touched = false;
					moved = 0;
				}
			}
		}

		if (Input.GetMouseButtonUp (0)) {
			if (touched == false) {
				return;
			}

			float delta_t = Time.time - RecordTouchDownTime;

			// A tap means less than 20 units of total travel, summed as absolute moves, within 0.4
			// s. The wheel snaps back and the name of the collider hit by the raycast goes to
			// CheckTouchIcon.
			if (moved < 20 && delta_t < 0.4f) {
				MoveFrameBack (RecordFirstX);
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit)) {
					CheckTouchIcon (hit.collider.name);
				}
				return;
			} else {
				// A slow or long drag that ends short of MoveMinLenth returns to the current icon;
				// otherwise the wheel steps one icon in the drag direction.
				if (Mathf.Abs (RecordFirstX) < MoveMinLenth) {
					MoveFrameBack (RecordFirstX);
				} else {
					DisableAutoRun ();
					MoveFrameNext (RecordFirstX);
				}
				touched = false;
				moved = 0;
			}
		}
	}


	/// <summary>
	/// Turns the wheel toward NextAngle at 100 degrees per second while Moving is set. Unity
	/// reports the angle in 0 to 360, so values above 180 are shifted down by 360 before they are
	/// compared with NextAngle. Turning upward ends with IconSelect + 1 and turning downward with
	/// IconSelect - 1, each wrapping within 1 to 6, unless MoveFrameBack_flag marks a snap back.
	/// </summary>
	void MoveToNext ()
	{		
		Vector3 euler = frame.transform.localEulerAngles;
		if (euler.z > 180) {
			euler.z -= 360;
		}

		if (Moving == true) {
			if (euler.z < NextAngle) {
				euler.z += Time.deltaTime * 100.0f;
				frame.transform.localEulerAngles = euler;
				if (euler.z >= NextAngle) {
					Moving = false;
					euler.z = NextAngle;
					frame.transform.localEulerAngles = euler;
					NowAngle = NextAngle;
					// Only a completed step sends the new page's command; a snap back keeps the
					// selection and sends nothing.
					if (MoveFrameBack_flag == false) {
						IconSelect++;
						if (IconSelect > 6) {
							IconSelect = 1;
						}
						SendPageCommand (IconSelect);
					} else {
						MoveFrameBack_flag = false;
					}
					UpdateIcon (IconSelect);
				}
			} else {
				// This branch is also taken when the wheel already sits on NextAngle, as after a
				// tap with no drag: the first step passes the target at once, and Moving ends on
				// that frame.
				euler.z -= Time.deltaTime * 100.0f;
				frame.transform.localEulerAngles = euler;
				if (euler.z <= NextAngle) {
					Moving = false;
					euler.z = NextAngle;
					frame.transform.localEulerAngles = euler;
					NowAngle = NextAngle;
					if (MoveFrameBack_flag == false) {
						IconSelect--;
						if (IconSelect < 1) {
							IconSelect = 6;
						}
						SendPageCommand (IconSelect);
					} else {
						MoveFrameBack_flag = false;
					}
					UpdateIcon (IconSelect);
				}
			}
		}
	}

	void MoveFrame (float add_x)
	{
		Vector3 euler = frame.transform.localEulerAngles;
		// A positive add_x, a drag to the right, lowers the z angle.
		euler.z -= add_x;
		frame.transform.localEulerAngles = euler;
	}

	/// <summary>
	/// Targets the current icon's angle so that MoveToNext rotates back to it, and flags the move
	/// so the selection stays unchanged. The add argument is not used.
	/// </summary>
	void MoveFrameBack (float add)
	{
		MoveFrameBack_flag = true;
		NextAngle = NowAngle;
		if (NextAngle > 180) {
			NextAngle -= 180;
		}
		Moving = true;
	}

	/// <summary>
	/// A drag to the right (add &gt; 0) aims 42 degrees below NowAngle, which MoveToNext turns into
	/// the previous icon; a drag to the left aims 42 above, which gives the next icon. For example,
	/// on icon 2 (42) a left drag targets 84, and arrival selects icon 3.
	/// </summary>
	void MoveFrameNext (float add)
	{
		if (add > 0) {
			NextAngle = NowAngle - 42;
			if (NextAngle > 180) {
				NextAngle -= 360;
			}
		} else {
			NextAngle = NowAngle + 42;
			if (NextAngle > 180) {
				NextAngle -= 360;
			}
		}
		Moving = true;
	}

	/// <summary>
	/// Shifts the frame by MoveLenth and shifts the first six icons the opposite way. It then wraps
	/// any icon below x -1680 forward by 3360, or any icon above 1120 back by 3360.
	/// </summary>
	void UpdateIcon2 ()
	{
		frame.transform.Translate (MoveLenth, 0, 0);
		for (int i = 0; i < 6; i++) {
			Vector3 v3 = frame_array [i].transform.localPosition;
			v3.x -= MoveLenth;
			frame_array [i].transform.localPosition = v3;
		}

		float VV = 1680;
		for (int i = 0; i < 6; i++) {
			if (frame_array [i].transform.localPosition.x < -VV) {
				Vector3 v3 = frame_array [i].transform.localPosition;
				v3.x += (VV * 2);
				frame_array [i].transform.localPosition = v3;
			} else if (frame_array [i].transform.localPosition.x > 1120) {
				Vector3 v3 = frame_array [i].transform.localPosition;
				v3.x -= (VV * 2);
				frame_array [i].transform.localPosition = v3;
			}
		}
	}

	/// <summary>
	/// Adds DemoMainmenuEffect01 to the frame child for index cnt and DemoMainmenuEffect02 to the
	/// child for LastCnt. Indices 0 to 5 map to frame01 to frame06, and any other value adds
	/// nothing.
	/// </summary>
	void AddScaleEffect (int cnt, int LastCnt)
	{
		GameObject t = null;

		switch (cnt) {
		case 0:
			t = Game.obj ("Mainmenu screen/frame/frame01");
			break;
		case 1:
			t = Game.obj ("Mainmenu screen/frame/frame02");
			break;
		case 2:
			t = Game.obj ("Mainmenu screen/frame/frame03");
			break;
		case 3:
			t = Game.obj ("Mainmenu screen/frame/frame04");
			break;
		case 4:
			t = Game.obj ("Mainmenu screen/frame/frame05");
			break;
		case 5:
			t = Game.obj ("Mainmenu screen/frame/frame06");
			break;
		}

		if (t != null) {
			t.AddComponent ("DemoMainmenuEffect01");
		}
		t = null;
		switch (LastCnt) {
		case 0:
			t = Game.obj ("Mainmenu screen/frame/frame01");
			break;
		case 1:
			t = Game.obj ("Mainmenu screen/frame/frame02");
			break;
		case 2:
			t = Game.obj ("Mainmenu screen/frame/frame03");
			break;
		case 3:
			t = Game.obj ("Mainmenu screen/frame/frame04");
			break;
		case 4:
			t = Game.obj ("Mainmenu screen/frame/frame05");
			break;
		case 5:
			t = Game.obj ("Mainmenu screen/frame/frame06");
			break;
		}
		if (t != null) {
			t.AddComponent ("DemoMainmenuEffect02");
		}
		t = null;
	}

	/// <summary>
	/// Counts taps on the demo-show target. The timer restarts on the first tap, and the fifth tap
	/// opens screen 9 if it comes within 10 seconds of the first. The count resets after the fifth
	/// tap either way, so a slow series starts over.
	/// </summary>
	void RunDemoShowTouch ()
	{
		DemoShowTouchTime += Time.deltaTime;

		string vTouch = Game.get_touch ();
		if (vTouch == "Mainmenu Touch demo show") {
			if (DemoShowTouchNum == 0) {
				DemoShowTouchTime = 0;
			}
			DemoShowTouchNum += 1;
			if (DemoShowTouchNum >= 5) {
				if (DemoShowTouchTime < 10) {
					NextScreenId = 9;
					flow = 99;
				}
				DemoShowTouchNum = 0;
			}
		}
	}

	/// <summary>
	/// Repeated calls do nothing. Sends the start command, adds DemoAutoRunScript to the camera and
	/// places the circle over icon 03 at angle 0.
	/// </summary>
	void EnableAutoRun ()
	{
		if (AutoRunFlag == true) {
			return;
		}

		demo_send_command.send2 (0x2285);
		Game.obj ("Main Camera").AddComponent ("DemoAutoRunScript");
		Vector3 v3 = Game.obj ("Mainmenu screen/frame/Mainmenu icon 03").transform.localPosition;
		circle.transform.localPosition = v3;
		AutoRunCircleAngle = 0;
		AutoRunFlag = true;
	}

	/// <summary>
	/// Undoes EnableAutoRun and resets AutoRunStatus, so the next tap on icon 03 starts over at
	/// red. Every swipe step calls this first, so changing icons stops auto run.
	/// </summary>
	void DisableAutoRun ()
	{
		if (AutoRunFlag == false) {
			return;
		}
		demo_send_command.send2 (0x228A); // send stop!
		Game.destroy_component (Game.obj ("Main Camera"), "DemoAutoRunScript");
		circle.transform.localPosition = new Vector3 (5000, 0, 0);
		DemoVar.AutoRunStatus = 0;
		AutoRunFlag = false;
	}

	/// <summary>
	/// Sends one fixed command for each page 1 to 6; any other value sends nothing.
	/// </summary>
	void SendPageCommand (int page)
	{
		switch (page) {
		case 1:
			demo_send_command.send2 (0x5500);
			break;
		case 2:
			demo_send_command.send2 (0x6600);
			break;
		case 3:
			demo_send_command.send2 (0x2200);
			break;
		case 4:
			demo_send_command.send2 (0x3300);
			break;
		case 5:
			demo_send_command.send2 (0x4400);
			break;
		case 6:
			demo_send_command.send2 (0x8800);
			break;
		}
	}
}
