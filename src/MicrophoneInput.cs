/*
 * Records up to 10 seconds of mono sound at 16000 Hz from the default microphone and saves it as a
 * 16-bit PCM WAV under the persistent data folder, named from DemoVar.RecordFileName. With no
 * microphone, it reports failure through DemoRecordScreen's static flags and removes itself.
 * Otherwise Update waits until mic_status is set to 3 from outside or the clip fills. It then
 * writes the file, stores its path in DemoVar.RecordPath, sets the success and end flags and
 * removes itself.
 */
using UnityEngine;
using System.IO;

public class MicrophoneInput : MonoBehaviour {

	public int mic_status = 0;  //2:錄音中 3:停止
	const int RecordSeconds = 10;
	const int Frequency = 16000;
	AudioClip clip;

	void Start () {
		if (Microphone.devices.Length == 0) {
			DemoRecordScreen.RecoedSuccess = false;
			DemoRecordScreen.RecoedEnd = true;
			Destroy(this);
			return;
		}
		clip = Microphone.Start(null, false, RecordSeconds, Frequency);
		mic_status = 2;
	}

	void Update () {
		if (mic_status != 2 && mic_status != 3) {
			return;
		}
		//---按停止 或 錄滿---//
		if (mic_status == 3 || Microphone.IsRecording(null) == false) {
			// The sample count is read before Microphone.End: a stop after 4 seconds gives about
			// 64000 samples, and a full clip gives clip.samples, 10 × 16000 = 160000.
			int length = Microphone.IsRecording(null) ? Microphone.GetPosition(null) : clip.samples;
			Microphone.End(null);
			float[] samples = new float[length];
			clip.GetData(samples, 0);

			DemoVar.RecordPath = Application.persistentDataPath + "/" + DemoVar.RecordFileName + ".wav";
			SaveWav(DemoVar.RecordPath, samples);
			mic_status = 0;
			DemoRecordScreen.RecoedSuccess = true;
			DemoRecordScreen.RecoedEnd = true;
			Destroy(this);
		}
	}

	//---16-bit PCM WAV---//
	void SaveWav (string path, float[] samples) {
		using (BinaryWriter w = new BinaryWriter(File.Create(path))) {
			w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
			// The RIFF size is 36 header bytes plus 2 bytes per sample, so one second of sound
			// gives 36 + 32000.
			w.Write(36 + samples.Length * 2);
			w.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
			w.Write(16);
			w.Write((short)1);
			w.Write((short)1);
			w.Write(Frequency);
			// Byte rate and block align are set for one 2-byte channel: 16000 × 2 bytes a second
			// and 2 bytes a frame.
			w.Write(Frequency * 2);
			w.Write((short)2);
			w.Write((short)16);
			w.Write(System.Text.Encoding.ASCII.GetBytes("data"));
			w.Write(samples.Length * 2);
			foreach (float s in samples) {
				// Maps the range -1..1 onto 16-bit values: -1 gives -32768, 1 gives 32767, and 0
				// gives -0.5, which the cast truncates to 0.
				w.Write((short)(Mathf.Clamp01((s + 1f) / 2f) * 65535f - 32768f));
			}
		}
	}
}
