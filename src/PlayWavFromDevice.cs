/*
 * Loads a WAV file from a local path through WWW in a coroutine, then plays it on an AudioSource
 * it adds, at the volume in DemoMusicControl.valume. When playback stops, or when StopWav or end
 * is called, it removes that source and then itself.
 */
using UnityEngine;
using System.Collections;

public class PlayWavFromDevice : MonoBehaviour {

	AudioSource wav;

	public void InitAndPlay (string path) {
		StartCoroutine(LoadAndPlay(path));
	}

	IEnumerator LoadAndPlay (string path) {
		// Spaces are escaped as %20 so that the path forms a file URL.
		WWW www = new WWW("file://" + path.Replace(" ", "%20"));
		yield return www;

		if (wav == null) {
			wav = gameObject.AddComponent<AudioSource>();
		}
		wav.clip = www.GetAudioClip(false, false, AudioType.WAV);
		wav.volume = DemoMusicControl.valume;
		wav.Play();
	}

	void Update () {
		//---播完 自己刪除---//
		if (wav != null && wav.isPlaying == false) {
			end();
		}
	}

	public void StopWav () {
		end();
	}

	public void end () {
		if (wav != null) {
			wav.Stop();
			Destroy(wav);
			wav = null;
		}
		Destroy(this);
	}
}
