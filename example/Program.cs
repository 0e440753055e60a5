// The host's part: loads the menu, then runs frames from typed commands, one a line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Runs until Application.Quit has set the flag or input ends; each line is one command, which may
// run several frames.
Scenes.Register();
Engine.LoadScene(0);
for(string line; !Engine.quit && (line = Console.ReadLine()) != null;)
	Commands.Do(line);
if(Engine.quit)
	Console.WriteLine("quit");

public static class Commands {
	public static void Do(string line) {
		// Runs of spaces give no empty words, so a blank line has no first word and falls through
		// to the help text.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch(w.FirstOrDefault()) {
			case "wait":
				Hold(null, int.Parse(w[1]));
				break;
			case "hold":
				Hold(Enum.Parse<KeyCode>(w[1]), int.Parse(w[2]));
				break;
			case "click":
				Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
				// The button is down for one frame, so GetKeyDown(Mouse0) is true in that frame
				// only.
				Hold(KeyCode.Mouse0, 1);
				break;
			// What a UI button does.
			case "call":
				string[] method = w[1].Split('.');
				// Every active behaviour whose class name matches gets the method; a name that
				// matches nothing does nothing.
				foreach(MonoBehaviour b in Engine.All<MonoBehaviour>().Where(b => b.GetType().Name == method[0]))
					Engine.Send(b, method[1]);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("commands: wait N, hold KEY N, click X Y, call TYPE.METHOD, show");
				break;
		}
	}

	/// <summary>
	/// Each key stays held for every frame, so only the first frame reads it as just pressed. Clear
	/// then lets every key go, and with frames 0 no frame runs at all. Engine.lastKeys still holds
	/// the key until one more frame ends, so two clicks or holds in a row need a wait 1 between
	/// them, or the second never reads as pressed.
	/// </summary>
	static void Hold(KeyCode? key, int frames) {
		if(key != null)
			Engine.keys.Add(key.Value);
		for(int i = 0; i < frames && !Engine.quit; i++)
			Engine.Frame();
		Engine.keys.Clear();
	}

	// Stands in for the renderer: what is on screen, as text.
	static void Show() {
		foreach(Component c in Engine.All<Component>()) {
			// Renderers show their colour, texts their string and images their alpha; any other
			// component prints nothing.
			string look = c is Renderer r ? r.material.color.ToString() : c is Text t ? t.text : c is Image i ? "alpha " + i.canvasRenderer.GetColor().a : null;
			if(look != null)
				Console.WriteLine($"{c.gameObject.name} {c.transform.position} {c.transform.localScale} {look}");
		}
	}
}
