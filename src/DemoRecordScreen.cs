/*
 * Runs a six-slot voice recording screen where each slot's IconStatus is 0 (nothing usable), 1
 * (recorded and idle) or 2 (playing), and ReadRecordStatus rebuilds those values from DataInMemory
 * flags and file checks. Each frame, Update steps the wave animation, pulses the record button
 * while recording, polls the static RecoedEnd and RecoedSuccess flags, and in flow 0 handles
 * touches. Touching an empty slot offers the record button, and touching that starts
 * StartMicRecord, which attaches a MicrophoneInput to the main camera; a second touch asks it to
 * stop through mic_status. When RecoedEnd is seen, a successful take is saved under the selected
 * slot and input stays locked for four seconds before the slots are re-read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DemoRecordScreen : MonoBehaviour
{
	/// <summary>
	/// Screen state: 0 handles touches, 99 destroys this component once, and 1 to 4 do nothing.
	/// </summary>
	private int flow;
	private MicrophoneInput vMicrophoneInput;
	/// <summary>
	/// Consumed by CheckRecordEnd, which clears it and then reads RecoedSuccess to decide whether
	/// to save the take; this class itself only ever sets it to false.
	/// </summary>
	public static bool RecoedEnd;
	public static bool RecoedSuccess;

	private GameObject FaceIcon01;
	private GameObject FaceIcon02;
	private GameObject FaceIcon03;
	private GameObject FaceIcon04;
	private GameObject FaceIcon05;
	private GameObject FaceIcon06;
	private GameObject BTN_record;
	private GameObject BTN_delete;

	private GameObject bg2;
	private GameObject bg2_cover;
	/// <summary>
	/// Frames cycled on bg2 by AnimationLoop, wrapping back to index 0 after the sixth.
	/// </summary>
	private string[] AnimationName = { "recoder_item_wave01","recoder_item_wave02","recoder_item_wave03","recoder_item_wave04","recoder_item_wave05","recoder_item_wave06" };
	/// <summary>
	/// Frames for the pulsing record button, rising to 04 and falling back to 00; because 00 sits
	/// at both ends, it shows for two steps at each wrap.
	/// </summary>
	private string[] RecordAnimationTab = { "recorder_btn_startrecord_00","recorder_btn_startrecord_01","recorder_btn_startrecord_02","recorder_btn_startrecord_03","recorder_btn_startrecord_04","recorder_btn_startrecord_03","recorder_btn_startrecord_02","recorder_btn_startrecord_01","recorder_btn_startrecord_00" };

	/// <summary>
	/// Per-slot state: 0 means no usable recording, 1 means a recording exists and is idle, 2 means
	/// it is playing. CheckTouch branches on it, and OffAllPlay turns every non-zero value back to
	/// 1.
	/// </summary>
	private int IconStatus_01;
	private int IconStatus_02;
	private int IconStatus_03;
	private int IconStatus_04;
	private int IconStatus_05;
	private int IconStatus_06;
	private int FaceType;
	/// <summary>
	/// Slot 1 to 6 last touched, or 0 after ReadRecordStatus. It chooses the record file name, the
	/// save keys and the delete keys; with 0, none of those switches match a case.
	/// </summary>
	private int selected;
	/// <summary>
	/// Set during the four-second wait after a successful take so that CheckTouch ignores every
	/// touch.
	/// </summary>
	private bool cant_touch;
	/// <summary>
	/// True while the record button is pulsing; it is cleared by the stop touch or by
	/// CheckRecordEnd.
	/// </summary>
	private bool StartRecordFlag;
	private bool StartAnimationFlag;
	private int animation_flow;
	private float AnimationTime;
	private float AnimationNextTime;
	private int AnimationCnt;

	/// <summary>
	/// True from the record touch until the take is finished. While it is set, CheckTouch accepts
	/// only the stop touch, and AnimationLoop keeps animating even without a player.
	/// </summary>
	public static bool isRecording2 = false;
	/// <summary>
	/// Static cache of the main camera's PlayWavFromDevice, refreshed by PlayWav and StopWav;
	/// AnimationLoop stops the wave animation when it is null and nothing is recording.
	/// </summary>
	public static PlayWavFromDevice vPlayWavFromDevice;

	private int RecordAnimation_cnt;
	private float RecordAnimation_time;

	/// <summary>
	/// Clears all state, including the static recording flags, looks up the scene objects by path,
	/// hides both action buttons and the animation, and then rebuilds the slot icons from saved
	/// data.
	/// </summary>
	void Start()
	{
		flow = 0;
		isRecording2 = false;
		RecoedEnd = false;
		RecoedSuccess = false;
		selected = 0;
		cant_touch = false;
		StartRecordFlag = false;
		StartAnimationFlag = false;
		AnimationTime = 0.0f;
		IconStatus_01 = 0;
		IconStatus_02 = 0;
		IconStatus_03 = 0;
		IconStatus_04 = 0;
		IconStatus_05 = 0;
		IconStatus_06 = 0;

		FaceIcon01 = Game.obj("Record screen/Record btn 01");
		FaceIcon02 = Game.obj("Record screen/Record btn 02");
		FaceIcon03 = Game.obj("Record screen/Record btn 03");
		FaceIcon04 = Game.obj("Record screen/Record btn 04");
		FaceIcon05 = Game.obj("Record screen/Record btn 05");
		FaceIcon06 = Game.obj("Record screen/Record btn 06");
		BTN_record = Game.obj("Record screen/Record btn record");
		BTN_delete = Game.obj("Record screen/Record btn del");
		bg2 = Game.obj("Record screen/bg2");
		bg2_cover = Game.obj("Record screen/bg2_cover");
		Game.obj_off(BTN_record);
		Game.obj_off(BTN_delete);
		StopAnimation();

		ReadRecordStatus();

		Game.obj("Main Camera").transform.localPosition = new Vector3(0.0f,6000.0f,0.0f);
		Game.obj("BT status").transform.localPosition = new Vector3(0.0f,6000.0f,0.0f);
	}
	
	void Update()
	{
		AnimationLoop();

		// The button advances one frame every 0.15 s. RecordAnimation_cnt runs 0 to 8 and then 9 %
		// 9 = 0, so one full pulse of 9 frames takes about 1.35 s.
		if(StartRecordFlag == true) {
			RecordAnimation_time += Time.deltaTime;
			if(RecordAnimation_time >= 0.150f) {
				RecordAnimation_time = 0.0f;
				v2d.ChangeSp(BTN_record, RecordAnimationTab[RecordAnimation_cnt++]);
				RecordAnimation_cnt %= RecordAnimationTab.Length;
			}
		}

		// Runs before the flow switch, so a finished take is handled even while cant_touch blocks
		// input or flow is not 0.
		CheckRecordEnd();

		switch(flow)
		{
		case 0:
			CheckTouch();
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;

		// Moving flow to 100 makes this case run only once, and Destroy removes the component at
		// the end of the frame.
		case 99:
			flow++;
			Destroy(this);
			break;
		}
	}

	/// <summary>
	/// Reads one touch name per frame. When not recording, a slot touch selects that slot and hides
	/// both action buttons, then acts on its IconStatus: at 0 it shows the record button, at 1 it
	/// starts playback, shows delete and moves to 2, and at 2 it stops playback and returns to 1.
	/// Every branch returns, so a touch triggers only one action; while recording, only the record
	/// button is handled, as a stop.
	/// </summary>
	void CheckTouch()
	{
		if(cant_touch == true) {
			return;
		}
		string vTouch = Game.get_touch();

		if(isRecording2 == false)
		{
			// Sets ScreenStatus 8 and adds DemoChangeScreen here; the next Update then sees flow
			// 99 and destroys this component.
			if(vTouch == "Record screen BackMenu")
			{
				flow = 99;
				DemoVar.ScreenStatus = 8;
				
				gameObject.AddComponent("DemoChangeScreen");
				return;
			}
			if(vTouch == "Record btn 01") {
				selected = 1;
				Game.obj_off(BTN_record);
				Game.obj_off(BTN_delete);

				// An empty slot only offers recording, and the record button's rotation is reset
				// to zero.
				if(IconStatus_01 == 0) {
					Game.obj_on(BTN_record);
					Game.set_angel(BTN_record, new Vector3(0.0f, 0.0f ,0.0f));
					return;
				}
				// OffAllPlay runs before this slot's sprite change, so any other slot that was
				// playing drops to 1 and only this slot ends at status 2 with the play sprite.
				if(IconStatus_01 == 1) {
					Game.obj_on(BTN_delete);
					PlayWav(selected);
					StartAnimation();
					OffAllPlay();
					v2d.ChangeSp(FaceIcon01, "recoder_btn_play01");
					IconStatus_01 = 2;
					return;
				}
				// Stops the audio and the animation; OffAllPlay has already reset this slot to 1
				// with its voice sprite.
				if(IconStatus_01 == 2) {
					Game.obj_on(BTN_delete);
					StopWav();
					StopAnimation();
					OffAllPlay();
					IconStatus_01 = 1;
					return;
				}
			}
			if(vTouch == "Record btn 02") {
				selected = 2;
				Game.obj_off(BTN_record);
				Game.obj_off(BTN_delete);

				if(IconStatus_02 == 0) {
					Game.obj_on(BTN_record);
					Game.set_angel(BTN_record, new Vector3(0.0f, 0.0f ,0.0f));
					return;
				}
				if(IconStatus_02 == 1) {
					Game.obj_on(BTN_delete);
					PlayWav(selected);
					StartAnimation();
					OffAllPlay();
					v2d.ChangeSp(FaceIcon02, "recoder_btn_play02");
					IconStatus_02 = 2;
					return;
				}
				if(IconStatus_02 == 2) {
					Game.obj_on(BTN_delete);
					StopWav();
					StopAnimation();
					OffAllPlay();
					IconStatus_02 = 1;
					return;
				}
			}
			if(vTouch == "Record btn 03") {
				selected = 3;
				Game.obj_off(BTN_record);
				Game.obj_off(BTN_delete);

				if(IconStatus_03 == 0) {
					Game.obj_on(BTN_record);
					Game.set_angel(BTN_record, new Vector3(0.0f, 0.0f ,0.0f));
					return;
				}
				if(IconStatus_03 == 1) {
					Game.obj_on(BTN_delete);
					PlayWav(selected);
					StartAnimation();
					OffAllPlay();
					v2d.ChangeSp(FaceIcon03, "recoder_btn_play03");
					IconStatus_03 = 2;
					return;
				}
				if(IconStatus_03 == 2) {
					Game.obj_on(BTN_delete);
					StopWav();
					StopAnimation();
					OffAllPlay();
					IconStatus_03 = 1;
					return;
				}
			}
			if(vTouch == "Record btn 04") {
				selected = 4;
				Game.obj_off(BTN_record);
				Game.obj_off(BTN_delete);

				if(IconStatus_04 == 0) {
					Game.obj_on(BTN_record);
					Game.set_angel(BTN_record, new Vector3(0.0f, 0.0f ,0.0f));
					return;
				}
				if(IconStatus_04 == 1) {
					Game.obj_on(BTN_delete);
					PlayWav(selected);
					StartAnimation();
					OffAllPlay();
					v2d.ChangeSp(FaceIcon04, "recoder_btn_play04");
					IconStatus_04 = 2;
					return;
				}
				if(IconStatus_04 == 2) {
					Game.obj_on(BTN_delete);
					StopWav();
					StopAnimation();
					OffAllPlay();
					IconStatus_04 = 1;
					return;
				}
			}
			if(vTouch == "Record btn 05") {
				selected = 5;
				Game.obj_off(BTN_record);
				Game.obj_off(BTN_delete);

				if(IconStatus_05 == 0) {
					Game.obj_on(BTN_record);
					Game.set_angel(BTN_record, new Vector3(0.0f, 0.0f ,0.0f));
					return;
				}
				if(IconStatus_05 == 1) {
					Game.obj_on(BTN_delete);
					PlayWav(selected);
					StartAnimation();
					OffAllPlay();
					v2d.ChangeSp(FaceIcon05, "recoder_btn_play05");
					IconStatus_05 = 2;
					return;
				}
				if(IconStatus_05 == 2) {
					Game.obj_on(BTN_delete);
					StopWav();
					StopAnimation();
					OffAllPlay();
					IconStatus_05 = 1;
					return;
				}
			}
			if(vTouch == "Record btn 06") {
				selected = 6;
				Game.obj_off(BTN_record);
				Game.obj_off(BTN_delete);
				
				if(IconStatus_06 == 0) {
					Game.obj_on(BTN_record);
					Game.set_angel(BTN_record, new Vector3(0.0f, 0.0f ,0.0f));
					return;
				}
				if(IconStatus_06 == 1) {
					Game.obj_on(BTN_delete);
					PlayWav(selected);
					StartAnimation();
					OffAllPlay();
					v2d.ChangeSp(FaceIcon06, "recoder_btn_play06");
					IconStatus_06 = 2;
					return;
				}
				if(IconStatus_06 == 2) {
					Game.obj_on(BTN_delete);
					StopWav();
					StopAnimation();
					OffAllPlay();
					IconStatus_06 = 1;
					return;
				}
			}
			// Starts a take: the button pulse restarts at frame 0, and the file name follows the
			// selected slot, so slot 3 gives RecordFace03.
			if(vTouch == "Record btn record") {
				isRecording2 = true;
				StartRecordFlag = true;
				RecordAnimation_cnt = 0;
				RecordAnimation_time = 0.0f;

				switch(selected) {
				case 1:
					DemoVar.RecordFileName = "RecordFace01";
					break;
				case 2:
					DemoVar.RecordFileName = "RecordFace02";
					break;
				case 3:
					DemoVar.RecordFileName = "RecordFace03";
					break;
				case 4:
					DemoVar.RecordFileName = "RecordFace04";
					break;
				case 5:
					DemoVar.RecordFileName = "RecordFace05";
					break;
				case 6:
					DemoVar.RecordFileName = "RecordFace06";
					break;
				}
				plugins.write(0x4485);
				plugins.write(0x4485);

				// The wave animation also runs during recording; AnimationLoop keeps it going
				// while isRecording2 is true even though no player exists.
				StartAnimation();
				StartCoroutine(StartMicRecord());
				return;
			}
			// Clears only the slot's flag and leaves its stored path in place. ReadRecordStatus
			// then shows the slot as empty, resets selected to 0 and hides both buttons.
			if(vTouch == "Record btn del")
			{
				StopWav();
				StopAnimation();

				switch(selected) {
				case 1:
					DataInMemory.SaveInt("RecordFlag01", 0);
					break;
				case 2:
					DataInMemory.SaveInt("RecordFlag02", 0);
					break;
				case 3:
					DataInMemory.SaveInt("RecordFlag03", 0);
					break;
				case 4:
					DataInMemory.SaveInt("RecordFlag04", 0);
					break;
				case 5:
					DataInMemory.SaveInt("RecordFlag05", 0);
					break;
				case 6:
					DataInMemory.SaveInt("RecordFlag06", 0);
					break;
				}
				ReadRecordStatus();
				return;
			}
		}
		else
		{
			// Stop touch: resets the button to frame 00 and hides it, then StopMicRecord signals
			// the microphone. isRecording2 stays true until CheckRecordEnd sees RecoedEnd.
			if(vTouch == "Record btn record") {

				StartRecordFlag = false;
				RecordAnimation_cnt = 0;
				RecordAnimation_time = 0.0f;
				v2d.ChangeSp(BTN_record, RecordAnimationTab[RecordAnimation_cnt]);
				Game.obj_off(BTN_record);
				StopAnimation();

				StopMicRecord();
				return;
			}
		}
	}

	/// <summary>
	/// Sets demo_send_command.flow to 0, which pauses DemoSendOpenCommand's timer. It then yields
	/// once, reuses or adds a MicrophoneInput on the main camera, and clears RecoedEnd so an
	/// earlier end flag is not taken for this take.
	/// </summary>
	IEnumerator StartMicRecord()
	{
		demo_send_command.flow = 0;
		
		yield return new WaitForSeconds(0);
		vMicrophoneInput = Game.obj("Main Camera").GetComponent<MicrophoneInput>();
		if(vMicrophoneInput == null)
		{
			Game.obj("Main Camera").AddComponent("MicrophoneInput");
			vMicrophoneInput = Game.obj("Main Camera").GetComponent<MicrophoneInput>();
		}
		RecoedEnd = false;
	}

	/// <summary>
	/// Signals only a microphone whose mic_status is 2, moving it to 3. The reference is dropped in
	/// every case, so a second call does nothing.
	/// </summary>
	void StopMicRecord()
	{
		if(vMicrophoneInput != null)
		{
			if(vMicrophoneInput.mic_status == 2) {
				vMicrophoneInput.mic_status = 3;
			}

			vMicrophoneInput = null;
		}
	}

	/// <summary>
	/// Looks up the saved path for slot n (1 to 6); any other n, or an empty stored path, returns
	/// without playing. Otherwise it reuses or adds the PlayWavFromDevice on the main camera and
	/// calls InitAndPlay with that path.
	/// </summary>
	public static void PlayWav(int n)
	{
		string file_path = string.Empty;

		switch(n) {
		case 1:
			file_path = DataInMemory.LoadString("RecordPath01");
			break;
		case 2:
			file_path = DataInMemory.LoadString("RecordPath02");
			break;
		case 3:
			file_path = DataInMemory.LoadString("RecordPath03");
			break;
		case 4:
			file_path = DataInMemory.LoadString("RecordPath04");
			break;
		case 5:
			file_path = DataInMemory.LoadString("RecordPath05");
			break;
		case 6:
			file_path = DataInMemory.LoadString("RecordPath06");
			break;
		}
		if(file_path.Equals(string.Empty) == true) {
			return;
		}

		vPlayWavFromDevice = Game.obj("Main Camera").GetComponent<PlayWavFromDevice>();
		if(vPlayWavFromDevice == null)
		{
			Game.obj("Main Camera").AddComponent("PlayWavFromDevice");
			vPlayWavFromDevice = Game.obj("Main Camera").GetComponent<PlayWavFromDevice>();
			vPlayWavFromDevice.InitAndPlay(file_path);
		}
		else
		{
			vPlayWavFromDevice.InitAndPlay(file_path);
		}
	}

	/// <summary>
	/// Fetches the component again instead of relying on the cached field, and does nothing if the
	/// camera has none.
	/// </summary>
	public static void StopWav()
	{
		vPlayWavFromDevice = Game.obj("Main Camera").GetComponent<PlayWavFromDevice>();
		if(vPlayWavFromDevice != null)
		{
			vPlayWavFromDevice.StopWav();
		}
	}

	/// <summary>
	/// Handles RecoedEnd only once per raise. If the button is still pulsing, it is reset and
	/// hidden. On success, DemoVar.RecordPath is stored with flag 1 under the selected slot (slot 2
	/// writes RecordFlag02 and RecordPath02), and input locks until DelayStopRecordFlag finishes.
	/// On failure, recording simply ends.
	/// </summary>
	void CheckRecordEnd()
	{
		if(RecoedEnd == true)
		{
			RecoedEnd = false;

			if(StartRecordFlag == true) {
				StartRecordFlag = false;
				RecordAnimation_cnt = 0;
				RecordAnimation_time = 0.0f;
				v2d.ChangeSp(BTN_record, RecordAnimationTab[RecordAnimation_cnt]);
				Game.obj_off(BTN_record);
				StopAnimation();
			}


			if(RecoedSuccess == true)
			{
				switch(selected) {
				case 1:
					DataInMemory.SaveInt("RecordFlag01", 1);
					DataInMemory.SaveString("RecordPath01", DemoVar.RecordPath);
					break;
				case 2:
					DataInMemory.SaveInt("RecordFlag02", 1);
					DataInMemory.SaveString("RecordPath02", DemoVar.RecordPath);
					break;
				case 3:
					DataInMemory.SaveInt("RecordFlag03", 1);
					DataInMemory.SaveString("RecordPath03", DemoVar.RecordPath);
					break;
				case 4:
					DataInMemory.SaveInt("RecordFlag04", 1);
					DataInMemory.SaveString("RecordPath04", DemoVar.RecordPath);
					break;
				case 5:
					DataInMemory.SaveInt("RecordFlag05", 1);
					DataInMemory.SaveString("RecordPath05", DemoVar.RecordPath);
					break;
				case 6:
					DataInMemory.SaveInt("RecordFlag06", 1);
					DataInMemory.SaveString("RecordPath06", DemoVar.RecordPath);
					break;
				}
				
				/////////完成 開始檢查
				demo_send_command.flow = 3;
				
				RecoedSuccess = false;
				cant_touch = true;
				
				// isRecording2 stays true during the four-second wait, and cant_touch blocks even
				// the stop touch in that time.
				StartCoroutine(DelayStopRecordFlag());
			}
			else
			{
				// A failed take leaves the slot's saved data unchanged; flow 3 lets
				// DemoSendOpenCommand resume its timed sends.
				isRecording2 = false;
				demo_send_command.flow = 3;
			}
		}
	}

	/// <summary>
	/// After 4 s it re-reads the slots, so the new take appears at status 1. It then ends the
	/// recording state, unlocks touches and sends a code through send2.
	/// </summary>
	IEnumerator DelayStopRecordFlag()
	{
		yield return new WaitForSeconds(4.0f);
		ReadRecordStatus();
		isRecording2 = false;
		cant_touch = false;
		demo_send_command.send2(0x448A);
	}

	/// <summary>
	/// Rebuilds all six slots. A slot becomes 1 with its voice sprite only when its flag is 1 and
	/// CheckFileExists accepts its saved path; otherwise it becomes 0 with the add-voice sprite. It
	/// also clears selected and hides both action buttons, so any status 2 is lost.
	/// </summary>
	void ReadRecordStatus()
	{
		int RecordFlag = 0;
		selected = 0;

		Game.obj_off(BTN_record);
		Game.obj_off(BTN_delete);

		RecordFlag = DataInMemory.LoadInt("RecordFlag01");
		if(RecordFlag == 1)
		{
			bool check = CheckFileExists.CheckFile(DataInMemory.LoadString("RecordPath01"));
			if(check == true)
			{
				v2d.ChangeSp(FaceIcon01, "recoder_btn_voice01");
				IconStatus_01 = 1;
			}
			else
			{
				v2d.ChangeSp(FaceIcon01, "recoder_btn_addvoice");
				IconStatus_01 = 0;
			}
		}
		else
		{
			v2d.ChangeSp(FaceIcon01, "recoder_btn_addvoice");
			IconStatus_01 = 0;
		}

		RecordFlag = DataInMemory.LoadInt("RecordFlag02");
		if(RecordFlag == 1)
		{
			bool check = CheckFileExists.CheckFile(DataInMemory.LoadString("RecordPath02"));
			if(check == true)
			{
				v2d.ChangeSp(FaceIcon02, "recoder_btn_voice02");
				IconStatus_02 = 1;
			}
			else
			{
				v2d.ChangeSp(FaceIcon02, "recoder_btn_addvoice");
				IconStatus_02 = 0;
			}
		}
		else
		{
			v2d.ChangeSp(FaceIcon02, "recoder_btn_addvoice");
			IconStatus_02 = 0;
		}

		RecordFlag = DataInMemory.LoadInt("RecordFlag03");
		if(RecordFlag == 1)
		{
			bool check = CheckFileExists.CheckFile(DataInMemory.LoadString("RecordPath03"));
			if(check == true)
			{
				v2d.ChangeSp(FaceIcon03, "recoder_btn_voice03");
				IconStatus_03 = 1;
			}
			else
			{
				v2d.ChangeSp(FaceIcon03, "recoder_btn_addvoice");
				IconStatus_03 = 0;
			}
		}
		else
		{
			v2d.ChangeSp(FaceIcon03, "recoder_btn_addvoice");
			IconStatus_03 = 0;
		}

		RecordFlag = DataInMemory.LoadInt("RecordFlag04");
		if(RecordFlag == 1)
		{
			bool check = CheckFileExists.CheckFile(DataInMemory.LoadString("RecordPath04"));
			if(check == true)
			{
				v2d.ChangeSp(FaceIcon04, "recoder_btn_voice04");
				IconStatus_04 = 1;
			}
			else
			{
				v2d.ChangeSp(FaceIcon04, "recoder_btn_addvoice");
				IconStatus_04 = 0;
			}
		}
		else
		{
			v2d.ChangeSp(FaceIcon04, "recoder_btn_addvoice");
			IconStatus_04 = 0;
		}

		RecordFlag = DataInMemory.LoadInt("RecordFlag05");
		if(RecordFlag == 1)
		{
			bool check = CheckFileExists.CheckFile(DataInMemory.LoadString("RecordPath05"));
			if(check == true)
			{
				v2d.ChangeSp(FaceIcon05, "recoder_btn_voice05");
				IconStatus_05 = 1;
			}
			else
			{
				v2d.ChangeSp(FaceIcon05, "recoder_btn_addvoice");
				IconStatus_05 = 0;
			}
		}
		else
		{
			v2d.ChangeSp(FaceIcon05, "recoder_btn_addvoice");
			IconStatus_05 = 0;
		}

		RecordFlag = DataInMemory.LoadInt("RecordFlag06");
		if(RecordFlag == 1)
		{
			bool check = CheckFileExists.CheckFile(DataInMemory.LoadString("RecordPath06"));
			if(check == true)
			{
				v2d.ChangeSp(FaceIcon06, "recoder_btn_voice06");
				IconStatus_06 = 1;
			}
			else
			{
				v2d.ChangeSp(FaceIcon06, "recoder_btn_addvoice");
				IconStatus_06 = 0;
			}
		}
		else
		{
			v2d.ChangeSp(FaceIcon06, "recoder_btn_addvoice");
			IconStatus_06 = 0;
		}
	}

	/// <summary>
	/// Sets every slot that has a recording back to idle status 1 with its voice sprite, and leaves
	/// slots at 0 untouched.
	/// </summary>
	private void OffAllPlay()
	{
		if(IconStatus_01 != 0) {
			v2d.ChangeSp(FaceIcon01, "recoder_btn_voice01");
			IconStatus_01 = 1;
		}
		if(IconStatus_02 != 0) {
			v2d.ChangeSp(FaceIcon02, "recoder_btn_voice02");
			IconStatus_02 = 1;
		}
		if(IconStatus_03 != 0) {
			v2d.ChangeSp(FaceIcon03, "recoder_btn_voice03");
			IconStatus_03 = 1;
		}
		if(IconStatus_04 != 0) {
			v2d.ChangeSp(FaceIcon04, "recoder_btn_voice04");
			IconStatus_04 = 1;
		}
		if(IconStatus_05 != 0) {
			v2d.ChangeSp(FaceIcon05, "recoder_btn_voice05");
			IconStatus_05 = 1;
		}
		if(IconStatus_06 != 0) {
			v2d.ChangeSp(FaceIcon06, "recoder_btn_voice06");
			IconStatus_06 = 1;
		}
	}

	/// <summary>
	/// Does nothing unless StartAnimationFlag is set. It stops the animation and returns all slots
	/// to idle when there is no cached player and nothing is recording.
	/// </summary>
	private void AnimationLoop()
	{
		if(StartAnimationFlag == true)
		{

			if(vPlayWavFromDevice == null && isRecording2 == false)
			{
				StopAnimation();
				OffAllPlay();
				if(IconStatus_01 == 2) {
					IconStatus_01 = 1;
				}
				if(IconStatus_02 == 2) {
					IconStatus_02 = 1;
				}
				if(IconStatus_03 == 2) {
					IconStatus_03 = 1;
				}
				if(IconStatus_04 == 2) {
					IconStatus_04 = 1;
				}
				if(IconStatus_05 == 2) {
					IconStatus_05 = 1;
				}
				if(IconStatus_06 == 2) {
					IconStatus_06 = 1;
				}
				return;
			}

			// bg2 moves to the next wave frame after a random delay: 0.7 to 1.2 s for the first
			// step from StartAnimation, then 0.07 to 0.12 s for each later step.
			AnimationTime += Time.deltaTime;
			if(AnimationTime > AnimationNextTime) {
				AnimationTime = 0.0f;
				AnimationNextTime = UnityEngine.Random.Range(0.07f, 0.12f);
				AnimationCnt++;
				AnimationCnt %= AnimationName.Length;
				v2d.ChangeSp(bg2, AnimationName[AnimationCnt]);
			}

			// bg2_cover slides right at 300 units per second in two legs. The first runs from -300
			// until x passes 850, then jumps to -850 with the x scale flipped to -400. The second
			// runs until x passes 300, then returns to -300 with scale 400. Each leg covers about
			// 1150 units, roughly 3.8 s.
			switch(animation_flow)
			{
			case 0:
				Vector3 position = bg2_cover.transform.localPosition;
				position.x = position.x + Time.deltaTime * 300;
				bg2_cover.transform.localPosition = position;
				if(position.x > 850) {
					animation_flow = 1;
					bg2_cover.transform.localPosition = new Vector3(-850.0f, -80.0f, 996.0f);
					v2d.SetScale(bg2_cover, new Vector3(-400.0f, 285.0f, 285.0f));
				}
				break;
			case 1:
				position = bg2_cover.transform.localPosition;
				position.x = position.x + Time.deltaTime * 300;
				bg2_cover.transform.localPosition = position;
				if(position.x > 300) {
					animation_flow = 0;
					bg2_cover.transform.localPosition = new Vector3(-300.0f, -80.0f, 996.0f);
					v2d.SetScale(bg2_cover, new Vector3(400.0f, 285.0f, 285.0f));
				}
				break;
			}
		}
	}

	/// <summary>
	/// Resets the wave timer, the frame index and the cover's position and scale to the start of
	/// the first leg, and shows frame 0 on bg2.
	/// </summary>
	private void StartAnimation()
	{
		StartAnimationFlag = true;
		animation_flow = 0;
		AnimationTime = 0.0f;
		AnimationNextTime = UnityEngine.Random.Range(0.7f, 1.2f);
		AnimationCnt = 0;
		bg2_cover.transform.localPosition = new Vector3(-300.0f, -80.0f, 996.0f);
		v2d.SetScale(bg2_cover, new Vector3(400.0f, 285.0f, 285.0f));
		bg2.transform.localPosition = new Vector3(0.0f, -80.0f, 997.0f);
		v2d.ChangeSp(bg2, AnimationName[AnimationCnt]);
	}

	/// <summary>
	/// Clearing the flag halts AnimationLoop, and both animation objects are hidden.
	/// </summary>
	private void StopAnimation()
	{
		StartAnimationFlag = false;
		Game.obj_off(bg2);
		Game.obj_off(bg2_cover);
	}
}
