/*
 * Does the engine's part for the scripts: loads the scenes "Menu" and "DefaultScene"
 * and runs one frame for each line of standard input.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Stays null while the menu is loaded, and Frame then skips moving the player and printing the
	/// status line.
	/// </summary>
	public static GameObject player;
	/// <summary>
	/// Built in the fixed order basekick, beat, sandy, tribal, so index 1 is always the beat track.
	/// Load does not reset it for the menu.
	/// </summary>
	public static AudioSource[] tracks;

	public static void Main() {
		Load("Menu");
		string line;
		// The loop ends when a script calls Application.Quit or when standard input runs out.
		while(!Application.quitting && (line = Console.ReadLine()) != null){
			Frame(line);
		}
	}

	public static void Load(string level) {
		// levelToLoad is cleared here so that Frame does not load the same level again on the next
		// frame.
		GameObject.scene.Clear();
		Application.levelToLoad = null;
		player = null;
		// Any name other than "Menu" builds the same level, so "DefaultScene" and an unknown name
		// give the same result.
		if(level == "Menu"){
			new GameObject().AddComponent<MainMenu>();
			return;
		}
		player = new GameObject();
		player.tag = "Player";
		player.AddComponent<CharacterController>();
		player.AddComponent<MouseLook>();

		// The chunk is a prefab and so is not added to the scene. It is never stepped and is not
		// counted among the chunks in the status line.
		GameObject chunk = new GameObject(true);
		ChunkGenerator generator = chunk.AddComponent<ChunkGenerator>();
		generator.rockPillar = new GameObject(true);
		generator.rockPlatform = new GameObject(true);
		new GameObject().AddComponent<LevelGenerator>().levelChunk = chunk;

		GameObject music = new GameObject();
		tracks = new[] {"basekick", "beat", "sandy", "tribal"}.Select(name => {
			AudioSource source = music.AddComponent<AudioSource>();
			source.clip = new AudioClip { name = name };
			return source;
		}).ToArray();
		music.AddComponent<MusicMixer>().track = player;
	}

	// words: click X Y, key NAME, mouse DX DY, move VX VY VZ
	public static void Frame(string line) {
		// Each keyword takes a fixed number of following words, and an unknown word is skipped. A
		// missing number throws IndexOutOfRangeException, and a non-number throws FormatException.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Input holds only for this line. A key or mouse move given on one line is gone on the
		// next.
		Input.keys.Clear();
		Input.axes.Clear();
		Input.click = null;
		Vector3 velocity = new Vector3();
		for(int i = 0; i < words.Length; i++){
			switch(words[i]){
			case "click":
				Input.click = new Vector2(Number(words[++i]), Number(words[++i]));
				break;
			case "key":
				Input.keys.Add(words[++i]);
				break;
			case "mouse":
				Input.axes["Mouse X"] = Number(words[++i]);
				Input.axes["Mouse Y"] = Number(words[++i]);
				break;
			case "move":
				velocity = new Vector3(Number(words[++i]), Number(words[++i]), Number(words[++i]));
				break;
			}
		}
		if(player != null){
			player.GetComponent<CharacterController>().velocity = velocity;
			// The step is one sixtieth of the velocity. For example, "move 0 0 600" adds 10 to z
			// before the scripts run, so they already see the new position.
			player.transform.position = player.transform.position + velocity * (1 / 60f);
		}

		// Scripts run after the input is set and the player is moved.
		MonoBehaviour.Step();

		if(player != null){
			Console.Write("player " + player.transform.position + " turned " + player.transform.eulerAngles
				+ " chunks " + GameObject.scene.Count(o => o.GetComponent<ChunkGenerator>() != null));
			foreach(AudioSource track in tracks){
				Console.Write(" " + track.clip.name + " " + track.volume.ToString("F2"));
			}
			Console.WriteLine(" listener " + AudioListener.volume.ToString("F2"));
		}
		// The load runs after the status line, so the frame that asks for a level still prints the
		// old scene. The new scene's Start calls run on the next Frame.
		if(Application.levelToLoad != null){
			Load(Application.levelToLoad);
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same way under every system locale.
	/// </summary>
	static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
