// The start: it plays the host's part. It lists the three scenes in build order, builds each one's objects
// with the src/ components and the values the Unity editor would set, steps frames and turns typed commands
// (wait S, tap, key space|escape, click NAME, toggle music|sound, show) into input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Build order: Engine.Begin loads index 0, and Application.LoadLevel looks up a name's index
	/// in this array. The tests build the same scenes from here.
	/// </summary>
	public static (string name, Action build)[] Scenes = { ("Splash", Splash), ("MainMenu", MainMenu), ("MainGameScene", MainGameScene) };

	public static void Main() {
		Engine.Begin(Scenes);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Command(line);
	}

	public static void Command(string line) {
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (word.FirstOrDefault()) {
			case "wait":
				// Rounds the seconds to whole frames of Time.deltaTime, so wait 4.1 steps 205
				// frames and wait .16 steps 8. It stops early once the game quits.
				for (int frames = (int)Math.Round(double.Parse(word[1]) / Time.deltaTime); frames > 0 && !Engine.quit; frames--) Engine.Step();
				break;
			case "tap":
				// Engine.Step clears tap and key after the frame, so each one lasts exactly one
				// frame.
				Input.tap = true;
				Engine.Step();
				break;
			case "key":
				Input.key = Enum.Parse<KeyCode>(word[1], true);
				Engine.Step();
				break;
			case "click":
				// Plays the click sound first, then calls the named method. Neither call steps a
				// frame, so a scene load it asks for happens only during a later wait.
				Click("ClickSound");
				Click(word[1]);
				break;
			case "toggle":
				// The word music picks MusicToggle and any other word picks VolumeToggle. Flipping
				// isOn calls the toggle's onValueChanged handler.
				var toggle = GameObject.Find(word[1] == "music" ? "MusicToggle" : "VolumeToggle").GetComponent<Toggle>();
				toggle.isOn = !toggle.isOn;
				break;
			case "show":
				Console.WriteLine("scene " + Application.loadedLevelName);
				foreach (var g in GameObject.all.Where(g => g.activeInHierarchy)) {
					var text = g.GetComponent<Text>();
					var box = g.GetComponent<Toggle>();
					if (text != null) Console.WriteLine(g.name + ": " + text.text);
					if (box != null) Console.WriteLine(g.name + ": " + (box.isOn ? "on" : "off"));
				}
				var player = GameObject.Find("Player");
				if (player != null) Console.WriteLine("Player at " + player.transform.position);
				break;
			case null:
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	// A UI button: the public method of the scene's behaviour that has it.
	static void Click(string method) {
		// Looks through active objects in creation order and calls the method on the first
		// behaviour whose type has a public method of that name. If none has it, the click does
		// nothing.
		GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(method) != null)?.Call(method);
	}

	static void Common() {
		// Every scene builds its own camera, Music Manager and BackButton, because a load drops
		// all objects that are not marked kept.
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		var music = new GameObject("Music Manager");
		music.AddComponent<MusicMange>();
		music.AddComponent<AudioSource>().playOnAwake = true;
		new GameObject("BackButton").AddComponent<BackButton>();
	}

	static void Splash() {
		Common();
		var animators = new GameObject("Logo").AddComponent<Animators>();
		animators.roll = animators.transform;
		animators.speed = 1;
		new GameObject("FadeOut");
	}

	static void MainMenu() {
		Common();
		var manager = new GameObject("GameManager").AddComponent<GameManager>();
		manager.Click = Sound("Click");
		manager.MusicToggle = new GameObject("MusicToggle").AddComponent<Toggle>();
		manager.MusicToggle.onValueChanged = manager.ToggleMusic;
		manager.VolumeToggle = new GameObject("VolumeToggle").AddComponent<Toggle>();
		manager.VolumeToggle.onValueChanged = manager.ToggleVolume;
		// ZZ stays out of the scene and is handed to ZigZagGenerator. The tests expect clones of
		// it to appear as new ZZ.
		var zigzag = new GameObject("ZZ", false);
		Body(zigzag);
		zigzag.AddComponent<StyleAnimation>();
		new GameObject("ZigZagGenerator").AddComponent<ZigZagGenerator>().ZZ = zigzag;
	}

	static void MainGameScene() {
		Common();
		var manager = new GameObject("GameManager");
		var game = manager.AddComponent<GameManager>();
		game.Click = Sound("Click");
		game.temp = manager;
		// The size gives the player a collision box of .4 by .4, checked against the 1 by .5
		// blocks.
		var player = new GameObject("Player") { size = new Vector2(.4f, .4f) };
		// PlayerBehaviour sits on the GameManager object, not on the player, and reaches the
		// player through its body field.
		var run = manager.AddComponent<PlayerBehaviour>();
		run.player = Body(player);
		run.Deadeffects = new GameObject("Deadeffects", false);
		run.ScoreText = Label("ScoreText", null);
		var holder = new GameObject("ObjectsHolder");
		// These two labels hang under ObjectsHolder, so hiding that holder hides them too.
		run.ScoreBoardText = Label("ScoreBoardText", holder);
		run.BestScoreText = Label("BestScoreText", holder);
		run.PlayerMoveSound = Sound("PlayerMoveSound");
		run.temp = player;
		var collide = player.AddComponent<PlayerCollide>();
		collide.CollideSound = Sound("CollideSound");
		collide.temp = manager;
		var blocks = new GameObject("BlocksGenerator").AddComponent<BlocksGenerator>();
		blocks.transform.position = new Vector3(0, 2, 0);
		blocks.temp = manager;
		// Makes one out-of-scene block for each public field of BlocksGenerator whose name starts
		// with G_, each tagged blocks with a 1 by .5 box. A new G_ field gets its block without a
		// change here.
		foreach (var field in typeof(BlocksGenerator).GetFields().Where(f => f.Name.StartsWith("G_"))) {
			var block = new GameObject(field.Name, false) { tag = "blocks", size = new Vector2(1, .5f) };
			Body(block);
			block.AddComponent<DestroyGameObject>();
			field.SetValue(blocks, block);
		}
		new GameObject("Tutorial");
		new GameObject("VideoReward");
	}

	static Rigidbody2D Body(GameObject g) {
		var body = g.AddComponent<Rigidbody2D>();
		// A gravity scale of zero keeps the engine step from pulling these bodies down, so they
		// move only by velocity and added force.
		body.gravityScale = 0;
		return body;
	}

	static AudioSource Sound(string name) { return new GameObject(name).AddComponent<AudioSource>(); }
	static Text Label(string name, GameObject parent) { return new GameObject(name) { parent = parent }.AddComponent<Text>(); }
}
