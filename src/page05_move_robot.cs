/*
 * Drives the robot sprite along page05_test_draw.record_xy while sending matching movement
 * commands. For each segment the static flow picks a turn from the heading difference, rotates the
 * sprite with iTween if needed, then moves it with iTween, and the completion callbacks return
 * flow to 0. At the end it sends the stop value, waits 2 seconds and sets page05_test_draw.flow to
 * 96.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class page05_move_robot : MonoBehaviour {
public static int flow = 0;
	float robot_angle;	
	float move_distance;
	int move_cnt=0;

	float time=0;

	float RotateTime=0;

	 float SendCommandTime = 0;
	 int SendCMD=0;
	int SendCMD_record=0;

	Vector3 StartPoint;
	Vector3 EndPoint;


	float StartTime=0.2f;

	 float ForwardTime=0.005f;
	 float TurnTime =115;
	bool StartForwardFlag=true;


	void Start(){
		flow=0;
		move_cnt=0;
		time=0;
		StartForwardFlag=true;
		SendCommandTime=0.0f;
		SendCMD=0;
		SendCMD_record=0;
		// Needs at least two recorded points, since GetStartPointAndEndPoint reads index
		// move_cnt+1.
		this.gameObject.transform.localPosition = new Vector3(page05_test_draw.record_xy[0].x,page05_test_draw.record_xy[0].y,400);

		GetStartPointAndEndPoint();
		count_angle();
		this.gameObject.transform.localEulerAngles = new Vector3(0,180,robot_angle);
	}
	
	void Update(){


		// A changed SendCMD is sent at once and restarts the 1 second timer; a nonzero SendCMD is
		// also resent every second while it stays the same.
		if(SendCMD!=SendCMD_record)
		{
			SendCommandTime = 0;
			demo_send_command.send2(SendCMD);
			SendCMD_record=SendCMD;
		}
		SendCommandTime += Time.deltaTime;

		if(SendCommandTime>=1)
		{
			SendCommandTime=0;
			if(SendCMD!=0)
			{
				demo_send_command.send2(SendCMD);
				SendCMD_record=SendCMD;
			}
		}

		switch(flow){
		case 0:
			if(move_cnt<(page05_test_draw.record_xy.Count-1))
			{
				GetStartPointAndEndPoint();

				count_angle();

				// Folds the difference into -180..180: robot_angle 270 with the sprite at 10 gives
				// 260, then -100, a left rotation lasting 100/115, about 0.87 s, plus 0.2 s.
				float move_angle =  robot_angle - this.gameObject.transform.localEulerAngles.z;
				while(move_angle>360)
					move_angle-=360;
				while(move_angle<-360)
					move_angle+=360;

				if(move_angle>180)
					move_angle-=360;
				if(move_angle<-180)
					move_angle+=360;

				if(move_angle>15)
				{
					move_angle = Mathf.Abs(move_angle);
					RotateTime = move_angle/TurnTime;
					SendCMD = 0x661B;	//turn right low
					flow=1;
				}
				else if(move_angle<-15)
				{
					move_angle = Mathf.Abs(move_angle);
					RotateTime = move_angle/TurnTime;
					SendCMD = 0x6613;    //turn left low
					flow=1;
				}
				else if(move_angle<=15 && move_angle>=5)
				{

					// From 5 to 15 degrees the sprite is not rotated; only a small-turn command
					// precedes the move.
					SendCMD = 0x6619;     //turn right even little
					flow=2;
				}	
				else if(move_angle>=-15 && move_angle<=-5)
				{

					SendCMD = 0x6611;   //turn left even little
					flow=2;
				}
				else
				{
					// Under 5 degrees the sprite snaps to the heading; after a rotation, flow 0
					// re-checks the same segment and usually lands here.
					this.gameObject.transform.localEulerAngles = new Vector3(0, 180, robot_angle);
					flow=2;
				}
			}
			else{
				SendCMD = 0x6600;  //stop all music
				flow=3;
			}	
			break;

		case 1:
			rotate_robot(move_cnt);
			break;
		case 2:
			move_robot(move_cnt);
			break;

		case 3:
			time+=Time.deltaTime;
			if(time>=2f)
			{
				time=0;
				flow=99;
			}
			break;

		case 99:
			demo_send_command.send2(0x6600);
			Destroy(this);
			page05_test_draw.flow=96;
			flow=100;
			break;

		case 98:
			demo_send_command.send2(0x6600);
			Destroy(this);
			flow=100;
			break;
		}
	}
	public void end()
	{
		demo_send_command.send2(0x6600);
		iTween.Stop();
		Destroy(this);
		flow=100;


	}
	void GetStartPointAndEndPoint()
	{

		StartPoint = page05_test_draw.record_xy[move_cnt];
		EndPoint = page05_test_draw.record_xy[move_cnt+1];

		float dist = Vector3.Distance(StartPoint,EndPoint);
		// Segments shorter than 20 units are merged by pushing the end point forward, never past
		// the last point; points along x at 0, 8, 15, 30 give one segment from 0 to 30 with
		// move_cnt at 2.
		while(dist<20)
		{
			if(move_cnt+1>=(page05_test_draw.record_xy.Count-1))
				break;
			move_cnt++;
			EndPoint = page05_test_draw.record_xy[move_cnt+1];
			dist = Vector3.Distance(StartPoint,EndPoint);
		}

	}
	void count_angle()
	{
		// Heading for the sprite's z rotation: a target to the right gives 270, straight up gives
		// 180.
		robot_angle = 270 - Mathf.Atan2(EndPoint.y-StartPoint.y,EndPoint.x-StartPoint.x)*180/Mathf.PI;
	}
	void count_distance()
	{
		move_distance = Vector3.Distance(StartPoint,EndPoint);
	}
	void move_robot(int move_cnt)
	{
		Vector3 EndPoint2 = new Vector3(EndPoint.x,EndPoint.y,400);

		count_distance();
		// Duration scales with length at 0.005 seconds per unit, so 200 units take 1 second.
		float move_time = move_distance*ForwardTime;
		Debug.Log("move_time = "+move_time);

		if(StartForwardFlag)
		{
			StartForwardFlag=false;

		}

		SendCMD = 0x6610;  //forward

		Hashtable args = new Hashtable();
		args.Add("easeType",iTween.EaseType.linear);
		args.Add("time",move_time);
		args.Add("delay",0.0f);
		args.Add("loopType","none");
		args.Add("oncomplete","move_robot_end");
		args.Add("oncompleteparams","end");
		args.Add("oncompletetarget",this.gameObject);
		args.Add("x",EndPoint2.x);
		args.Add("y",EndPoint2.y);
		args.Add("z",EndPoint2.z );
		iTween.MoveTo (this.gameObject,args);
		flow=97;


	}
	void move_robot_end(string f)
	{
		// Ignored once flow is 98 or more, so an ended or aborted run does not restart.
		if(flow>=98)
			return;

		move_cnt++;
		flow=0;
	}
	void rotate_robot(int move_cnt)
	{
		iTween.RotateTo(this.gameObject,iTween.Hash(
			"rotation",new Vector3(0,180,robot_angle),
			"easetype",iTween.EaseType.easeInOutSine,
			"time",RotateTime+0.2f,
			"oncomplete","rotate_robot_end",
			"oncompleteparams","end",
			"oncompletetarget",this.gameObject
			));
		flow=97;
	}
	void rotate_robot_end(string f)
	{
		if(flow>=98)
			return;
		flow=0;
	}
	IEnumerator RunTurn(bool isLeft,float time){
		if(isLeft==true){
			SendCMD = 0x664D;  //run turn right

		}else{
			SendCMD = 0x6645;  //run turn left

		}
	
		yield return new WaitForSeconds(0.01f);

		StartForwardFlag=true;

		
	}
}
