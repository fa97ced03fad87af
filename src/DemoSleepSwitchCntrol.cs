/*
 * Controls a sleep switch. A touch flips DemoVar.SleepStatus and sets flow to a one-shot state
 * that moves the button and sends command 10, or command 11 twice, before flow returns to 0. Flows
 * 1 and 2 show or hide the Sleep group, and Start queues the sleep state.
 */
using UnityEngine;

public class DemoSleepSwitchCntrol : MonoBehaviour
{
	public static int flow;
	public static GameObject SwitchBtn;

	public static int ICON_ON = 1;
	public static int ICON_OFF = 2;
	public static int SEND_SLEEP_CMD = 3;
	public static int SEND_WAKEUP_CMD = 4;

	void Start()
	{
		SwitchBtn = Game.obj("Sleep group/Sleep switch button");
		SwitchBtn.transform.localPosition = new Vector3(-437.0f, 354.0f, 991.0f);		
		flow = SEND_SLEEP_CMD;
	}

	void Update()
	{
		CheckTouch();

		switch(flow)
		{
		case 0:
			break;
		case 1:
			Game.obj_on("Sleep group");
			flow = 0;
			break;
		case 2:
			Game.obj_off("Sleep group");
			flow = 0;
			break;
		case 3:
			SwitchBtn.transform.localPosition = new Vector3(-437.0f, 354.0f, 991.0f);
			flow = 0;
			demo_send_command.send(10, 0); 
			break;
		case 4:
			SwitchBtn.transform.localPosition = new Vector3(-392.0f, 354.0f, 991.0f);
			flow = 0;
			demo_send_command.send(11, 0); 
			demo_send_command.send(11, 0); 
			break;
		}
	}

	void CheckTouch()
	{
		if("Sleep switch touch" == Game.get_touch()) {
			if(DemoVar.SleepStatus == 0) {
				flow = SEND_WAKEUP_CMD;
				DemoVar.SleepStatus = 1;
			} else {
				flow = SEND_SLEEP_CMD;
				DemoVar.SleepStatus = 0;
			}
		}
	}

	/// <summary>
	/// If SleepStatus is 0, flips it to 1, moves the button to the wake position and cancels any
	/// pending flow without sending a command, then returns true; otherwise it returns false.
	/// </summary>
	public static bool isSleeping()
	{
		if(DemoVar.SleepStatus == 0) {
			SwitchBtn.transform.localPosition = new Vector3(-392.0f, 354.0f, 991.0f);
			flow = 0;
			DemoVar.SleepStatus = 1;
			return true;
		}
		return false;
	}
}
