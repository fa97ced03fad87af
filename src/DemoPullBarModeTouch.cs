using UnityEngine;
using System.Collections;

public class DemoPullBarModeTouch : MonoBehaviour
{
	int flow,record_touch_num;
	public static bool touched,touched2;
	int record_touch_num2;
	int left_status,right_status;
	int record_direction;
	int new_direction;
    float CheckCommandTime;
	GameObject LeftObj,RightObj;
	Vector3 v11,v12,v13,v21,v22,v23;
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
		
		float height = DemoVar.OrthographicSize  *2.0f;
        float width = height * ((float)Screen.width / Screen.height);
        float scaling = 720f/1024f;
		
		float halfwidth = width*scaling/2;
		float pullX =  -1f*halfwidth;float pullY=  1f*halfwidth;
		
		Game.obj("Control 04 screen/Control 04 pull1").transform.localPosition = new Vector3( pullX,-95f,997f);
		Game.obj("Control 04 screen/Control 04 pull2").transform.localPosition = new Vector3( pullY,-95f,997f);
		v11 = new Vector3( pullX,65f,989f);
		v12 = new Vector3( pullX,-95f,989f);
		v13 = new Vector3( pullX,-267f,989f);
		v21 = new Vector3( pullY,65f,989f);
		v22 = new Vector3( pullY,-95f,989f);
		v23 = new Vector3( pullY,-267f,989f);
		
		LeftObj = Game.obj("Control 04 screen/Control 04 left bar");
		RightObj = Game.obj("Control 04 screen/Control 04 right bar");
		LeftObj.transform.localPosition = v12;
		RightObj.transform.localPosition = v22;
		
		vDemoFaceControl = Game.obj("FaceControl").GetComponent<DemoFaceControl>();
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
	
	void OnDestroy()
	{
        demo_send_command.send(9, 0);
		record_direction = 0;
	}
	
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
                    if( ray.origin.y > -15f)
                    {
                        LeftObj.transform.localPosition = v11;
                        left_status = 1;
                    }
                    else if( ray.origin.y < -150f)
                    {
                        LeftObj.transform.localPosition = v13;
                        left_status = -1;
                    }
                    else
                    {
                        LeftObj.transform.localPosition = v12;
                        left_status = 0;
                    }
                }
                if (touched2 == true && record_touch_num2 == i)
                {
                    if( ray.origin.y > -15f)
                    {
                        RightObj.transform.localPosition = v21;
                        right_status = 1;
                    }
                    else if( ray.origin.y < -150f)
                    {
                        RightObj.transform.localPosition = v23;
                        right_status = -1;
                    }
                    else
                    {
                        RightObj.transform.localPosition = v22;
                        right_status = 0;
                    }
                }
            }
            if (Input.touches[i].phase == TouchPhase.Ended)
            {
                if (touched == true && record_touch_num == i )
                {
                    LeftObj.transform.localPosition = v12;
                    touched = false;
                    left_status = 0;

                    if (record_touch_num == 0 && touched2 == true) record_touch_num2--;
                    return;
                }
                else if (touched2 == true && record_touch_num2 == i)
                {
                    RightObj.transform.localPosition = v22;
                    touched2 = false;
                    right_status = 0;

                    if (record_touch_num2 == 0 && touched == true) record_touch_num--;
                    return;
                }

                Ray ray = Camera.main.ScreenPointToRay(Input.touches[i].position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit) == true)
                {
                    string x = hit.collider.name;
                    if (x == "Control 04 icon left" )
                    {
                        flow=99;NextScreenStatus=5;
                        return;
                    }
                    else if (x == "Control 04 icon right" )
                    {
                        flow=99;NextScreenStatus=6;
                    }
                    else if (x == "Control 04 icon 01")
                    {
                        flow=99;NextScreenStatus=0;
                    }
                    else if (x == "Control 04 icon 02")
                    {
                        flow=99;NextScreenStatus=1;
                        return;
                    }
                    else if (x == "Control 04 icon 03")
                    {
                        flow=99;NextScreenStatus=2;
                        return;
                    }
                    else if (x == "Control 04 icon 04")
                    {
                        flow=99;NextScreenStatus=3;
                        return;
                    }
                    else if (x == "Control 04 icon 05")
                    {
                        flow=99;NextScreenStatus=4;
                        return;
                    }
                }
            }
        }
        if (Input.touches.Length == 0)
        {
            if (touched == true)
            {
                LeftObj.transform.localPosition = v12;
                touched = false;
                left_status = 0;
            }
            if (touched2 == true)
            {
                RightObj.transform.localPosition = v22;
                touched2 = false;
                right_status = 0;
            }
        }
    }
    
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

    IEnumerator BackwardDelay()
    {   
        demo_send_command.send(9, 0);
        yield return new WaitForSeconds( DemoVar.ForwardBackwardDelayTime);
        if( record_direction == 2 ) demo_send_command.send(2, 0);
    }
	
}
