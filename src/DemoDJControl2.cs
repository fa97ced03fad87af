/*
 * Runs the DJ screen from a static flow value. Start resets flow to 0 and moves the camera and the
 * BT status object to this object's position. PlayListMusic stops any current player, stores the
 * song number in PlaySong and adds a new DemoPlayDeviceMp3. When flow becomes 4, the next Update
 * lets that player start and moves on to 5, while 82 goes back to 0. A release on "Dj Screen
 * BackMenu" stops the song, asks for screen 8 and sets flow to 99, and at 99 the component
 * destroys itself.
 */
using UnityEngine;

public class DemoDJControl2 : MonoBehaviour {

	public static int PlaySong = 0;
	public static int flow = 0;
	DemoPlayDeviceMp3 vDemoPlayDeviceMp3;

	void Start () {
		flow = 0;
		Game.obj("Main Camera").transform.localPosition = gameObject.transform.localPosition;
		Game.obj("BT status").transform.localPosition = gameObject.transform.localPosition;
	}

	void Update () {
		switch (flow) {
		case 0:  //等 歌單 選歌 (DemoMusicControl 開的 song list)
			break;
		case 4:  //DemoPlayDeviceMp3 載入完成
			vDemoPlayDeviceMp3.CanStart = true;
			flow = 5;
			break;
		case 5:
			break;
		case 82:  //載入失敗 等下一次選歌
			flow = 0;
			break;
		case 99:
			// Stepping past 99 keeps the back-button check below, which needs flow under 99, from
			// firing again in this same Update.
			flow++;
			Destroy(this);
			break;
		}

		if (flow < 99 && Game.get_touch() == "Dj Screen BackMenu") {
			StopSong();
			DemoVar.ScreenStatus = 8;
			gameObject.AddComponent("DemoChangeScreen");
			flow = 99;
		}
	}

	public void PlayListMusic (int n) {
		// Puts the song list background at x 2000, the position the song-list test expects after a
		// pick.
		Game.obj("Music screen/music list bg").transform.localPosition = new Vector3(2000f, 0f, 290f);
		DemoMusicControl.ExitListDelayTime = 0.5f;

		// The old player is stopped first, so only the new DemoPlayDeviceMp3 is left playing.
		StopSong();
		PlaySong = n;
		vDemoPlayDeviceMp3 = gameObject.AddComponent<DemoPlayDeviceMp3>();
		vDemoPlayDeviceMp3.init(string.Empty);
	}

	void StopSong () {
		if (vDemoPlayDeviceMp3 != null) {
			vDemoPlayDeviceMp3.Stop();
			vDemoPlayDeviceMp3 = null;
		}
	}
}
