// Does the engine's part, which a scene would do in Unity: builds the level, then plays it through
// stubs/UnityEngine's loop from typed commands, one a line on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Game {
	
	// The screen is 1024x768, or the two numbers given
	public static void Main (string[] args) {
		// Both sizes are read only when exactly two arguments are given; any other count falls
		// back to 1024x768, and a non-number throws from int.Parse before any frame runs.
		start(args.Length == 2 ? int.Parse(args[0]) : 1024, args.Length == 2 ? int.Parse(args[1]) : 768);
		string line;
		while ((line = Console.ReadLine()) != null)
			command(line);
	}
	
	// Loads the game's level and plays its first frame
	public static void start (int width, int height) {
		Screen.width = width;
		Screen.height = height;
		// Index 0 is an empty menu level, so load(1) builds Level1, and a game call to
		// Application.LoadLevel("MainMenu1") leaves an empty scene.
		Engine.levels = new List<(string name, Action build)> { ("MainMenu1", () => {}), ("Level1", buildLevel) };
		Engine.load(1);
		// At 0.02 seconds a frame the game runs 50 frames a second; this first frame calls Start
		// on every script before any command is read.
		Engine.frame(0.02f);
	}
	
	// The level as its scene would set it: the bike, the chase camera, the objectives and the finish line
	public static void buildLevel () {
		GameObject body = new GameObject("body");
		body.transform.position = new Vector3(0, 1, 0);
		addWheel("rear wheel", -1);
		addWheel("front wheel", 1);
		
		GameObject camera = new GameObject("camera");
		camera.transform.position = new Vector3(0, 6, -10);
		camera.AddComponent<SmoothFollow>().target = body.transform;
		
		ObjectivesManager objectives = new GameObject("objectives").AddComponent<ObjectivesManager>();
		// Per the tests, a passing run needs one back flip, one front flip, 5 units of wheelie,
		// and at most 60 seconds.
		objectives.myObjective = new ObjectivesClass { requiredBackFlips = 1, requiredFrontFlips = 1, requiredWheelieDistance = 5, requiredTime = 60 };
		objectives.style = new GUIStyle { fontSize = 30 };
		objectives.inGameObjs = new GUIStyle { fontSize = 20 };
		objectives.pauseBtnStyle = new GUIStyle { name = "pause" };
		objectives.resumeBtnStyle = new GUIStyle { name = "resume" };
		objectives.restartBtnStyle = new GUIStyle { name = "restart" };
		objectives.mainMenuBtnstyle = new GUIStyle { name = "mainmenu" };
		objectives.background = objectives.incompleteObjectivesBackground = objectives.pauseMenuBackground = objectives.customBackground = new Texture2D();
		objectives.applauseClip = new AudioClip { name = "applause" };
		objectives.objCompleteClip = new AudioClip { name = "objective complete" };
		
		GameObject finish = new GameObject("finish line");
		// A "move 100" puts the bike here, but the crossing only happens on a "finish" command.
		finish.transform.position = new Vector3(100, 0, 0);
		finish.AddComponent<FinishLine>().objectives = objectives;
	}
	
	static void addWheel (string name, float x) {
		GameObject wheel = new GameObject(name);
		wheel.transform.position = new Vector3(x, 0.5f, 0);
		wheel.AddComponent<WheelScript>();
	}
	
	// Plays one command, then a frame, or for wait its many; an unknown command is skipped
	public static void command (string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames;
		try {
			frames = apply(words);
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException) {
			frames = -1;
		}
		if (frames < 0)
			Console.WriteLine("unknown command: " + line);
		// A result of -1 runs no frames, and a result of 0 runs none without any message.
		for (int i = 0; i < frames; i++)
			Engine.frame(0.02f);
	}
	
	/// <summary>
	/// Returns how many frames the command lasts: 1 for each input or check, or -1 when it is
	/// unknown.
	/// </summary>
	static int apply (string[] words) {
		Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words.FirstOrDefault()) {
		case "space":
			Input.keysDown.Add(KeyCode.Space);
			return 1;
		case "touch":
			// Touches, clicks and keys last only the next frame, since Engine.frame clears them at
			// its end.
			Input.touches = new[] { new Touch { position = new Vector2(number(1), number(2)), phase = TouchPhase.Began } };
			return 1;
		case "click":
			Input.click = new Vector2(number(1), number(2));
			return 1;
		case "tilt":
			GameObject.Find("body").transform.rotation = Quaternion.Euler(0, 0, number(1));
			return 1;
		case "move":
			// The body and both wheels shift by the same amount, so the bike keeps its shape; with
			// the body at 3, "move 10" adds 7 to each.
			float along = number(1) - GameObject.Find("body").transform.position.x;
			foreach (string part in new[] { "body", "rear wheel", "front wheel" })
				GameObject.Find(part).transform.position += new Vector3(along, 0, 0);
			return 1;
		case "land":
		case "lift":
			GameObject.Find(words[1] + " wheel").SendMessage(words[0] == "land" ? "OnCollisionEnter" : "OnCollisionExit", new Collision());
			return 1;
		case "finish":
			GameObject.Find("finish line").SendMessage("OnTriggerEnter", new Collider());
			return 1;
		case "wait":
			// For example, "wait 1.5" runs 75 frames, while a negative time gives a negative count
			// and is reported as unknown.
			return (int)Math.Round(number(1) * 50);
		case "show":
			// Lists what the previous frame drew, before this command's own frame replaces it.
			foreach (string drawn in GUI.drawn)
				Console.WriteLine(drawn);
			Vector3 camera = GameObject.Find("camera").transform.position;
			Console.WriteLine("camera " + camera.x + " " + camera.y + " " + camera.z);
			return 1;
		}
		return -1;
	}
}
