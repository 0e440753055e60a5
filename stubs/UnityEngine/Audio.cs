// Stands in for the Unity engine's audio: a WAV file named by the setting MICROPHONE is the microphone.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {

	public enum FFTWindow { BlackmanHarris }

	public class AudioClip : Object {
		internal float[] data;
		public int frequency;

		public int samples { get { return data.Length; } }

		public bool GetData(float[] data, int offsetSamples) {
			Array.Copy(this.data, offsetSamples, data, 0, Math.Min(data.Length, samples - offsetSamples));
			return true;
		}
	}

	public static class Microphone {
		public static string[] devices {
			get {
				string path = Environment.GetEnvironmentVariable("MICROPHONE");
				return File.Exists(path) ? new[] { path } : new string[0];
			}
		}

		// The clip takes the file's first channel (PCM 16-bit), resampled to frequency, silent past its end.
		// A null name is the default device, the first listed; with none listed there is no clip.
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) {
			deviceName = deviceName ?? devices.FirstOrDefault();
			if(deviceName == null)
				return null;
			byte[] wav = File.ReadAllBytes(deviceName);
			int channels = 1, rate = frequency, start = 0, count = 0;
			for(int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4) + (wav[at + 4] & 1)) {
				string id = Encoding.ASCII.GetString(wav, at, 4);
				if(id == "fmt ") {
					channels = BitConverter.ToInt16(wav, at + 10);
					rate = BitConverter.ToInt32(wav, at + 12);
				}
				if(id == "data") {
					start = at + 8;
					count = Math.Min(BitConverter.ToInt32(wav, at + 4), wav.Length - start) / (2 * channels);
					break;
				}
			}
			AudioClip clip = new AudioClip { frequency = frequency, data = new float[lengthSec * frequency] };
			for(int i = 0; i < clip.samples; i++) {
				double t = (double)i * rate / frequency;
				int j = (int)t;
				if(j + 1 < count)
					clip.data[i] = (float)((Sample(wav, start, channels, j) * (j + 1 - t) + Sample(wav, start, channels, j + 1) * (t - j)) / 32768);
			}
			return clip;
		}

		static short Sample(byte[] wav, int start, int channels, int index) {
			return BitConverter.ToInt16(wav, start + index * 2 * channels);
		}

		// The clip is whole from Start, so nothing is left to end.
		public static void End(string deviceName) {
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying;
		double played;

		public int timeSamples { get { return (int)played; } }

		public void Play() {
			played = 0;
			isPlaying = clip != null;
		}

		public void Stop() {
			isPlaying = false;
		}

		// Plays one frame at the clip's rate times pitch.
		internal void Advance() {
			if(isPlaying && (played += clip.frequency * pitch * Time.deltaTime) >= clip.samples)
				isPlaying = false;
		}

		float Played(int back) {
			int i = (int)played - back;
			return isPlaying && i >= 0 && i < clip.samples ? clip.data[i] : 0;
		}

		// The last data.Length samples played.
		public void GetOutputData(float[] data, int channel) {
			for(int i = 0; i < data.Length; i++)
				data[i] = Played(data.Length - i);
		}

		// Magnitudes of a plain DFT of the last 2 * data.Length samples played; bin k stands for k * rate / (2 * data.Length).
		public void GetSpectrumData(float[] data, int channel, FFTWindow window) {
			int n = data.Length * 2;
			double[] x = new double[n], cos = new double[n], sin = new double[n];
			for(int m = 0; m < n; m++) {
				double a = 2 * Math.PI * m / (n - 1);
				x[m] = Played(n - m) * (0.35875 - 0.48829 * Math.Cos(a) + 0.14128 * Math.Cos(2 * a) - 0.01168 * Math.Cos(3 * a));
				cos[m] = Math.Cos(2 * Math.PI * m / n);
				sin[m] = Math.Sin(2 * Math.PI * m / n);
			}
			for(int k = 0; k < data.Length; k++) {
				double re = 0, im = 0;
				for(int m = 0; isPlaying && m < n; m++) {
					re += x[m] * cos[k * m % n];
					im -= x[m] * sin[k * m % n];
				}
				data[k] = (float)Math.Sqrt(re * re + im * im);
			}
		}
	}
}
