using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the example's own scenes and drives them as its typed commands do, with a WAV made here as the microphone.
public static class Play {
	// 3 s of a 440 Hz tone at 0.3 of full scale, 8000 samples a second.
	static readonly string _wav = Wav();

	static string Wav() {
		string path = Path.GetTempFileName();
		using BinaryWriter w = new BinaryWriter(File.Create(path));
		w.Write("RIFF----WAVEfmt ".ToCharArray());
		foreach(int v in new[] { 16, 0x10001, 8000, 16000, 0x100002 })
			w.Write(v);
		w.Write("data".ToCharArray());
		w.Write(48000);
		for(int i = 0; i < 24000; i++)
			w.Write((short)(Math.Cos(2 * Math.PI * 440 * i / 8000) * 0.3 * 32767));
		return path;
	}

	public static void Load(int scene) {
		Environment.SetEnvironmentVariable("MICROPHONE", _wav);
		Engine.quit = false;
		Scenes.Register();
		Engine.LoadScene(scene);
	}

	public static void Do(params string[] commands) {
		foreach(string c in commands)
			Commands.Do(c);
	}
}
