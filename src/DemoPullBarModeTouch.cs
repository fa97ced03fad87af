/*
 * Drives a two-lever control screen. Each of two on-screen bars snaps to up, middle or down as its
 * finger moves, and the pair of positions becomes one of five directions sent through
 * demo_send_command. While flow is 0, Update runs CheckTouch and then check_command. A tap on a
 * screen icon sets flow to 99 and NextScreenStatus, and the next frame hands over to
 * DemoChangeScreen and removes this component. When DemoVar.CommandType is 1, the current
 * direction is also resent once a second.
 */
using UnityEngine;
using System.Collections;

public class DemoPullBarModeTouch : MonoBehaviour
{
	/// <summary>
	/// flow is the state switch in Update; record_touch_num and record_touch_num2 hold the
	/// Input.touches index of the finger on the left and right bar.
	/// </summary>
	int flow,record_touch_num;
	public static bool touched,touched2;
	int record_touch_num2;
	/// <summary>
	/// Each is 1 for up, 0 for middle and -1 for down.
	/// </summary>
	int left_status,right_status;
	/// <summary>
	/// The direction last committed and sent; new_direction is the candidate waiting out the 0.1 s
	/// delay.
	/// </summary>
	int record_direction;
	int new_direction;
    float CheckCommandTime;
	GameObject LeftObj,RightObj;
	Vector3 LeftUp,LeftMiddle,LeftDown,RightUp,RightMiddle,RightDown;
	DemoFaceControl vDemoFaceControl;
	int NextScreenStatus;

	// Use this for initialization
	
	void Start () 
	{
		flow=0;
		touched = false;
        record_touch_num =0;
		touched2 = false;
        record_touch_num2 =0;
        record_direction =0;
        CheckCommandTime =0;
        new_direction =0;
		
		// Places the bars at the left and right edges of a view width scaled by 720/1024. For
		// example, OrthographicSize 384 on a 1024x768 screen gives height 768, width 1024 and a
		// scaled width of 720, so the bars sit at x = -360 and 360.
		float height = DemoVar.OrthographicSize  *2.0f;
        float width = height * ((float)Screen.width / Screen.height);
        float scaling = 720f/1024f;
		
		float halfwidth = width*scaling/2;
		float leftX =  -1f*halfwidth;float rightX=  1f*halfwidth;
		
		Game.obj("Control 04 screen/Control 04 pull1").transform.localPosition = new Vector3( leftX,-95f,997f);
		Game.obj("Control 04 screen/Control 04 pull2").transform.localPosition = new Vector3( rightX,-95f,997f);
		// Up, middle and down share the same x and differ only in y: 65, -95 and -267.
		LeftUp = new Vector3( leftX,65f,989f);
		LeftMiddle = new Vector3( leftX,-95f,989f);
		LeftDown = new Vector3( leftX,-267f,989f);
		RightUp = new Vector3( rightX,65f,989f);
		RightMiddle = new Vector3( rightX,-95f,989f);
		RightDown = new Vector3( rightX,-267f,989f);
		
		LeftObj = Game.obj("Control 04 screen/Control 04 left bar");
		RightObj = Game.obj("Control 04 screen/Control 04 right bar");
		LeftObj.transform.localPosition = LeftMiddle;
		RightObj.transform.localPosition = RightMiddle;
		
		vDemoFaceControl = Game.obj("FaceControl").GetComponent<DemoFaceControl>();
		// FaceInit here pairs with FaceExit in the 99 state.
		vDemoFaceControl.FaceInit();
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch( flow )
		{
		case 0:
			CheckTouch();
			check_command();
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
			// flow moves past 99 so the hand-off runs once, even though Destroy waits until the
			// end of the frame.
			flow++;
			
			vDemoFaceControl.FaceExit();
			DemoVar.ScreenStatus = NextScreenStatus;
            gameObject.AddComponent("DemoChangeScreen");
			Destroy(this);
		break;
		}
		
		
		if (DemoVar.CommandType == 1)
		{
			KeepSendCommand();
	    }
		
	}
	
	/// <summary>
	/// Sends command 9 whenever the component goes away, including after a screen change.
	/// </summary>
	void OnDestroy()
	{
        demo_send_command.send(9, 0);
		record_direction = 0;
	}
	
	/// <summary>
	/// Walks every touch each frame. A press that hits a bar claims it for that finger index, moves
	/// of that finger set the bar position from the touch's world y, and its release recentres the
	/// bar. A release that claims no bar is ray-cast against the screen icons.
	/// </summary>
	void CheckTouch() 
    {
        for (int i = 0; i < Input.touches.Length; ++i)
        {
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.touches[i].position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit) == true)
                {
                    if ("Control 04 left bar" == hit.collider.name)
                    {
                        touched = true;
                        record_touch_num = i;
                    }
                    else if ("Control 04 right bar" == hit.collider.name)
                    {
                        touched2 = true;
                        record_touch_num2 = i;
                    }
                }
            }
            if (Input.touches[i].phase == TouchPhase.Moved )
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.touches[i].position);
                
                if (touched == true && record_touch_num == i )
                {
                    // A y above -15 is up, below -150 is down, and anything between is middle; for
                    // example, y = -100 leaves the bar in the middle.
                    if( ray.origin.y > -15f)
                    {
                        LeftObj.transform.localPosition = LeftUp;
                        left_status = 1;
                    }
                    else if( ray.origin.y < -150f)
                    {
                        LeftObj.transform.localPosition = LeftDown;
                        left_status = -1;
                    }
                    else
                    {
                        LeftObj.transform.localPosition = LeftMiddle;
                        left_status = 0;
                    }
                }
                if (touched2 == true && record_touch_num2 == i)
                {
                    if( ray.origin.y > -15f)
                    {
                        RightObj.transform.localPosition = RightUp;
                        right_status = 1;
                    }
                    else if( ray.origin.y < -150f)
                    {
                        RightObj.transform.localPosition = RightDown;
                        right_status = -1;
                    }
                    else
                    {
                        RightObj.transform.localPosition = RightMiddle;
                        right_status = 0;
                    }
                }
            }
            if (Input.touches[i].phase == TouchPhase.Ended)
            {
                if (touched == true && record_touch_num == i )
                {
                    LeftObj.transform.localPosition = LeftMiddle;
                    touched = false;
                    left_status = 0;

                    // If the ended finger was index 0 and the other bar is still held, the other
                    // bar's recorded index drops by one to follow the shorter touch array. The
                    // return means no further touches are handled this frame.
                    if (record_touch_num == 0 && touched2 == true) record_touch_num2--;
                    return;
                }
                else if (touched2 == true && record_touch_num2 == i)
                {
                    RightObj.transform.localPosition = RightMiddle;
                    touched2 = false;
                    right_status = 0;

                    if (record_touch_num2 == 0 && touched == true) record_touch_num--;
                    return;
                }

                Ray ray = Camera.main.ScreenPointToRay(Input.touches[i].position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit) == true)
                {
                    string vTouch = hit.collider.name;
                    if (vTouch == "Control 04 icon left" )
                    {
                        flow=99;NextScreenStatus=5;
                        return;
                    }
                    else if (vTouch == "Control 04 icon right" )
                    {
                        flow=99;NextScreenStatus=6;
                    }
                    else if (vTouch == "Control 04 icon 01")
                    {
                        flow=99;NextScreenStatus=0;
                    }
                    else if (vTouch == "Control 04 icon 02")
                    {
                        flow=99;NextScreenStatus=1;
                        return;
                    }
                    else if (vTouch == "Control 04 icon 03")
                    {
                        flow=99;NextScreenStatus=2;
                        return;
                    }
                    else if (vTouch == "Control 04 icon 04")
                    {
                        flow=99;NextScreenStatus=3;
                        return;
                    }
                    else if (vTouch == "Control 04 icon 05")
                    {
                        flow=99;NextScreenStatus=4;
                        return;
                    }
                }
            }
        }
        // With no touches at all, both bars are released, which covers fingers whose end was not
        // seen.
        if (Input.touches.Length == 0)
        {
            if (touched == true)
            {
                LeftObj.transform.localPosition = LeftMiddle;
                touched = false;
                left_status = 0;
            }
            if (touched2 == true)
            {
                RightObj.transform.localPosition = RightMiddle;
                touched2 = false;
                right_status = 0;
            }
        }
    }
    
    /// <summary>
    /// Maps the two bar states to a direction: both up gives 1, both down gives 2, left down with
    /// right up gives 3, left up with right down gives 4, and both middle gives 0. With one bar in
    /// the middle, the other decides: right up or left down gives 3, and right down or left up
    /// gives 4. For example, left 0 and right -1 gives 4.
    /// </summary>
    void check_command()
    {
        if(left_status == 1 && right_status == 1)
        {
            if(record_direction != 1 )
            {
                new_direction = 1;
            }
        }
        else if(left_status == -1 && right_status == -1)
        {
            if(record_direction != 2 )
            {   
                new_direction = 2;
            }
        }
        else if(left_status == -1 && right_status == 1)
        {
			if(record_direction != 3 )
            {   
            	new_direction = 3;
            }
        }
        else if(left_status == 1 && right_status == -1)
        {
			if(record_direction != 4 )
            {   
            	new_direction = 4;
            }
        }
        else if(left_status == 0 && right_status == 1)
        {
			if(record_direction != 3 )
            {   
            	new_direction = 3;
            }
        }
        else if(left_status == 0 && right_status == -1)
        {
			if(record_direction != 4 )
            {   
            	new_direction = 4;
            }
        }
        else if(left_status == 1 && right_status == 0)
        {
			if(record_direction != 4 )
            {   
            	new_direction = 4;
            }
        }
        else if(left_status == -1 && right_status == 0)
        {
			if(record_direction != 3 )
            {   
            	new_direction = 3;
            }
        }
        else if(left_status == 0 && right_status == 0)
        {
            if(record_direction != 0 )
            {
                new_direction = 0;
            }
        }
        
        // A change is committed only after new_direction has differed from record_direction for
        // more than 0.1 s of frames. Each committed direction except 2 sends 9 and then its own
        // command, and 0 sends only 9.
        if( new_direction != record_direction )
        {
            CheckCommandTime += Time.deltaTime;
            if(CheckCommandTime > 0.1f )
            {
                record_direction = new_direction;
                CheckCommandTime =0;
                switch( record_direction )
                {
                case 1:
                    demo_send_command.send(9, 0);
                    demo_send_command.send(1, 0);
                break;
                case 2:
                    // Direction 2 goes through BackwardDelay instead of sending at once.
                    StartCoroutine(BackwardDelay());
                break;
                case 3:
                    demo_send_command.send(9, 0);
                    demo_send_command.send(3, 0);
                break;
                case 4:
                    demo_send_command.send(9, 0);
                    demo_send_command.send(4, 0);
                break;
                case 0:
                    demo_send_command.send(9, 0);
                break;
                }                
            }
        }
    }
    
    /// <summary>
    /// Uses the timer in DemoVar and resends the committed direction every full second; direction 0
    /// sends nothing.
    /// </summary>
    void KeepSendCommand()
	{
		DemoVar.KeepSendCommandTime += Time.deltaTime;
		if (DemoVar.KeepSendCommandTime >= 1.0f)
		{
			DemoVar.KeepSendCommandTime = 0;
			switch( record_direction )
			{
			case 1:
				demo_send_command.send(1, 0);
				break;
			case 2:
				demo_send_command.send(2, 0);
				break;
			case 3:
				demo_send_command.send(3, 0);
				break;
			case 4:
				demo_send_command.send(4, 0);
				break;
			}   
		}
	}

    /// <summary>
    /// Sends 9, waits DemoVar.ForwardBackwardDelayTime seconds, and sends 2 only if direction 2 is
    /// still current, so moving the bars away in the meantime cancels it.
    /// </summary>
    IEnumerator BackwardDelay()
    {   
        demo_send_command.send(9, 0);
        yield return new WaitForSeconds( DemoVar.ForwardBackwardDelayTime);
        if( record_direction == 2 ) demo_send_command.send(2, 0);
    }
	
}
