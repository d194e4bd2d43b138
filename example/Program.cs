// The start: builds the scenes (Scenes.cs), loads the menu scene, runs frames, then reads one
// command a line from stdin; after each command it runs frames until no request is in flight
// (and one more).
//   show            what the last frame drew: clickable objects, ex2D texts and sprites (the
//                   round), animators' last triggers, GUI labels, buttons and fields
//   click NAME      mouse down and up over the active object of that name
//   tap X Y         a click at a GUI point (top-left origin), for table rows and fields
//   drag X Y DX DY  a one-finger drag from a GUI point by DX DY pixels (scrolls tables)
//   type TEXT       text into the focused field ("\b" deletes a character)
//   key NAME        a key press (UnityEngine.KeyCode name, e.g. LeftArrow, F5)
//   wait SECONDS    run the frames of that much time
//   quit
// Env: PL_SERVER_URL (league server), PL_PLAYERPREFS (PlayerPrefs file), PL_VERBOSE=1 (Debug.Log).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

Engine.Quiet = Environment.GetEnvironmentVariable("PL_VERBOSE") != "1";
Scenes.Register();
Application.LoadLevel(Scenes.MenuScene);
Commands.Settle();

bool prompt = !Console.IsInputRedirected;
while (true) {
	if (prompt) Console.Write("> ");
	string line = Console.ReadLine();
	if (line == null || !Commands.Run(line)) break;
}

/// <summary>The typed commands; the tests drive the game through them too.</summary>
public static class Commands {
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	/// <summary>Runs one command line, then frames until idle; false on quit.</summary>
	public static bool Run(string line) {
		line = line.Trim();
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		try {
			switch (command) {
				case "": return true;
				case "quit": return false;
				case "show": Show(); return true;
				case "click":
					GameObject go = Engine.SceneObjects.FirstOrDefault(g => g.name == arg && g.activeInHierarchy);
					if (go == null) { Console.WriteLine("no active object named '" + arg + "'"); return true; }
					Engine.Click(Engine.WorldToScreen(go));
					break;
				case "tap":
					string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Engine.Click(new Vector2(float.Parse(xy[0], inv), Screen.height - float.Parse(xy[1], inv)));
					break;
				case "drag":
					float[] d = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, inv)).ToArray();
					Engine.Drag(new Vector2(d[0], Screen.height - d[1]), new Vector2(d[2], -d[3]));
					break;
				case "type":
					Engine.Type(arg.Replace("\\b", "\b"));
					Engine.Step();
					break;
				case "key":
					Engine.KeyDown(Enum.Parse<KeyCode>(arg, true));
					Engine.Step();
					break;
				case "wait":
					Engine.StepSeconds(float.Parse(arg, inv));
					break;
				default:
					Console.WriteLine("commands: show, click NAME, tap X Y, drag X Y DX DY, type TEXT, key NAME, wait SECONDS, quit");
					return true;
			}
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
			Console.WriteLine("bad argument: " + e.Message);
			return true;
		}
		Settle();
		return true;
	}

	// Frames until no request is in flight, then one more, so that a screen shown by the last
	// response has run its Update (its buttons set up) before the next command or show.
	public static void Settle() {
		Engine.StepUntilIdle();
		Engine.Step();
		Engine.StepUntilIdle();
	}

	public static void Show() {
		Console.WriteLine("scene: " + Application.loadedLevelName);
		foreach (GameObject go in Engine.SceneObjects) {
			BoxCollider2D box = go.activeInHierarchy ? go.GetComponent<BoxCollider2D>() : null;
			if (box == null || !box.enabled) continue;
			Vector2 p = Engine.WorldToScreen(go);
			Console.WriteLine($"  object    {go.name} at {p.x:0},{Screen.height - p.y:0}");
		}
		foreach (GameObject go in Engine.SceneObjects) {
			if (!go.activeInHierarchy) continue;
			exSpriteFont font = go.GetComponent<exSpriteFont>();
			if (font != null && font.enabled && font.text != string.Empty) Console.WriteLine($"  text      {go.name} \"{font.text}\"");
			exSprite sprite = go.GetComponent<exSprite>();
			if (sprite != null) Console.WriteLine($"  sprite    {go.name} color {sprite.color.r:0.#},{sprite.color.g:0.#},{sprite.color.b:0.#}");
		}
		foreach (GameObject go in Engine.SceneObjects) {
			Animator animator = go.activeInHierarchy ? go.GetComponent<Animator>() : null;
			if (animator != null && animator.enabled) Console.WriteLine($"  animator  {go.name} \"{animator.lastTrigger}\"");
		}
		string previous = null;
		foreach (var e in Engine.LastFrameGUI) {
			if (e.Kind == "Texture" || e.Kind == "Window" || (e.Kind == "Label" && string.IsNullOrEmpty(e.Text))) continue;
			Rect r = e.ScreenRect;
			string owner = e.Owner != null ? e.Owner.GetType().Name : "?";
			string entry = $"  {e.Kind,-13} [{r.x:0},{r.y:0} {r.width:0}x{r.height:0}] \"{e.Text}\" ({owner})";
			if (entry != previous) Console.WriteLine(entry);
			previous = entry;
		}
	}
}
