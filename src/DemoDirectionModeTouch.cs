/*
 * Turns touch or tilt input into 16-bit drive commands sent through demo_send_command. It also
 * runs a 17-step slider that sends a 0xFFxx command, and six play buttons for saved recordings.
 * Touch-pad drags and averaged accelerometer readings both end in check_direct. check_direct packs
 * a speed nibble and a steering nibble into SendCMD and moves an arrow sprite around the pad. Each
 * frame CheckForwardThenBackward copies SendCMD into SendCMD2, inserting a stop and slow-reverse
 * phase when motion leaves forward, and Update transmits SendCMD2 every 0.3 seconds. Awake lays
 * out the screen and restores the slider before Start resets state, calibrates the sensor and
 * reads which recordings exist.
 */
using UnityEngine;
using System.Collections;

public class DemoDirectionModeTouch : MonoBehaviour {
	
	/// <summary>
	/// Number of tilt samples averaged before each check_direct call; both sample arrays are sized
	/// by it.
	/// </summary>
	private const int Gsensor_Value_tab_num = 5;
	
	/// <summary>
	/// Update state: 0 handles input, 99 requests leaving the screen, and 100 follows the exit so
	/// that branch runs once; 1 to 4 do nothing.
	/// </summary>
	private int flow = 0;
	/// <summary>
	/// 0 means no move button; 1 to 4 choose the command sent by MoveRobot and KeepSendCommand and
	/// the button slid by MoveButton.
	/// </summary>
	private int record_button = 0;
	DemoFaceControl vDemoFaceControl;
	private int NextScreenStatus;
	private float MoveTime = 0f;
	/// <summary>
	/// MoveRobot alternates this between 0 (next send is a stop) and 1 (next send repeats the
	/// move).
	/// </summary>
	private int MoveRobotFlow = 0;
	
	private bool StopForwardFlag = false;
	private bool StartBackwardAfterDelay = false;
	private bool isLastTimeRightLeft = true;
	
	
	private float MoveMaxX = 0;
	/// <summary>
	/// Centre of the touch pad in the screen's local coordinates; direction offsets, arrow slots
	/// and tilt-mapped points are all measured from it.
	/// </summary>
	private Vector3 BtnLocation;
	private bool button_hold = false;
	private bool button_hold_for_bar = false;
	/// <summary>
	/// 99 marks that no finger is tracked; the ids are compared with Touch.fingerId.
	/// </summary>
	private int record_touch_id = 99;
	private int record_touch_id_for_bar = 99;
	/// <summary>
	/// Each flag is true only when ReadRecordData found its saved flag equal to 1 and the file
	/// present; play taps are ignored otherwise.
	/// </summary>
	private bool Record01 = false;
	private bool Record02 = false;
	private bool Record03 = false;
	private bool Record04 = false;
	private bool Record05 = false;
	private bool Record06 = false;
	
	/// <summary>
	/// SendCMD is the latest command built by check_direct or set to stop (0x5500); SendCMD2 is
	/// what Update actually transmits after CheckForwardThenBackward filters it.
	/// </summary>
	private int SendCMD = 0;
	private int SendCMD2 = 0;
	private int SendCMD_record = 0;
	
	private float SendTime = 0f;
	
	/// <summary>
	/// Tilt deltas are clamped to plus or minus this value, and dividing by it maps a full clamp to
	/// 170 units from the pad centre.
	/// </summary>
	private float Gsensor_Value_range = 2f;
	private float [] Gsensor_Value_x_tab = new float [Gsensor_Value_tab_num];
	private float [] Gsensor_Value_y_tab = new float [Gsensor_Value_tab_num];
	
	private GameObject DirectionTypeBtn;
	
	private int DirectionType = 0;
	
	/// <summary>
	/// Baseline accelerometer reading; tilt is measured as the difference from it.
	/// </summary>
	private float record_first_x = 0;
	private float record_first_y = 0;
	private float Gsensor_time = 0;
	private bool Gsensor_first_init = false;
	private float Gsensor_first_time = 0;
	private int Gsensor_loop_flow = 0;
	
	/// <summary>
	/// 0 stop, 1 forward, 2 backward, derived from SendCMD each frame; the _last copy detects the
	/// moment forward ends.
	/// </summary>
	private int ForwardBackwardStatus = 0;
	private int ForwardBackwardStatus_last = 0;
	private float ForwardBackwardDelayTime = 0f;
	private bool ForwardBackwardDelayFlag = false;
	private int ForwardBackwardDelayFlow = 0;
	
	private int Gsensor_Value_tab_cnt = 0;
	
	private GameObject DirectionButtonObj;
	/// <summary>
	/// Distance from the pad centre, set just before each check_direct call; check_direct uses it,
	/// not the vertical offset alone, for the speed level.
	/// </summary>
	private float TouchDirectionDist;
	
	void Awake()
	{
		// Visible width of the orthographic view in world units: with size 400 and a 1.5 aspect it
		// is 1200, so the pads sit at x = -300 and +300.
		float screen_width = DemoVar.OrthographicSize * 2f * ((float)Screen.width / Screen.height);
		Game.obj("Control 01 screen/bg2").transform.localPosition = new Vector3(-1 * screen_width / 4f, -60f, 997f);
		Game.obj("Control 01 screen/Control 01 direction type").transform.localPosition = new Vector3(-1 * screen_width / 4f - 171f, 200f, 997f);
		Game.obj("Control 01 screen/bg3").transform.localPosition = new Vector3(screen_width / 4f, -60f, 997f);
		Vector3 bg3_pos = Game.obj("Control 01 screen/bg3").transform.localPosition;
		// The six play buttons are offset around bg3's centre by about 82 to 165 units so they
		// ring the right-hand panel.
		Game.obj("Control 01 screen/Control 01 play btn 01").transform.localPosition = new Vector3(bg3_pos.x - 82f, bg3_pos.y + 145, 990f);
		Game.obj("Control 01 screen/Control 01 play btn 02").transform.localPosition = new Vector3(bg3_pos.x + 83f, bg3_pos.y + 145, 990f);
		Game.obj("Control 01 screen/Control 01 play btn 03").transform.localPosition = new Vector3(bg3_pos.x + 164f, bg3_pos.y, 990f);
		Game.obj("Control 01 screen/Control 01 play btn 04").transform.localPosition = new Vector3(bg3_pos.x + 82f, bg3_pos.y - 146f, 990f);
		Game.obj("Control 01 screen/Control 01 play btn 05").transform.localPosition = new Vector3(bg3_pos.x - 83f, bg3_pos.y - 146f, 990f);
		Game.obj("Control 01 screen/Control 01 play btn 06").transform.localPosition = new Vector3(bg3_pos.x - 165f, bg3_pos.y, 990f);
		
		// Same x and y as bg2, so pad touches are measured from the centre of the bg2 panel.
		BtnLocation = new Vector3(-1 * screen_width / 4f, -60f, 990f);
		
		// Slide limit used by MoveButton; with a width of 1200 it is 600 - 110 = 490.
		MoveMaxX = screen_width / 2f - 110f;
		
		// Restores the saved slider index and already sends its 0xFFxx command during Awake.
		SetBarLocation();
		DirectionButtonObj = Game.obj("Control 01 screen/Control 01 Direction btn");
		DirectionTypeBtn = Game.obj("Control 01 screen/Control 01 direction type");
	}
	
	void Start ()
	{
		MoveRobotFlow = 0;
		flow = 0;
		record_button = 0;
		MoveTime = 0f;
		button_hold = false;
		button_hold_for_bar = false;
		StopForwardFlag = false;
		StartBackwardAfterDelay = false;
		isLastTimeRightLeft = true;
		SendCMD = 0;
		SendCMD_record = 0;
		SendTime = 0f;
		ForwardBackwardStatus = 0;
		ForwardBackwardStatus_last = 0;
		ForwardBackwardDelayFlag = false;
		
		// Outside debug mode, starts a 0.5 s calibration that Update finishes by reading a
		// baseline tilt.
		if( !DemoVar.DEBUG_MODE )
		{
			plugins.init_sensor();
			Gsensor_first_init = true;
			Gsensor_first_time = 0f;
		}
		
		// Starts in touch mode, which also sends a stop and leaves SendCMD at 0x5500.
		setDirectionType(0);
		Game.obj_off( DirectionButtonObj );
		
		// The camera sits 2000 units up, which CheckTouch removes again when turning touch points
		// into local coordinates.
		Game.obj ("Main Camera").transform.localPosition = new Vector3(0f, 2000f, 0f);
		Game.obj ("BT status").transform.localPosition = new Vector3(0f, 2000f, 0f);
		ReadRecordData();
	}
	
	void Update ( )
	{
		
		// Reads SendCMD as the previous frame's input left it, because CheckTouch and Gsensor_loop
		// run later in this Update.
		CheckForwardThenBackward();
		
		SendTime += Time.deltaTime;
		// The timer resets to 0 rather than subtracting 0.3, so sends are at least 0.3 s apart and
		// a new command can wait up to that long.
		if( SendTime >= 0.3f )
		{
			SendTime = 0f;
			
			if( SendCMD2 != 0 )
			{
				demo_send_command.send2( SendCMD2 );
			}
		}
		
		
		// After 0.5 s, takes GX/GY as the baseline and stops the sensor; a reading of exactly zero
		// on both axes restarts the sensor and the wait.
		if( Gsensor_first_init )
		{
			Gsensor_first_time += Time.deltaTime;
			
			if( Gsensor_first_time > 0.5f )
			{
				record_first_x = plugins.GX;
				record_first_y = plugins.GY;
				
				Gsensor_first_init = false;
				if( !DemoVar.DEBUG_MODE )
				{
					plugins.destroy_sensor();
				}
				
				if( record_first_x == 0f && record_first_y == 0f )
				{
					plugins.init_sensor();
					Gsensor_first_init = true;
					Gsensor_first_time = 0f;
				}
			}
		}
		
		switch( flow )
		{
			case 0:
				// Type 0 is the touch pad with the slider; type 1 is tilt steering, where touches
				// are only taps on buttons.
				if( DirectionType == 0 )
				{
					CheckTouch();
				}
				else if( DirectionType == 1 )
				{
					Gsensor_loop();
					CheckTouch2();
				}
				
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
				// Moving flow to 100 keeps this exit branch from running a second time.
				flow++;
				demo_send_command.send2(0x5500);
				
				
				// ScreenStatus is set before the DemoChangeScreen component is added, and this
				// component then removes itself.
				DemoVar.ScreenStatus = NextScreenStatus;
				this.gameObject.AddComponent("DemoChangeScreen");
				
				if( !DemoVar.DEBUG_MODE )
				{
					plugins.destroy_sensor();
				}
				
				Destroy(this);
				break;
		}
		
	}
	private void OnDestroy()
	{
		// Sends a stop whenever the component is destroyed, including right after the exit branch
		// in Update.
		demo_send_command.send2(0x5500);
	}
	/// <summary>
	/// Handles every touch this frame in touch mode. A touch beginning on bg2 becomes the pad
	/// finger, and one beginning on the range button becomes the slider finger. Moves of those
	/// fingers steer or drag, and ending them stops or snaps. Other fingers that end act as button
	/// taps.
	/// </summary>
	private void CheckTouch()
	{
		int n=Input.touchCount;
		if (n > 0)
		{
			Ray ray;
			RaycastHit hit;
			for (int i = 0; i < n; i++)
			{
				Touch t = Input.GetTouch(i);
				switch (t.phase)
				{
					case TouchPhase.Began:
						ray = Camera.main.ScreenPointToRay(t.position);
						if (Physics.Raycast(ray, out hit))
						{
							if( hit.collider.name == "bg2" )
							{
								// Only one pad finger and one slider finger are tracked; a new
								// touch on the same target replaces the stored id.
								record_touch_id = t.fingerId;
								button_hold = true;
							}
							else if( hit.collider.name == "Control 01 range btn" )
							{
								record_touch_id_for_bar = t.fingerId;
								button_hold_for_bar = true;
							}
						}
						break;
					
					case TouchPhase.Moved:
						if( button_hold && t.fingerId == record_touch_id )
						{
							Vector3 mp = new Vector3(t.position.x, t.position.y, 0);
							Vector3 realP = Camera.main.ScreenToWorldPoint(mp);
							// Removing the camera's 2000-unit offset puts the point in the same
							// local space as BtnLocation.
							realP.y -= 2000f;
							realP.z = 990f;
							TouchDirectionDist = Vector3.Distance ( BtnLocation, realP );
							
							
							check_direct( realP.x, realP.y );
							
						}
						
						
						if( button_hold_for_bar && t.fingerId == record_touch_id_for_bar )
						{
							Vector3 mp = new Vector3(t.position.x, t.position.y, 0);
							Vector3 realP = Camera.main.ScreenToWorldPoint(mp);
							realP.y -= 2000f;
							realP.z = 990f;
							// Clamped to plus or minus 232, the end slots of Check_bar_location's
							// table; the bar stays at y = -308.
							if( realP.x > 232f )
							{
								realP.x = 232;
							}
							else if( realP.x < -232f )
							{
								realP.x = -232;
							}
							Game.obj("Control 01 screen/Control 01 range btn").transform.localPosition = new Vector3(realP.x, -308f, 990f);
						}
						break;
					
					case TouchPhase.Stationary:
						break;
					
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						// Lifting the pad finger stops at once and sets SendCMD, so
						// CheckForwardThenBackward sees the stop next frame.
						if( t.fingerId == record_touch_id )
						{
							if( button_hold )
							{
								button_hold = false;
								record_touch_id = 99;
								Game.obj_off(DirectionButtonObj);
								
								demo_send_command.send2(0x5500);
								SendCMD = 0x5500;
							}
						}
						else if( t.fingerId == record_touch_id_for_bar )
						{
							if( button_hold_for_bar )
							{
								button_hold_for_bar = false;
								record_touch_id_for_bar = 99;
								// The slider sends its command only on release, after snapping to
								// the nearest slot.
								Check_bar_location();
							}
						}
						else if( t.phase == TouchPhase.Ended )
						{
							ray = Camera.main.ScreenPointToRay(t.position);
							if (Physics.Raycast(ray, out hit))
							{
								if( hit.collider.name == "Control 01 BackMenu" )
								{
									flow = 99;
									NextScreenStatus = 8;
									// Returning leaves the whole method, so any remaining touches
									// this frame are not processed.
									return;
								}
								else if( hit.collider.name == "Control 01 play btn 01" )
								{
									if( Record01 )
									{
										DemoRecordScreen.PlayWav( 1 );
									}
								}
								else if( hit.collider.name == "Control 01 play btn 02" )
								{
									if( Record02 )
									{
										DemoRecordScreen.PlayWav( 2 );
									}
								}
								else if( hit.collider.name == "Control 01 play btn 03" )
								{
									if( Record03 )
									{
										DemoRecordScreen.PlayWav( 3 );
									}
								}
								else if( hit.collider.name == "Control 01 play btn 04" )
								{
									if( Record04 )
									{
										DemoRecordScreen.PlayWav( 4 );
									}
								}
								else if( hit.collider.name == "Control 01 play btn 05" )
								{
									if( Record05 )
									{
										DemoRecordScreen.PlayWav( 5 );
									}
								}
								else if( hit.collider.name == "Control 01 play btn 06" )
								{
									if( Record06 )
									{
										DemoRecordScreen.PlayWav( 6 );
									}
								}
								else if( hit.collider.name == "Control 01 direction type")
								{
									switchDirectionType();
								}
								else if( hit.collider.name == "Control 01 speed limit touch")
								{
									// Cycles the limit 4, 5, 6, 4; a value below 4 climbs by one
									// per tap until it reaches the cycle.
									DemoVar.DirectionSpeedLimit++;
									if( DemoVar.DirectionSpeedLimit > 6 )
									{
										DemoVar.DirectionSpeedLimit = 4;
									}
								}
							}
						}
						break;
				}
				
			}
		}
	}

	/// <summary>
	/// Builds a command from a point in pad space. The base is 0x5500. Bits 4 to 7 hold speed: 1 to
	/// 7 forward and 9 to 15 backward. Bits 0 to 3 hold steering: 1 to 7 left and 9 to 15 right.
	/// Both levels are capped, and SendCMD and the arrow change only when the result differs from
	/// SendCMD.
	/// </summary>
	private void check_direct( float x, float y )
	{
		// The test is on absolute coordinates, not on the offset from the pad centre.
		if( x == 0f && y == 0f ) return;
		float x2 = x - BtnLocation.x;
		float y2 = y - BtnLocation.y;
		
		int y_value = 0;
		int x_value = 0;
		int bt_usart_mode = 0x5500;
		int direct_btn = 8;
		int y_direct = 8;
		
		// Only the sign of y2 is used below; the speed level comes from TouchDirectionDist.
		y2 = y2 / 40f;
		if( y2 < 0 )
		{
			// Integer division of the truncated distance: 102.9 becomes 102, giving level 2.
			y_value = (int)TouchDirectionDist / 40;
			y_value = Mathf.Abs( y_value );
			
			if( y_value == 0 ) y_direct = 8;
			else y_direct = 9;
			
			switch ( y_value )
			{
				case 0: bt_usart_mode |= 0; break;
				case 1: bt_usart_mode |= 0x90; break;
				case 2: bt_usart_mode |= 0xA0; break;
				case 3: bt_usart_mode |= 0xB0; break;
				case 4: bt_usart_mode |= 0xC0; break;
				case 5: bt_usart_mode |= 0xD0; break;
				case 6: bt_usart_mode |= 0xE0; break;
				// Level 7 or more falls to the default, 0xF0 backward or 0x70 forward.
				default: bt_usart_mode |= 0xF0; break;
			}
		}
		else if( y2 > 0 )
		{
			y_value = (int)TouchDirectionDist / 40;
			
			if( y_value == 0 ) y_direct = 8;
			else y_direct = 7;
			
			switch ( y_value )
			{
				case 0: bt_usart_mode |= 0; break;
				case 1: bt_usart_mode |= 0x10; break;
				case 2: bt_usart_mode |= 0x20; break;
				case 3: bt_usart_mode |= 0x30; break;
				case 4: bt_usart_mode |= 0x40; break;
				case 5: bt_usart_mode |= 0x50; break;
				case 6: bt_usart_mode |= 0x60; break;
				default: bt_usart_mode |= 0x70; break;
			}
		}
		
		// Steering is added only when there is speed, so a point within 40 units of the centre
		// leaves the command at 0x5500.
		if( y_value != 0 )
		{
			x2 = x2 / 40f;
			if( x2 < 0 )
			{
				// The steering level uses the horizontal offset alone: -85 / 40 = -2.125 truncates
				// to 2, giving left value 2.
				x_value = (int)x2;
				x_value = Mathf.Abs( x_value );
				
				if( x_value == 0 ) direct_btn = 8;
				else direct_btn = 7;
				
				switch ( x_value )
				{
					case 0: bt_usart_mode |= 0; break;
					case 1: { bt_usart_mode |= 1; direct_btn = 1; } break;
					case 2: { bt_usart_mode |= 2; direct_btn = 2; } break;
					case 3: { bt_usart_mode |= 3; direct_btn = 3; } break;
					case 4: { bt_usart_mode |= 4; direct_btn = 4; } break;
					case 5: { bt_usart_mode |= 5; direct_btn = 5; } break;
					case 6: { bt_usart_mode |= 6; direct_btn = 6; } break;
					default: { bt_usart_mode |= 7; direct_btn = 7; } break;
				}
			}
			else if( x2 > 0 )
			{
				x_value = (int)x2;
				
				if( x_value == 0 ) direct_btn = 8;
				else direct_btn = 9;
				
				switch ( x_value )
				{
					case 0: bt_usart_mode |= 0; break;
					case 1: { bt_usart_mode |= 9; direct_btn = 9; } break;
					case 2: { bt_usart_mode |= 10; direct_btn = 10; } break;
					case 3: { bt_usart_mode |= 11; direct_btn = 11; } break;
					case 4: { bt_usart_mode |= 12; direct_btn = 12; } break;
					case 5: { bt_usart_mode |= 13; direct_btn = 13; } break;
					case 6: { bt_usart_mode |= 14; direct_btn = 14; } break;
					default: { bt_usart_mode |= 15; direct_btn = 15; } break;
				}
			}
		}
		
		if( x_value != 0 || y_value != 0 )
		{
			// Speed nibble of the packed command: a touch at offset (+50, +90) has distance
			// 102.96, giving level 2 forward (0x20), and x level 1 right (9), so 0x5529.
			int tmp_forward_back = ( bt_usart_mode & 0xFF) >> 4;
		
			// Backward: removes the 8 bias, caps the level at DirectionSpeedLimit and restores the
			// bias, so with limit 4 a level of 0xE becomes 0xC.
			if( tmp_forward_back > 8 )
			{
				tmp_forward_back = tmp_forward_back - 8;
				if( tmp_forward_back > DemoVar.DirectionSpeedLimit )
				{
					tmp_forward_back = DemoVar.DirectionSpeedLimit;
				}
				tmp_forward_back = tmp_forward_back + 8;
				
				// While reversing, steering is capped at two steps each way: right 9 to 10, left 1
				// to 2.
				int tmp_left_right = bt_usart_mode & 0x0F;
				if( tmp_left_right > 8 )
				{
					tmp_left_right = tmp_left_right - 8;
					if( tmp_left_right > 2 )
					{
						tmp_left_right = 2;
					}
					tmp_left_right = tmp_left_right + 8;
				}
				else if( tmp_left_right < 8 && tmp_left_right > 2 )
				{
					tmp_left_right = 2;
				}
				bt_usart_mode &= ~0x0F;
				bt_usart_mode |= tmp_left_right;
			}
			else if( tmp_forward_back < 8 && tmp_forward_back > DemoVar.DirectionSpeedLimit )
			{
				tmp_forward_back = DemoVar.DirectionSpeedLimit;
			}
			
			tmp_forward_back = tmp_forward_back << 4;
			
			bt_usart_mode &= ~0xF0;
			bt_usart_mode |= tmp_forward_back;
			
			// For straight-ahead forward, bit 4 is ORed into the speed nibble, so level 2 becomes
			// 3 and level 1 stays 1.
			if( x_value == 0 && y2 > 0 )
			{
				bt_usart_mode |= 0x10;
				y_direct = 7;
			}
		}
		
		
		
		// Only a changed command updates SendCMD and the arrow; repeats within one level cost
		// nothing.
		if( bt_usart_mode != SendCMD )
		{
			SendCMD = bt_usart_mode;
			
			
			//show direction.
			if( y_direct == 8 )
			{
				SwitchBtnLocation(0);
			}
			else if( y_direct == 7 )
			{
				// Forward arrow: steering 1 uses the upper-left slot 2, 2 to 7 the left slot 1, 8
				// straight up, 9 upper-right, and 10 to 15 the right slot 5.
				switch (direct_btn)
				{
					case 1:
						SwitchBtnLocation(2);
						break;
					case 2:
						SwitchBtnLocation(1);
						break;
					case 3:
						SwitchBtnLocation(1);
						break;
					case 4:
						SwitchBtnLocation(1);
						break;
					case 5:
						SwitchBtnLocation(1);
						break;
					case 6:
						SwitchBtnLocation(1);
						break;
					case 7:
						SwitchBtnLocation(1);
						break;
					case 8:
						SwitchBtnLocation(3);
						break;
					case 9:
						SwitchBtnLocation(4);
						break;
					case 10:
						SwitchBtnLocation(5);
						break;
					case 11:
						SwitchBtnLocation(5);
						break;
					case 12:
						SwitchBtnLocation(5);
						break;
					case 13:
						SwitchBtnLocation(5);
						break;
					case 14:
						SwitchBtnLocation(5);
						break;
					case 15:
						SwitchBtnLocation(5);
						break;
				}
			}
			else if( y_direct == 9 )
			{
				// Backward arrow mirrors the forward choice into the lower slots 6 to 10, with 8
				// pointing straight down.
				switch (direct_btn)
				{
					case 1:
						SwitchBtnLocation(9);
						break;
					case 2:
						SwitchBtnLocation(10);
						break;
					case 3:
						SwitchBtnLocation(10);
						break;
					case 4:
						SwitchBtnLocation(10);
						break;
					case 5:
						SwitchBtnLocation(10);
						break;
					case 6:
						SwitchBtnLocation(10);
						break;
					case 7:
						SwitchBtnLocation(10);
						break;
					case 8:
						SwitchBtnLocation(8);
						break;
					case 9:
						SwitchBtnLocation(7);
						break;
					case 10:
						SwitchBtnLocation(6);
						break;
					case 11:
						SwitchBtnLocation(6);
						break;
					case 12:
						SwitchBtnLocation(6);
						break;
					case 13:
						SwitchBtnLocation(6);
						break;
					case 14:
						SwitchBtnLocation(6);
						break;
					case 15:
						SwitchBtnLocation(6);
						break;
				}
			}
			
			
		}
		
		
		
	}
	
	/// <summary>
	/// Places the arrow sprite in one of ten slots about 170 to 180 units from the pad centre,
	/// rotated to point outward. Slots 1 to 5 run left to right across the top and 6 to 10 right to
	/// left across the bottom; any other value hides it.
	/// </summary>
	private void SwitchBtnLocation( int n )
	{
		switch (n)
		{
			case 1:
				DirectionButtonObj.transform.localPosition = new Vector3(BtnLocation.x - 169f, BtnLocation.y + 65.5f, BtnLocation.z);
				DirectionButtonObj.transform.localEulerAngles = new Vector3(0, 0, 68f);
				break;
			case 2:
				DirectionButtonObj.transform.localPosition = new Vector3(BtnLocation.x - 103f, BtnLocation.y + 148.5f, BtnLocation.z);
				DirectionButtonObj.transform.localEulerAngles = new Vector3(0, 0, 36f);
				break;
			case 3:
				DirectionButtonObj.transform.localPosition = new Vector3(BtnLocation.x, BtnLocation.y + 180, BtnLocation.z);
				DirectionButtonObj.transform.localEulerAngles = new Vector3(0, 0, 0f);
				break;
			case 4:
				DirectionButtonObj.transform.localPosition = new Vector3(BtnLocation.x + 102.5f, BtnLocation.y + 148.5f, BtnLocation.z);
				DirectionButtonObj.transform.localEulerAngles = new Vector3(0, 0, -35f);
				break;
			case 5:
				DirectionButtonObj.transform.localPosition = new Vector3(BtnLocation.x + 170f, BtnLocation.y + 66f, BtnLocation.z);
				DirectionButtonObj.transform.localEulerAngles = new Vector3(0, 0, -68f);
				break;
			case 6:
				DirectionButtonObj.transform.localPosition = new Vector3(BtnLocation.x + 174f, BtnLocation.y - 62f, BtnLocation.z);
				DirectionButtonObj.transform.localEulerAngles = new Vector3(0, 0, -112f);
				break;
			case 7:
				DirectionButtonObj.transform.localPosition = new Vector3(BtnLocation.x + 105.5f, BtnLocation.y - 148.5f, BtnLocation.z);
				DirectionButtonObj.transform.localEulerAngles = new Vector3(0, 0, -145f);
				break;
			case 8:
				DirectionButtonObj.transform.localPosition = new Vector3(BtnLocation.x, BtnLocation.y - 181f, BtnLocation.z);
				DirectionButtonObj.transform.localEulerAngles = new Vector3(0, 0, -180f);
				break;
			case 9:
				DirectionButtonObj.transform.localPosition = new Vector3(BtnLocation.x - 103f, BtnLocation.y - 148f, BtnLocation.z);
				DirectionButtonObj.transform.localEulerAngles = new Vector3(0, 0, 145f);
				break;
		  	case 10:
				DirectionButtonObj.transform.localPosition = new Vector3(BtnLocation.x - 173f, BtnLocation.y - 62f, BtnLocation.z);
				DirectionButtonObj.transform.localEulerAngles = new Vector3(0, 0, 112f);
				break;
			default:
				Game.obj_off(DirectionButtonObj);
				break;
		}
	}
	
	/// <summary>
	/// Tilt-mode touch handling: no pad or slider dragging, only taps that end on the back, play,
	/// mode or speed-limit buttons, as in CheckTouch.
	/// </summary>
	private void CheckTouch2()
	{
		int n=Input.touchCount;
		if (n > 0)
		{
			for (int i = 0; i < n; i++)
			{
				Touch t = Input.GetTouch(i);
				switch (t.phase)
				{
					case TouchPhase.Began:
						break;
					
					case TouchPhase.Moved:
						
						break;
					
					case TouchPhase.Stationary:
						break;
					
					case TouchPhase.Ended:
						Ray ray;
						RaycastHit hit;
						ray = Camera.main.ScreenPointToRay(t.position);
						if (Physics.Raycast(ray, out hit))
						{
							if( hit.collider.name == "Control 01 BackMenu" )
							{
								// Returning skips any further touches in this frame.
								flow = 99;
								NextScreenStatus = 8;
								return;
							}
							else if( hit.collider.name == "Control 01 play btn 01" )
							{
								if( Record01 )
								{
									DemoRecordScreen.PlayWav( 1 );
								}
							}
							else if( hit.collider.name == "Control 01 play btn 02" )
							{
								if( Record02 )
								{
									DemoRecordScreen.PlayWav( 2 );
								}
							}
							else if( hit.collider.name == "Control 01 play btn 03" )
							{
								if( Record03 )
								{
									DemoRecordScreen.PlayWav( 3 );
								}
							}
							else if( hit.collider.name == "Control 01 play btn 04" )
							{
								if( Record04 )
								{
									DemoRecordScreen.PlayWav( 4 );
								}
							}
							else if( hit.collider.name == "Control 01 play btn 05" )
							{
								if( Record05 )
								{
									DemoRecordScreen.PlayWav( 5 );
								}
							}
							else if( hit.collider.name == "Control 01 play btn 06" )
							{
								if( Record06 )
								{
									DemoRecordScreen.PlayWav( 6 );
								}
							}
							else if( hit.collider.name == "Control 01 direction type")
							{
								switchDirectionType();
							}
							else if( hit.collider.name == "Control 01 speed limit touch")
							{
								DemoVar.DirectionSpeedLimit++;
								if( DemoVar.DirectionSpeedLimit > 6 )
								{
									DemoVar.DirectionSpeedLimit = 4;
								}
							}
						}
						break;
					
					case TouchPhase.Canceled:
						break;
				}
				
			}
		}
	}
	
	/// <summary>
	/// After DemoVar.ForwardBackwardDelayTime seconds, clears StopForwardFlag; if
	/// StartBackwardAfterDelay was set, selects move button 2, slides it out and clears the
	/// request.
	/// </summary>
	IEnumerator DelayCancelForwardFlag()
	{
		yield return new WaitForSeconds( DemoVar.ForwardBackwardDelayTime );
		StopForwardFlag = false;
		
		if( StartBackwardAfterDelay )
		{
			record_button = 2;
			MoveButton(record_button);
			StartBackwardAfterDelay = false;
		}
	}
	
	/// <summary>
	/// While record_button is non-zero, alternates every 0.6 s between the stop command (9) and the
	/// selected move command; with no button it only resets the timer.
	/// </summary>
	private void MoveRobot()
	{
		if( record_button == 0 )
		{
			MoveTime = 0f;
			return;
		}
		
		MoveTime += Time.deltaTime;
		
		if( MoveRobotFlow == 0 )
		{
			if( MoveTime > .6f )
			{
				MoveTime = 0f;
				MoveRobotFlow = 1;
				demo_send_command.send( 9, 0 );//stop
			}
		}
		else if( MoveRobotFlow == 1 )
		{
			if( MoveTime > .6f )
			{
				MoveTime = 0f;
				MoveRobotFlow = 0;
				switch ( record_button )
				{
					case 1: demo_send_command.send( 1, 0 ); break;
					case 2: demo_send_command.send( 2, 0 ); break;
					case 3: demo_send_command.send( 3, 0 ); break;
					case 4: demo_send_command.send( 4, 0 ); break;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Uses the timer in DemoVar, so the 1 s period is shared. With record_button 0 the timer still
	/// resets but nothing is sent.
	/// </summary>
	private void KeepSendCommand()
	{
		DemoVar.KeepSendCommandTime += Time.deltaTime;
		if( DemoVar.KeepSendCommandTime >= 1f )
		{
			DemoVar.KeepSendCommandTime = 0f;
			switch ( record_button )
			{
				case 1: demo_send_command.send( 1, 0 ); break;
				case 2: demo_send_command.send( 2, 0 ); break;
				case 3: demo_send_command.send( 3, 0 ); break;
				case 4: demo_send_command.send( 4, 0 ); break;
			}
		}
	}
	
	/// <summary>
	/// Type 0 returns all four buttons to fixed positions; types 1 to 4 slide one button's x to the
	/// screen-edge limit MoveMaxX, keeping y and z.
	/// </summary>
	private void MoveButton ( int type )
	{
		switch ( type )
		{
			case 0:
				Game.obj("Control 01 screen/Control 01 Button01").transform.localPosition = new Vector3(-397f,  76f, 899f);
				Game.obj("Control 01 screen/Control 01 Button02").transform.localPosition = new Vector3(-397f, -210f, 899f);
				Game.obj("Control 01 screen/Control 01 Button03").transform.localPosition = new Vector3(397f,  76f, 899f);
				Game.obj("Control 01 screen/Control 01 Button04").transform.localPosition = new Vector3(397f, -210f, 899f);
				break;
			case 1:
				Vector3 Pos01 = Game.obj("Control 01 screen/Control 01 Button01").transform.localPosition;
				Pos01.x = -MoveMaxX;
				Game.obj("Control 01 screen/Control 01 Button01").transform.localPosition = Pos01;
				break;
			case 2:
				Vector3 Pos02 = Game.obj("Control 01 screen/Control 01 Button02").transform.localPosition;
				Pos02.x = -MoveMaxX;
				Game.obj("Control 01 screen/Control 01 Button02").transform.localPosition = Pos02;
				break;
			case 3:
				Vector3 Pos03 = Game.obj("Control 01 screen/Control 01 Button03").transform.localPosition;
				Pos03.x = MoveMaxX;
				Game.obj("Control 01 screen/Control 01 Button03").transform.localPosition = Pos03;
				break;
			case 4:
				Vector3 Pos04 = Game.obj("Control 01 screen/Control 01 Button04").transform.localPosition;
				Pos04.x = MoveMaxX;
				Game.obj("Control 01 screen/Control 01 Button04").transform.localPosition = Pos04;
				break;
		}
	}
	
	/// <summary>
	/// For each of the six slots, a slot is available only if its saved flag is 1 and the saved
	/// path exists. Available buttons are drawn fully opaque; others are dimmed to 0.15 alpha and
	/// their taps are ignored.
	/// </summary>
	private void ReadRecordData()
	{
		int RecordFlag = DataInMemory.LoadInt("RecordFlag01");
		if( RecordFlag == 1 )
		{
			bool check = CheckFileExists.CheckFile(DataInMemory.LoadString("RecordPath01"));
			if( check == true )
			{
				Record01 = true;
				v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 01"), 1f);
			}
			else
			{
				Record01 = false;
				v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 01"), .15f);
			}
		}
		else
		{
			Record01 = false;
			v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 01"), .15f);
		}
		
		RecordFlag = DataInMemory.LoadInt("RecordFlag02");
		if( RecordFlag == 1 )
		{
			bool check = CheckFileExists.CheckFile(DataInMemory.LoadString("RecordPath02"));
			if( check == true )
			{
				Record02 = true;
				v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 02"), 1f);
			}
			else
			{
				Record02 = false;
				v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 02"), .15f);
			}
		}
		else
		{
			Record02 = false;
			v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 02"), .15f);
		}
		
		RecordFlag = DataInMemory.LoadInt("RecordFlag03");
		if( RecordFlag == 1 )
		{
			bool check = CheckFileExists.CheckFile(DataInMemory.LoadString("RecordPath03"));
			if( check == true )
			{
				Record03 = true;
				v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 03"), 1f);
			}
			else
			{
				Record03 = false;
				v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 03"), .15f);
			}
		}
		else
		{
			Record03 = false;
			v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 03"), .15f);
		}
		
		RecordFlag = DataInMemory.LoadInt("RecordFlag04");
		if( RecordFlag == 1 )
		{
			bool check = CheckFileExists.CheckFile(DataInMemory.LoadString("RecordPath04"));
			if( check == true )
			{
				Record04 = true;
				v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 04"), 1f);
			}
			else
			{
				Record04 = false;
				v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 04"), .15f);
			}
		}
		else
		{
			Record04 = false;
			v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 04"), .15f);
		}
		
		RecordFlag = DataInMemory.LoadInt("RecordFlag05");
		if( RecordFlag == 1 )
		{
			bool check = CheckFileExists.CheckFile(DataInMemory.LoadString("RecordPath05"));
			if( check == true )
			{
				Record05 = true;
				v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 05"), 1f);
			}
			else
			{
				Record05 = false;
				v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 05"), .15f);
			}
		}
		else
		{
			Record05 = false;
			v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 05"), .15f);
		}
		
		RecordFlag = DataInMemory.LoadInt("RecordFlag06");
		if( RecordFlag == 1 )
		{
			bool check = CheckFileExists.CheckFile(DataInMemory.LoadString("RecordPath06"));
			if( check == true )
			{
				Record06 = true;
				v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 06"), 1f);
			}
			else
			{
				Record06 = false;
				v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 06"), .15f);
			}
		}
		else
		{
			Record06 = false;
			v2d.SetAlpha ( Game.obj("Control 01 screen/Control 01 play btn 06"), .15f);
		}
	}

	/// <summary>
	/// Tilt steering. Phase 0 re-reads the baseline every frame for 0.1 s. Phase 1 then samples one
	/// clamped delta per frame and averages every five samples into a point for check_direct. Only
	/// setDirectionType and switchDirectionType return the loop to phase 0.
	/// </summary>
	private void Gsensor_loop()
	{
		if( DirectionType == 1 )
		{
			switch( Gsensor_loop_flow )
			{
				case 0:
					Gsensor_time += Time.deltaTime;
					if( Gsensor_time >= 0.1f )
					{
						Gsensor_time = 0;
						Gsensor_loop_flow = 1;
					}
					
					record_first_x = plugins.GX;
					record_first_y = plugins.GY;
					// Clearing the count means averaging always starts from a fresh set of five
					// samples.
					Gsensor_Value_tab_cnt = 0;
					break;
				
				case 1:
					// In debug mode or when APP_BAD_VERSION is non-zero, phase 1 samples nothing,
					// so tilt sends no commands.
					if( !DemoVar.DEBUG_MODE && DemoVar.APP_BAD_VERSION == 0 )
					{
						float x = plugins.GX - record_first_x;
						float y = plugins.GY - record_first_y;
						
						if( x > Gsensor_Value_range ) x = Gsensor_Value_range;
						if( x < -Gsensor_Value_range ) x = -Gsensor_Value_range;
						if( y > Gsensor_Value_range ) y = Gsensor_Value_range;
						if( y < -Gsensor_Value_range ) y = -Gsensor_Value_range;
						
						// The axes are swapped: the GY change feeds the horizontal average and the
						// GX change the vertical one.
						Gsensor_Value_x_tab[Gsensor_Value_tab_cnt] = y;
						Gsensor_Value_y_tab[Gsensor_Value_tab_cnt] = x;
						
						Gsensor_Value_tab_cnt++;
						if( Gsensor_Value_tab_cnt >= Gsensor_Value_tab_num )
						{
							Gsensor_Value_tab_cnt = 0;
							float x_value = 0f;
							float y_value = 0f;
							
							for( int i=0; i<Gsensor_Value_tab_num; i++ )
							{
								x_value += Gsensor_Value_x_tab[i];
								y_value += Gsensor_Value_y_tab[i];
							}
							
							x_value = x_value / Gsensor_Value_tab_num;
							y_value = y_value / Gsensor_Value_tab_num;
							
							// Full clamp reaches 170 units, with the horizontal sign inverted.
							// Averages of 1 and -2 give offsets (-85, -170), distance 190, level 4
							// backward and steering 2 left, so 0x55C2.
							float realX = BtnLocation.x - 170f * ( x_value / Gsensor_Value_range );
							float realY = BtnLocation.y + 170f * ( y_value / Gsensor_Value_range );
							TouchDirectionDist = Vector3.Distance ( BtnLocation, new Vector3( realX, realY, 990f ) );
							
							check_direct( realX, realY );
						}
					}
					
					break;
			}
		}
	}
	
	/// <summary>
	/// Sets the mode without toggling. Mode 0 shows the direction sprite, stops the sensor outside
	/// debug mode, hides the arrow and sends a stop. Mode 1 shows the tilt sprite, restarts the
	/// sensor, captures a baseline and restarts Gsensor_loop at phase 0.
	/// </summary>
	private void setDirectionType( int n )
	{
		if( n == 0 )
		{
			DirectionType = 0;
			v2d.ChangeSp(DirectionTypeBtn, "direction");
			if( !DemoVar.DEBUG_MODE ) plugins.destroy_sensor();
			Game.obj_off( DirectionButtonObj );
			
			demo_send_command.send2(0x5500);
			SendCMD = 0x5500;
		}
		else if( n == 1 )
		{
			DirectionType = 1;
			v2d.ChangeSp(DirectionTypeBtn, "gsensor");
			
			plugins.init_sensor();
			plugins.destroy_sensor();
			plugins.init_sensor();
			
			record_first_x = plugins.GX;
			record_first_y = plugins.GY;
			Gsensor_loop_flow = 0;
			Gsensor_time = 0f;
		}
	}
	
	/// <summary>
	/// Toggles the mode with the same steps as setDirectionType, except that entering tilt mode
	/// starts the sensor once.
	/// </summary>
	private void switchDirectionType()
	{
		if( DirectionType == 0 )
		{
			DirectionType = 1;
			v2d.ChangeSp(DirectionTypeBtn, "gsensor");
			
			plugins.init_sensor();
			record_first_x = plugins.GX;
			record_first_y = plugins.GY;
			Gsensor_loop_flow = 0;
			Gsensor_time = 0f;
		}
		else if( DirectionType == 1 )
		{
			DirectionType = 0;
			v2d.ChangeSp(DirectionTypeBtn, "direction");
			if( !DemoVar.DEBUG_MODE ) plugins.destroy_sensor();
			
			Game.obj_off( DirectionButtonObj );
			demo_send_command.send2(0x5500);
			SendCMD = 0x5500;
		}
	}
	
	/// <summary>
	/// Snaps the slider to the nearest of 17 slots, saves the slot index and sends its command.
	/// </summary>
	private void Check_bar_location()
	{
		// Seventeen slots 29 units apart from -232 to 232; index 8 is the centre.
		float [] location_tab = new float[]{ -232f, -203f, -174f, -145f, -116f, -87f, -58f, -29f, 0f, 29f, 58f, 87f, 116f, 145f, 174f, 203f, 232f };
		Vector3 bar_pos = Game.obj ( "Control 01 screen/Control 01 range btn" ).transform.localPosition;
		int current_number = 0;
		float dist = 0f;
		float dist2 = 0f;
		for ( int i=0; i<location_tab.Length; i++ )
		{
			dist = Mathf.Abs( Vector3.Distance ( new Vector3( location_tab[i], bar_pos.y, bar_pos.z ), bar_pos ) );
			if( i <= 0 )
			{
				current_number = i;
				dist2 = dist;
			}
			else
			{
				// Only x differs from bar_pos, so this compares horizontal gaps; a strict test
				// lets ties keep the lower index. At x = 40, slot 9 (gap 11) beats slot 10 (gap
				// 18).
				if( dist < dist2 )
				{
					current_number = i;
					dist2 = dist;
				}
			}
		}
		
		Game.obj ( "Control 01 screen/Control 01 range btn" ).transform.localPosition = new Vector3( location_tab[current_number], -308f, 990f);
		
		DataInMemory.SaveInt ( "DirectionBarLocation", current_number );
		
		// Index 8 sends 0xFF00. Left slots 7 down to 0 send 0x10 to 0x80 in bits 4 to 7, and right
		// slots 9 to 16 send 1 to 8 in bits 0 to 3.
		switch ( current_number )
		{
			case 0:
				demo_send_command.send2(0xFF80);
				break;
			case 1:
				demo_send_command.send2(0xFF70);
				break;
			case 2:
				demo_send_command.send2(0xFF60);
				break;
			case 3:
				demo_send_command.send2(0xFF50);
				break;
			case 4:
				demo_send_command.send2(0xFF40);
				break;
			case 5:
				demo_send_command.send2(0xFF30);
				break;
			case 6:
				demo_send_command.send2(0xFF20);
				break;
			case 7:
				demo_send_command.send2(0xFF10);
				break;
			case 8:
				demo_send_command.send2(0xFF00);
				break;
			case 9:
				demo_send_command.send2(0xFF01);
				break;
			case 10:
				demo_send_command.send2(0xFF02);
				break;
			case 11:
				demo_send_command.send2(0xFF03);
				break;
			case 12:
				demo_send_command.send2(0xFF04);
				break;
			case 13:
				demo_send_command.send2(0xFF05);
				break;
			case 14:
				demo_send_command.send2(0xFF06);
				break;
			case 15:
				demo_send_command.send2(0xFF07);
				break;
			case 16:
				demo_send_command.send2(0xFF08);
				break;
		}
	}
	
	/// <summary>
	/// Restores the slider at startup. The first launch stores the centre index 8, and later
	/// launches load the saved index; the bar is then placed and its command sent.
	/// </summary>
	private void SetBarLocation()
	{
		int first = DataInMemory.LoadInt ( "FirstOpenAPP" );
		int current_number = 0;
		if( first == 0 )
		{
			DataInMemory.SaveInt ( "FirstOpenAPP", 1 );
			current_number = 8;
			DataInMemory.SaveInt ( "DirectionBarLocation", current_number );
		}
		else
		{
			current_number = DataInMemory.LoadInt ( "DirectionBarLocation" );
		}
		
		float [] location_tab = new float[]{ -232f, -203f, -174f, -145f, -116f, -87f, -58f, -29f, 0f, 29f, 58f, 87f, 116f, 145f, 174f, 203f, 232f };
		Vector3 bar_pos = Game.obj ( "Control 01 screen/Control 01 range btn" ).transform.localPosition;
		// The stored index must be 0 to 16, the bounds of location_tab; the bar keeps its scene y
		// and z here.
		Game.obj ( "Control 01 screen/Control 01 range btn" ).transform.localPosition = new Vector3( location_tab[current_number], bar_pos.y, bar_pos.z);
		
		switch ( current_number )
		{
			case 0:
				demo_send_command.send2(0xFF80);
				break;
			case 1:
				demo_send_command.send2(0xFF70);
				break;
			case 2:
				demo_send_command.send2(0xFF60);
				break;
			case 3:
				demo_send_command.send2(0xFF50);
				break;
			case 4:
				demo_send_command.send2(0xFF40);
				break;
			case 5:
				demo_send_command.send2(0xFF30);
				break;
			case 6:
				demo_send_command.send2(0xFF20);
				break;
			case 7:
				demo_send_command.send2(0xFF10);
				break;
			case 8:
				demo_send_command.send2(0xFF00);
				break;
			case 9:
				demo_send_command.send2(0xFF01);
				break;
			case 10:
				demo_send_command.send2(0xFF02);
				break;
			case 11:
				demo_send_command.send2(0xFF03);
				break;
			case 12:
				demo_send_command.send2(0xFF04);
				break;
			case 13:
				demo_send_command.send2(0xFF05);
				break;
			case 14:
				demo_send_command.send2(0xFF06);
				break;
			case 15:
				demo_send_command.send2(0xFF07);
				break;
			case 16:
				demo_send_command.send2(0xFF08);
				break;
		}
	}
	
	/// <summary>
	/// Derives SendCMD2 from SendCMD each frame. When motion leaves forward, it clears queued
	/// commands, holds a stop for three 0.2 s steps and, if reversing, sends the slowest reverse
	/// for up to seven more steps. After that it passes SendCMD through.
	/// </summary>
	private void CheckForwardThenBackward()
	{
		int forward_back = ( SendCMD & 0xF0) >> 4;
		// Speed 8 counts as stop along with 0, not as backward.
		if( forward_back <= 7 && forward_back > 0 )
		{
			//forward
			ForwardBackwardStatus = 1;
		}
		else if( forward_back >= 9 )
		{
			//backward
			ForwardBackwardStatus = 2;
		}
		else
		{
			//stop
			ForwardBackwardStatus = 0;
		}
		
		
		
		// Leaving forward, whether to stop or to reverse, restarts the sequence from step 0, even
		// if one is already running.
		if( ForwardBackwardStatus_last == 1 && ForwardBackwardStatus != 1 )
		{
			demo_send_command.ClearCommand();
			ForwardBackwardDelayFlag = true;
			ForwardBackwardDelayTime = 0f;
			ForwardBackwardDelayFlow = 0;
		}
		
		ForwardBackwardStatus_last = ForwardBackwardStatus;
		
		if( ForwardBackwardDelayFlag )
		{
			ForwardBackwardDelayTime += Time.deltaTime;
			
			// Steps advance only after more than 0.2 s, with the timer reset to 0 each time.
			if( ForwardBackwardDelayTime > 0.2f )
			{
				
				
				ForwardBackwardDelayTime = 0f;
			
				switch ( ForwardBackwardDelayFlow )
				{
					case 0:
						// Step 0 also sends the stop immediately instead of waiting for Update's
						// 0.3 s send.
						demo_send_command.send2( 0x5500 );
						SendCMD2 = 0x5500;
						ForwardBackwardDelayFlow++;
						break;
					case 1:
						SendCMD2 = 0x5500;
						ForwardBackwardDelayFlow++;
						break;
					case 2:
						SendCMD2 = 0x5500;
						ForwardBackwardDelayFlow++;
						break;
					default:
						// Once steps 0 to 2 are done, a stop ends the sequence at once.
						if( SendCMD == 0x5500 )
						{
							SendCMD2 = SendCMD;
							ForwardBackwardDelayFlag = false;
							return;
						}
						
						int forward_back2 = ( SendCMD & 0xF0) >> 4;
						//back not stop, send resend backward.
						if( forward_back2 >= 8 )
						{
							// Speed 9 is the slowest reverse, and its steering comes from
							// SendCMD2, which is 0x5500 at this point, so 0x5590 is sent.
							SendCMD2 =  ( SendCMD2 & 0xFF0F ) | 0x90;
							ForwardBackwardDelayFlow ++;
						}
						else
						{
							ForwardBackwardDelayFlag = false;
						}
						
						// Default runs at steps 3 to 9, so reverse is held slow for about 1.4 s
						// before the full command passes.
						if( ForwardBackwardDelayFlow >= 10 )
						{
							ForwardBackwardDelayFlag = false;
						}
						
						break;
				}
			}
		}
		else
		{
			// With no sequence running, the command passes unchanged, and Update sends it at its
			// next 0.3 s tick.
			SendCMD2 = SendCMD;
		}
	}

}
