// Stand-in for Unity 4's sound (AudioSource, AudioClip), WWW and Microphone: no sound is made.
// A playing source's time runs with the frames and it stops at its clip's end; an MPEG clip, whose
// length is not read, plays until stopped. The stand-in microphone hears silence.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Unity's enum has many more types than these two; a missing file gives a WWW of zero bytes
	/// rather than an error.
	/// </summary>
	public enum AudioType { MPEG, WAV }

	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public int samples { get; internal set; }
		public int channels { get; internal set; }
		public int frequency { get; internal set; }
		internal float[] data;

		public bool GetData(float[] target, int offsetSamples)
		{
			Array.Copy(data, offsetSamples, target, 0, Math.Min(target.Length, data.Length - offsetSamples));
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pan;
		public float pitch = 1f;
		public float time;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; time = 0f; }

		internal void Advance(float dt)
		{
			if (!isPlaying) return;
			time += dt;
			if (clip.length > 0f && time >= clip.length) Stop();
		}
	}

	public class WWW
	{
		readonly string path;
		readonly byte[] bytes;

		// reads file:// URLs
		public WWW(string url)
		{
			path = url.StartsWith("file://") ? url.Substring(7).Replace("%20", " ") : url;
			try {
				bytes = File.ReadAllBytes(path);
			} catch (IOException) {
				bytes = new byte[0];
			}
		}

		public int size { get { return bytes.Length; } }

		// a WAV's length is read from its header; null when it is not one
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			AudioClip clip = new AudioClip();
			clip.name = Path.GetFileNameWithoutExtension(path);
			if (audioType != AudioType.WAV) return clip;
			if (bytes.Length < 44 || Encoding.ASCII.GetString(bytes, 0, 4) != "RIFF") return null;
			clip.channels = BitConverter.ToInt16(bytes, 22);
			clip.frequency = BitConverter.ToInt32(bytes, 24);
			int bytesPerSample = BitConverter.ToInt16(bytes, 34) / 8 * clip.channels;
			for (int i = 12; i + 8 <= bytes.Length; i += 8 + BitConverter.ToInt32(bytes, i + 4))
				if (Encoding.ASCII.GetString(bytes, i, 4) == "data") {
					clip.samples = Math.Min(BitConverter.ToInt32(bytes, i + 4), bytes.Length - i - 8) / bytesPerSample;
					break;
				}
			clip.data = new float[clip.samples * clip.channels];
			clip.length = (float)clip.samples / clip.frequency;
			return clip;
		}
	}

	public static class Microphone
	{
		static AudioClip recording;
		static float startTime;

		/// <summary>
		/// One fixed name, where Unity lists the machine's real input devices.
		/// </summary>
		public static string[] devices = { "Microphone" };

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			// Device name and loop are ignored: recording always ends at the clip's end, where
			// Unity's, when looping, keeps recording and wraps its position.
			recording = new AudioClip { channels = 1, frequency = frequency, samples = lengthSec * frequency, length = lengthSec };
			recording.name = "Microphone";
			recording.data = new float[recording.samples];
			startTime = Time.time;
			return recording;
		}

		public static void End(string deviceName) { recording = null; }

		public static bool IsRecording(string deviceName)
		{
			return recording != null && Heard() < recording.samples;
		}

		public static int GetPosition(string deviceName)
		{
			return recording == null ? 0 : Math.Min(Heard(), recording.samples);
		}

		static int Heard() { return (int)((Time.time - startTime) * recording.frequency); }
	}
}
