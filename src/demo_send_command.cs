/*
 * Runs the Bluetooth link through the plugins class and paces outgoing commands through a ring
 * buffer. The static flow reconnects, waits for a link, waits 12 seconds, starts communication and
 * plays a sound, then stays at 3, where queued entries are written one per 0.06 seconds. The
 * static send methods encode a value and queue it SendCommandTimes times; send, send2 and
 * SendFaceCommand queue only while flow is 3.
 */
using UnityEngine;

public class demo_send_command : MonoBehaviour {

	//---各頁面送指令的變數---//
	private float time;
	public static int flow;
	private AudioSource sound_face;
	private float AfterConnecetedDelayTime;

	//--------------------

	//--其他指令----//
	public static int OtherCommandNum = 255;
	/// <summary>
	/// Ring buffer of OtherCommandNum entries: OtherCommand_cnt1 is the write index,
	/// OtherCommand_cnt2 the read index, both wrapping modulo 255; equal indices mean nothing is
	/// pending.
	/// </summary>
	public static int[] OtherCommand;
	public static int OtherCommand_cnt1 = 0;
	public static int OtherCommand_cnt2 = 0;

	public static int SendCommandTimes=2;


	//checksum
	public static int CheckSum=0;
	private static bool CheckSumEnable = true;

	void Start () {
		OtherCommand = new int[OtherCommandNum];

		OtherCommand_cnt1 = 0;
		OtherCommand_cnt2 = 0;

		time = 0;

		flow = 1;
		CheckSum = 0;
		sound_face = null;

		//for update debug
		if(DemoVar.DEBUG_MODE)
		{
			// Debug mode jumps straight to sending without starting Bluetooth, and Update then
			// does nothing.
			flow=3;
		}else{

			plugins.startBT();

		}
	}

	 
	void OnApplicationPause(bool isPause) {
		if(isPause)
		{

		}else{

		}
	}


	 void OnApplicationFocus(bool isFocus) {
		if(isFocus)
		{
			if(flow==3){
				if(plugins.BT_connected==true)
				{
					plugins.StartComWireLite();
				}
				else
				{
					flow=1;
				}
			}
		}
			
	}
	void Update () {
		//---for debug mode skip bt connect---//
		if(DemoVar.DEBUG_MODE==false){
			switch (flow) {
			case 0:
				break;
			case 1:  //for retry connect
				flow = 2;
				DemoBtStatusAction.BtStatus=false;
				break;
			case 2:  //重新連線
				if(plugins.BT_connected==true){
					time=0;
					flow=10;
					Debug.Log("BT already connect");
					AfterConnecetedDelayTime = 12;
					


					// ScreenStatus 6 skips the 12 second delay and the sound and starts sending at
					// once.
					if(DemoVar.ScreenStatus==6)  //發聲頁面
					{
						DemoBtStatusAction.BtStatus=true;
						flow=3;
					}
					
					
				}
				break;
			case 10:
				time+=Time.deltaTime;
				if(time>=AfterConnecetedDelayTime)
				{
					time=0;
					plugins.StartComWireLite();
					DemoBtStatusAction.BtStatus=true;
					sound_face= GameObject.Find("sound/sound face01").audio;
					sound_face.pan = 1;
					sound_face.volume = DemoMusicControl.valume;
					sound_face.Play();
					flow=11;
				}
			
				break;
			case 11:
				// Sending opens only after the sound ends, and any entries queued earlier are
				// discarded.
				if(sound_face.isPlaying==false)
				{
					sound_face = null;
					flow=3;
					OtherCommand_cnt1 = 0;
					OtherCommand_cnt2 = 0;
				}
				else{
					
				}
				break;
			case 3:  //其他指令送出
				//---如果使用BT 就只有重新連接才會往下跑---//
				if(DemoVar.DEBUG_MODE==false){
					if(plugins.BT_connected==false)
					{
						//---if record,can't back mainmenu---//
						if(DemoRecordScreen.isRecording2){
							return;
						}
						flow = 1;
						Game.destroy_component(this.gameObject,"DemoSendOpenCommand");
						
					}
				}
				time+=Time.deltaTime;
				// At most one entry goes out per 0.06 seconds; with each command queued twice, one
				// command takes about 0.12 seconds.
				if(time>=0.06f)
				{
					time=0;
					if(OtherCommand_cnt1!=OtherCommand_cnt2)
					{
						if(DemoVar.DEBUG_MODE==false)
							plugins.write(OtherCommand[OtherCommand_cnt2]);


						OtherCommand_cnt2++;
						OtherCommand_cnt2 %= OtherCommandNum;
					}
				}
				break;
			}
		}else{
			//for debug mode
		}


	}
public	static void SendOpenCommand()
	{
		plugins.write_open_command();
	}
	//---清除command---//
	public static void ClearCommand()
	{
		OtherCommand_cnt1 = 0;
		OtherCommand_cnt2 = 0;
		
	
	}
	//---傳送其他command---//
	public static void SendFaceCommand(int n)
	{
		//---如果是在父母同意設定下 頁面 不能送任何指令---//
		if(flow!=3)
			return;
		if(DemoVar.APP_BAD_VERSION==1)
			return;
		int command=0;
		switch(n)
		{
		case 0:
			// Each face index 0 to 4 gives a fixed value in the high byte with 0x80 in the low
			// byte; any other index queues nothing.
			command = (0x3E << 8) | 0x80;
			break;
		case 1:
			command = (0x3D << 8) | 0x80;
			break;
		case 2:
			command = (0x3c << 8) | 0x80;
			break;
		case 3:
			command = (0x3b << 8) | 0x80;
			break;
		case 4:
			command = (0x3A << 8) | 0x80;
			break;
		default:
			return;
		}
		
		for(int i=0;i<SendCommandTimes;i++)
		{
			OtherCommand[OtherCommand_cnt1] = command;
			OtherCommand_cnt1++;
			OtherCommand_cnt1 %= OtherCommandNum;
		}
		
	}
	public static void send(byte cmd ,byte data)
	{
		//---如果是在父母同意設定下 頁面 不能送任何指令---//
		if(flow!=3)
			return;
		if(cmd==0)
			return;
		if(DemoVar.APP_BAD_VERSION==1)
			return;
		int command=0;
		if(CheckSumEnable)
		{
		 // Packs cmd into bits 8 and up, data into the low byte, ORs the 0 to 3 counter in at bit
		 // 14 and sets 0x80; cmd 0x12, data 0x05, counter 1 give 0x5285.
		 command = cmd;
		command <<= 8;
		command |= data;
		command |= CheckSum << 14;
		command |= 0x80;
		}else
		{
			command = cmd;
		}
		
		for(int i=0;i<SendCommandTimes;i++)
		{
			OtherCommand[OtherCommand_cnt1] = command;
			OtherCommand_cnt1++;
			OtherCommand_cnt1 %= OtherCommandNum;
		}
		if(cmd == 0x09)
		{
			for(int i=0;i<SendCommandTimes;i++)
			{
				OtherCommand[OtherCommand_cnt1] = command;
				OtherCommand_cnt1++;
				OtherCommand_cnt1 %= OtherCommandNum;
			}
		}
		// The counter advances once per call, not per queued copy, so all copies of one command
		// carry the same value.
		CheckSum++;
		CheckSum %=4;
	}
	public static void send2(int cmd )
	{
		//---如果是在父母同意設定下 頁面 不能送任何指令---//
		if(flow!=3)
			return;
		if(cmd==0)
			return;
		if(DemoVar.APP_BAD_VERSION==1)
			return;
		for(int i=0;i<SendCommandTimes;i++)
		{
			OtherCommand[OtherCommand_cnt1] = cmd;
			OtherCommand_cnt1++;
			OtherCommand_cnt1 %= OtherCommandNum;
		}
	}
	/// <summary>
	/// Unlike send2 this does not check flow, so it can queue before sending starts.
	/// </summary>
	public static void send3(int cmd )
	{

		if(cmd==0)
			return;
		if(DemoVar.APP_BAD_VERSION==1)
			return;
		for(int i=0;i<SendCommandTimes;i++)
		{
			OtherCommand[OtherCommand_cnt1] = cmd;
			OtherCommand_cnt1++;
			OtherCommand_cnt1 %= OtherCommandNum;
		}
	}

	public static void send_a_command(byte cmd ,byte data)
	{
		//---如果是在父母同意設定下 頁面 不能送任何指令---//
		if(flow!=3)
			return;
		if(cmd==0)
			return;
		if(DemoVar.APP_BAD_VERSION==1)
			return;
		int command;
		if(CheckSumEnable)
		{
			 command = cmd;
			command <<= 8;
			command |= data;
			command |= CheckSum << 14;
			command |= 0x80;
		}else
		{
			 command = cmd;
		}
		// Written straight to the plugin, bypassing the queue and its 0.06 second pacing.
		plugins.write(command);
		CheckSum++;
		CheckSum %=4;
	}
	private void AddOpenCOmmand()
	{
		if(DemoVar.APP_BAD_VERSION==1)
			return;

		for(int i=0;i<1;i++){
			DemoVar.FirstIntoMainmenu=true;
			send3(0xAAAA);
			send3(0xAAAA);
			send3(0xAAAA);

		}
	}
	public static void Send_0xAAAA()
	{
		send3(0xAAAA);
		send3(0xAAAA);
		send3(0xAAAA);
	}
		
}
