/*
 * Drives a row of five face icons and a center face sprite. The chosen icon is drawn at full
 * alpha, the other four at 0.3, and the center sprite is swapped to match. A face is chosen by a
 * touch polled each frame in CheckTouch, by the public static StartChangeFace01 flag (which resets
 * to face 1), or by ChangeRandomFace. A touch first stops the built-in clip and any device
 * recording. It then plays the recording stored for that face, or the built-in clip if there is
 * none, and sends a face command.
 */
using UnityEngine;

public class DemoFaceControl : MonoBehaviour {

	/// <summary>
	/// Current face number, 1 to 5 in every assignment here; ChangeCenterFace and play_sound both
	/// take it to pick the sprite and clip.
	/// </summary>
	private int face_status;
	/// <summary>
	/// Starts as the face01 clip; play_sound rebinds it to the last clip played, so the Stop calls
	/// in CheckTouch reach whichever clip is current.
	/// </summary>
	AudioSource sound_face;

	/// <summary>
	/// Request flag that Update consumes once by selecting face 1 and clearing it; Start clears it
	/// so a leftover true from an earlier run of this static does not fire on the first frame.
	/// </summary>
	public static bool StartChangeFace01 = false;

	GameObject face01 ;
	GameObject face02 ;
	GameObject face03 ;
	GameObject face04 ;
	GameObject face05 ;

	GameObject face_center ;

	// Use this for initialization
	void Start () {

		StartChangeFace01 = false;

		// The last path segment of each icon is the same name CheckTouch compares against
		// Game.get_touch.
		face01 		= Game. obj("FaceControl/face icon face01") ;
		face02 		= Game. obj("FaceControl/face icon face02") ;
		face03 		= Game. obj("FaceControl/face icon face03") ;
		face04 		= Game. obj("FaceControl/face icon face04") ;
		face05 		= Game. obj("FaceControl/face icon face05") ;
		face_center = Game. obj("FaceControl/face icon face center") ;

		// Bound before any touch because CheckTouch reads isPlaying on it before play_sound has
		// ever run.
		sound_face =  GameObject.Find("sound/sound face01").audio;
		// Initial state is face 1 highlighted and shown in the center, with no sound played and no
		// command sent.
		disable_all();
		face_status = 1;
		ChangeCenterFace(face_status) ;
		v2d.SetAlpha(face01,1f);

	}
	
	// Update is called once per frame
	void Update () {
		// CheckTouch runs before the flag check, so if a touch and StartChangeFace01 land in the
		// same frame, the touch's sound and command go out but the display ends on face 1.
		CheckTouch();

		// Resets only the display to face 1; unlike a touch it plays no sound and sends no
		// command.
		if (StartChangeFace01 == true) {
			face_status = 1;
			disable_all();
			v2d.SetAlpha(face01,1f);
			ChangeCenterFace(face_status) ;

			StartChangeFace01 = false;
		}

	}

	/// <summary>
	/// Callers raise the chosen icon to 1 right after this, so exactly one icon ends bright.
	/// </summary>
	void disable_all(){
		v2d.SetAlpha(face01,0.3f);
		v2d.SetAlpha(face02,0.3f);
		v2d.SetAlpha(face03,0.3f);
		v2d.SetAlpha(face04,0.3f);
		v2d.SetAlpha(face05,0.3f);
	}

	void CheckTouch(){
		// With APP_BAD_VERSION equal to 1 all touches are ignored.
		if (DemoVar.APP_BAD_VERSION == 1) {
			return ;
		}
		string vTouch = Game. get_touch() ;
		// All five branches share one sequence; only the face number, flag and path keys and
		// command number differ. Command numbers do not follow face numbers: face01 sends 4,
		// face02 0, face03 1, face04 3, face05 2, the same mapping as ChangeRandomFace.
		if (vTouch == "face icon face01") {
			if (sound_face.isPlaying){
				sound_face.Stop();
			}
			// Both sources are stopped before either starts, so a touch never leaves a built-in
			// clip and a recording playing together.
			CheckWavPlayingAndStop();
			// A stored RecordFlag of 1 makes the recording replace the built-in clip; the icon and
			// center changes are identical in both paths.
			if (DataInMemory.LoadInt("RecordFlag01") == 1) {
				PlayWav(1);
				face_status = 1;
				disable_all();
				v2d.SetAlpha(face01,1f);
			}else{
				face_status = 1;
				disable_all();
				v2d.SetAlpha(face01,1f);
				play_sound(face_status);
			}
			ChangeCenterFace(face_status) ;
			demo_send_command.SendFaceCommand(4);
		}else if (vTouch == "face icon face02"){
			if (sound_face.isPlaying){
				sound_face.Stop();
			}
			CheckWavPlayingAndStop();
			if (DataInMemory.LoadInt("RecordFlag02") == 1) {
				PlayWav(2);
				face_status = 2;
				disable_all();
				v2d.SetAlpha(face02,1f);
			}else{
				face_status = 2;
				disable_all();
				v2d.SetAlpha(face02,1f);
				play_sound(face_status);
			}
			ChangeCenterFace(face_status) ;
			demo_send_command.SendFaceCommand(0);
		}else if (vTouch == "face icon face03"){
			if (sound_face.isPlaying){
				sound_face.Stop();
			}
			CheckWavPlayingAndStop();
			if (DataInMemory.LoadInt("RecordFlag03") == 1) {
				PlayWav(3);
				face_status = 3;
				disable_all();
				v2d.SetAlpha(face03,1f);
			}else{
				face_status = 3;
				disable_all();
				v2d.SetAlpha(face03,1f);
				play_sound(face_status);
			}
			ChangeCenterFace(face_status) ;
			demo_send_command.SendFaceCommand(1);
		}else if (vTouch == "face icon face04"){
			if (sound_face.isPlaying){
				sound_face.Stop();
			}
			CheckWavPlayingAndStop();
			if (DataInMemory.LoadInt("RecordFlag04") == 1) {
				PlayWav(4);
				face_status = 4;
				disable_all();
				v2d.SetAlpha(face04,1f);
			}else{
				face_status = 4;
				disable_all();
				v2d.SetAlpha(face04,1f);
				play_sound(face_status);
			}
			ChangeCenterFace(face_status) ;
			demo_send_command.SendFaceCommand(3);
		}else if (vTouch == "face icon face05"){
			if (sound_face.isPlaying){
				sound_face.Stop();
			}
			CheckWavPlayingAndStop();
			if (DataInMemory.LoadInt("RecordFlag05") == 1) {
				PlayWav(5);
				face_status = 5;
				disable_all();
				v2d.SetAlpha(face05,1f);
			}else{
				face_status = 5;
				disable_all();
				v2d.SetAlpha(face05,1f);
				play_sound(face_status);
			}
			ChangeCenterFace(face_status) ;
			demo_send_command.SendFaceCommand(2);
		}

	}//void CheckTouch()	

	/// <summary>
	/// Stops the current clip, rebinds sound_face to face n's clip, then plays it with pan 1 and
	/// DemoMusicControl.valume. For n outside 1 to 5 nothing is rebound and the previous clip
	/// replays.
	/// </summary>
	void play_sound(int n){
		if (sound_face.isPlaying){
			sound_face.Stop();
		}

		switch (n) {
		case 1 :
			sound_face =  GameObject.Find("sound/sound face01").audio;
				break;
		case 2 :
			sound_face =  GameObject.Find("sound/sound face02").audio;
				break;
		case 3 :
			sound_face =  GameObject.Find("sound/sound face03").audio;
				break;
		case 4 :
			sound_face =  GameObject.Find("sound/sound face04").audio;
				break;
		case 5 :
			sound_face =  GameObject.Find("sound/sound face05").audio;
				break;
		}

		sound_face.pan = 1;
		sound_face.volume = DemoMusicControl.valume;
		sound_face.Play();
	}

	/// <summary>
	/// Values outside 1 to 5 leave the center sprite unchanged.
	/// </summary>
	void ChangeCenterFace(int n) {
		switch (n) {
		case 1 :
			v2d.ChangeSp(face_center,"face01");
			break;
		case 2 :
			v2d.ChangeSp(face_center,"face02");
			break;
		case 3:
			v2d.ChangeSp(face_center,"face03");
			break;
		case 4 :
			v2d.ChangeSp(face_center,"face04");
			break;
		case 5:
			v2d.ChangeSp(face_center,"face05");
			break;
		}
	}

	/// <summary>
	/// An empty stored path, or n outside 1 to 5, plays nothing.
	/// </summary>
	void PlayWav(int n){
		string pathname = string.Empty;
		switch (n) {
			case 1 :
			pathname = DataInMemory.LoadString("RecordPath01");
				break;
			case 2 :
			pathname = DataInMemory.LoadString("RecordPath02");
				break;
			case 3:
			pathname = DataInMemory.LoadString("RecordPath03");
				break;
			case 4 :
			pathname = DataInMemory.LoadString("RecordPath04");
				break;
			case 5:
			pathname = DataInMemory.LoadString("RecordPath05");
				break;
		}
		if (!pathname.Equals(string.Empty))
			{
				// Reuses the PlayWavFromDevice on Main Camera, adding it first when absent;
				// CheckWavPlayingAndStop looks for the same component.
				PlayWavFromDevice vPlayWavFromDevice = Game.obj("Main Camera").GetComponent<PlayWavFromDevice>();
						if (vPlayWavFromDevice == null) {
						Game.obj("Main Camera").AddComponent("PlayWavFromDevice");
								vPlayWavFromDevice = Game.obj("Main Camera").GetComponent<PlayWavFromDevice>();
								vPlayWavFromDevice.InitAndPlay(pathname);
						}else{
								vPlayWavFromDevice.InitAndPlay(pathname);
						}
			}
	}

	/// <summary>
	/// Before the first PlayWav the component may not exist, in which case there is nothing to end.
	/// </summary>
	void CheckWavPlayingAndStop(){
		PlayWavFromDevice vPlayWavFromDevice = Game.obj("Main Camera").GetComponent<PlayWavFromDevice>();
				if (vPlayWavFromDevice != null) {
						vPlayWavFromDevice.end();
				}
	}

	/// <summary>
	/// ScreenStatus 2 places FaceControl at (0, 2026, 0) and 0 at (270, 4034, 0); any other status
	/// leaves it where it is.
	/// </summary>
	public void FaceInit(){
		if (DemoVar.ScreenStatus == 2) {
			Game.obj ("FaceControl").transform.localPosition = new Vector3 (0f, 2026f, 0f);
		} else if (DemoVar.ScreenStatus == 0) {
			Game.obj ("FaceControl").transform.localPosition = new Vector3 (270f, 4034f, 0f);
		}
	}
	public void FaceExit(){
		Game.obj_off("FaceControl") ;
	}

	public void ChangeRandomFace(){
		// The integer overload excludes the upper bound, so new_value is 0 to 4 and maps to face
		// new_value + 1. No sound plays here, only the display change and command.
		int new_value = Random.Range (0, 5);
		switch (new_value) {
		case 0 :
			face_status = 1;
			disable_all();
			v2d.SetAlpha(face01,1f);
			ChangeCenterFace(face_status) ;
			demo_send_command.SendFaceCommand(4);
			break;
		case 1 :
			face_status = 2;
			disable_all();
			v2d.SetAlpha(face02,1f);
			ChangeCenterFace(face_status) ;
			demo_send_command.SendFaceCommand(0);
			break;
		case 2 :
			face_status = 3;
			disable_all();
			v2d.SetAlpha(face03,1f);
			ChangeCenterFace(face_status) ;
			demo_send_command.SendFaceCommand(1);
			break;
		case 3 :
			face_status = 4;
			disable_all();
			v2d.SetAlpha(face04,1f);
			ChangeCenterFace(face_status) ;
			demo_send_command.SendFaceCommand(3);
			break;
		case 4 :
			face_status = 5;
			disable_all();
			v2d.SetAlpha(face05,1f);
			ChangeCenterFace(face_status) ;
			demo_send_command.SendFaceCommand(2);
			break;
		}
	}

}
