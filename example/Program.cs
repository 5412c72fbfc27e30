// The start: does the host's part. It composes the play screen from the prefab data, supplies it as the level
// "ZPlayScreen", loads it, then reads typed commands until the input ends (see the README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	
	/// <summary>
	/// Each line has its own try, so a failing command prints its message and the loop goes on
	/// until the input ends.
	/// </summary>
	public static void Main(string[] args) {
		// The menu's part: an optional first argument picks the day.
		if (args.Length > 0) {
			// This parse sits outside any try, so an argument that is not a whole number ends the
			// program before the level opens.
			Config.currLevel = int.Parse(args[0]);
		}
		Open();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Execute(line);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
	}
	
	public static void Open() {
		// The composer must be registered first: loading looks the name up in Levels, and an
		// unknown name leaves an empty level.
		Engine.Levels["ZPlayScreen"] = ComposePlayScreen;
		Application.LoadLevel("ZPlayScreen");
	}
	
	public static void ComposePlayScreen() {
		// Each prefab is built and woken (Awake, OnEnable) before the next one loads; Start waits
		// for the first frame.
		UnityEngine.Object.Instantiate(Resources.Load("ZPlayScreen", typeof(ZPLayScreen)));
		UnityEngine.Object.Instantiate(Resources.Load("EndLine", typeof(EndGame)));
		UnityEngine.Object.Instantiate(Resources.Load("SoundManager", typeof(SoundManager)));
		UnityEngine.Object.Instantiate(Resources.Load("CommonController", typeof(CommonController)));
		UnityEngine.Object.Instantiate(Resources.Load("GoogleAdController", typeof(GoogleAdController)));
		UnityEngine.Object.Instantiate(Resources.Load("IAP", typeof(IAP)));
	}
	
	// A tap calls the method on the named active object, then a frame passes.
	public static void Execute(string line) {
		// RemoveEmptyEntries drops repeated spaces, so a blank line yields no words and reaches
		// the empty case.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length == 0 ? "" : words[0]) {
			case "":
				break;
			case "wait":
				// Invariant culture keeps the decimal point fixed; the seconds become whole
				// frames, e.g. 0.5 s at 30 frames a second is 15 Steps.
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "tap":
				// Find skips inactive objects, so a hidden panel's button counts as absent.
				GameObject target = GameObject.Find(words[1]);
				if (target == null) {
					Console.WriteLine("no active object " + words[1]);
					break;
				}
				// A fourth word is passed as a string and converted to the receiver's parameter
				// type, e.g. "2" for an int.
				target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
				Engine.Step();
				break;
			case "tab":
				GameObject.Find("toogleGroup").GetComponent<tk2dUIToggleButtonGroup>().SelectedIndex = int.Parse(words[1]);
				Engine.Step();
				break;
			case "load":
				Application.LoadLevel(words[1]);
				break;
			case "show":
				foreach (GameObject o in Engine.Objects.Where(o => o.transform.parent == null)) {
					Show(o.transform, "");
				}
				break;
			default:
				Console.WriteLine("commands: wait S | tap OBJECT METHOD [ARG] | tab 0|1 | load LEVEL | show");
				break;
		}
	}
	
	/// <summary>
	/// Skips an inactive object with its whole subtree; the position shown is the world one, e.g. x
	/// 12.34 shows as 12.3.
	/// </summary>
	static void Show(Transform t, string indent) {
		GameObject o = t.gameObject;
		if (!o.activeSelf) {
			return;
		}
		string line = indent + o.name + " (" + t.position.x.ToString("0.#") + ", " + t.position.y.ToString("0.#") + ")";
		if (o.GetComponent<tk2dTextMesh>() != null) {
			line += " text=" + o.GetComponent<tk2dTextMesh>().text;
		}
		if (o.GetComponent<tk2dSprite>() != null) {
			line += " sprite=" + o.GetComponent<tk2dSprite>().spriteName;
		}
		if (o.GetComponent<tk2dClippedSprite>() != null) {
			Rect clip = o.GetComponent<tk2dClippedSprite>().ClipRect;
			line += " clip=" + clip.width.ToString("0.##") + "x" + clip.height.ToString("0.##");
		}
		if (o.GetComponent<tk2dSpriteAnimator>() != null && o.GetComponent<tk2dSpriteAnimator>().CurrentClip != null) {
			line += " playing=" + o.GetComponent<tk2dSpriteAnimator>().CurrentClip.name;
		}
		if (o.GetComponent<Box>() != null) {
			line += " live=" + o.GetComponent<Box>().live;
		}
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++) {
			Show(t.GetChild(i), indent + "  ");
		}
	}
}
