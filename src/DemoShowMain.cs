/*
 * Runs an automatic demo show. The play button toggles RunFlag and the music, and while running, a
 * face command goes out every 5 seconds with FaceType cycling 0 to 4. At the same time, a small
 * state machine randomly chooses forward, left or right moves. AutoControlFlow stays at 99 while a
 * coroutine is busy, and each coroutine sets it back to 0 to trigger the next choice. Back sets
 * flow 99, which stops the music, switches screens and destroys the component, and OnDestroy then
 * sends a final command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DemoShowMain : MonoBehaviour
{
	private int flow;
	private bool RunFlag;
	private float FaceTime;
	private int FaceType;

	private DemoMusicControl vDemoMusicControl;
	private int AutoControlFlow;
	private int AutoControlLastFlow;

	void Start()
	{
		flow = 0;
		FaceTime = 0.0f;
		FaceType = 0;

		AutoControlFlow = 0;
		AutoControlLastFlow = 0;

		RunFlag = false;
		v2d.ChangeSp(Game.obj("DemoShow screen/DemoShow Play"), "Music play");

		Game.obj("Main Camera").transform.localPosition = new Vector3(0.0f,7000.0f,0.0f);
		Game.obj("BT status").transform.localPosition = new Vector3(0.0f,7000.0f,0.0f);
		
		vDemoMusicControl = Game.obj("Music screen").GetComponent<DemoMusicControl>();
		vDemoMusicControl.stop_play();
	}

	void Update()
	{
		switch(flow)
		{
		case 0:
			RunPlayFace();
			RunPlayControl();
			CheckTouch();
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;

		case 99:
			flow++;
			vDemoMusicControl.stop_play();
			
			DemoVar.ScreenStatus = 8;
			gameObject.AddComponent("DemoChangeScreen");
			Destroy(this);
			break;
		}
	}

	void OnDestroy()
	{
		demo_send_command.send(9, 0); 
	}

	void CheckTouch()
	{
		string vTouch = Game.get_touch();

		if(vTouch == "DemoShow BackMenu")
		{
			flow = 99;
		}

		if(vTouch == "DemoShow Play")
		{
			if(RunFlag == true)
			{
				RunFlag = false;
				v2d.ChangeSp(Game.obj("DemoShow screen/DemoShow Play"), "Music play");
				vDemoMusicControl.stop_play();
			}
			else
			{
				RunFlag = true;
				v2d.ChangeSp(Game.obj("DemoShow screen/DemoShow Play"), "Music pause");
				vDemoMusicControl.start_play();
			}
		}
	}

	void RunPlayFace()
	{
		if(RunFlag == false) return;

		FaceTime += Time.deltaTime;

		if(FaceTime > 5.0f) {
			FaceTime = 0.0f;

			demo_send_command.SendFaceCommand(FaceType);

			FaceType++;
			if(FaceType >= 5) FaceType = 0;
		}

	}

	void RunPlayControl()
	{
		// While paused, coroutines already started still finish and reset AutoControlFlow to 0, so
		// playback resumes with a fresh choice.
		if(RunFlag == false) return;

		switch(AutoControlFlow)
		{
		case 0:
			AutoControlFlow = 99;
			// Integer Random.Range(0, 3) gives 0 to 2 and is redrawn until it differs from the
			// last choice, so a move never repeats back to back; because the last choice starts at
			// 0, the first move is never forward. AutoDelay then waits 1 to 2 s and sets the flow
			// to choice + 1: 1 is forward, 2 is left, 3 is right.
			float wait = UnityEngine.Random.Range(1f, 2f);
			int RandomFlow = UnityEngine.Random.Range(0, 3);

			while(RandomFlow == AutoControlLastFlow)
			{
				RandomFlow = UnityEngine.Random.Range(0, 3);
			}
			AutoControlLastFlow = RandomFlow;
			StartCoroutine(AutoDelay(wait, RandomFlow));
			break;
		case 1:
			AutoControlFlow = 99;
			StartCoroutine(AutoForward());
			break;
		case 2:
			AutoControlFlow = 99;
			StartCoroutine(AutoLeft());
			break;
		case 3:
			AutoControlFlow = 99;
			StartCoroutine(AutoRight());
			break;
		case 4:break;
		case 5:break;
		case 99:
			break;
		}
	}

	IEnumerator AutoDelay(float time, int NextFlow)
	{
		yield return new WaitForSeconds(time);
		AutoControlFlow = NextFlow + 1;
	}

	IEnumerator AutoForward()
	{
		demo_send_command.send_a_command(1, 0); 
		yield return new WaitForSeconds(0.7f);
		demo_send_command.send_a_command(9, 0); 
		yield return new WaitForSeconds(0.7f);
		demo_send_command.send_a_command(2, 0); 
		yield return new WaitForSeconds(0.7f);
		demo_send_command.send_a_command(9, 0); 
		
		AutoControlFlow = 0;
	}

	IEnumerator AutoRight()
	{
		// Integer Range(1, 4) gives 1, 2 or 3, so the turn lasts a whole number of seconds before
		// command 9 is sent.
		float wait = UnityEngine.Random.Range(1, 4);
		demo_send_command.send_a_command(3, 0); 
		yield return new WaitForSeconds(wait);
		demo_send_command.send_a_command(9, 0); 
		
		AutoControlFlow = 0;
	}

	IEnumerator AutoLeft()
	{
		float wait = UnityEngine.Random.Range(1, 4);
		demo_send_command.send_a_command(4, 0); 
		yield return new WaitForSeconds(wait);
		demo_send_command.send_a_command(9, 0); 
		
		AutoControlFlow = 0;
	}
}
