/*
 * Tests the scripts directly: each test builds objects by hand and runs MonoBehaviour.Step instead
 * of going through Program. The assembly attribute turns off parallel runs across both test
 * classes, since they all share the static scene, input and console. Each new instance clears the
 * scene and the click first.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests {

	/// <summary>
	/// xUnit creates a new instance for each test, so this runs before every test.
	/// </summary>
	public ScriptTests() {
		GameObject.scene.Clear();
		Input.click = null;
	}

	/// <summary>
	/// Unlike a prefab, the chunk is added to the scene, so the next Step calls its Start.
	/// </summary>
	static ChunkGenerator Chunk(float x, float z) {
		GameObject chunk = new GameObject();
		chunk.transform.position = new Vector3(x, 0, z);
		ChunkGenerator gen = chunk.AddComponent<ChunkGenerator>();
		gen.rockPillar = new GameObject(true);
		gen.rockPlatform = new GameObject(true);
		return gen;
	}

	/// <summary>
	/// Children are found by comparing each object's parent with the chunk's Transform, not by
	/// nesting.
	/// </summary>
	static GameObject[] Children(ChunkGenerator gen) {
		return GameObject.scene.Where(o => o.transform.parent == gen.transform).ToArray();
	}

	static AudioSource[] Mixer(GameObject track) {
		GameObject music = new GameObject();
		music.AddComponent<MusicMixer>().track = track;
		return new[] {"basekick", "beat", "sandy", "tribal"}.Select(name => {
			AudioSource source = music.AddComponent<AudioSource>();
			source.clip = new AudioClip { name = name };
			return source;
		}).ToArray();
	}

	[Fact]
	public void ChunkStartMakesPillarsAroundTheChunk() {
		// One hundred chunks at (64, 32) test the random spread. Pillars must stay within 64 ± 8
		// in x and 32 ± 16 in z.
		ChunkGenerator[] chunks = Enumerable.Range(0, 100).Select(i => Chunk(64, 32)).ToArray();
		ChunkGenerator giant = Chunk(0, 0);
		// The test expects a chance of 2 to give a giant pillar on this chunk in every run.
		giant.giantPillarChance = 2;
		MonoBehaviour.Step();
		foreach(ChunkGenerator gen in chunks){
			GameObject[] pillars = Children(gen);
			Assert.InRange(pillars.Length, 8, 15);
			Assert.All(pillars, p => Assert.InRange(p.transform.position.x, 56f, 72f));
			Assert.All(pillars, p => Assert.InRange(p.transform.position.z, 16f, 48f));
		}
		Assert.Contains(Children(giant), p => p.transform.localScale.x == giant.giantPillarSize);
	}

	[Fact]
	public void ChunkGeneratePutsPlatformsOnBothSides() {
		ChunkGenerator gen = Chunk(0, 0);
		// generate is called directly with an empty list, without any Step.
		gen.generate(new ArrayList());
		Assert.Contains(Children(gen), p => p.transform.position.x < 0);
		Assert.Contains(Children(gen), p => p.transform.position.x > 0);
	}

	[Fact]
	public void MixerStartPlaysAllTracksAndUpdateWithNoTrackChangesNothing() {
		// With no player, the first Step runs Start and the second runs Update. Afterwards the
		// volumes are expected to stay at 0.3, 0, 0, 0.
		AudioSource[] tracks = Mixer(null);
		MonoBehaviour.Step();
		MonoBehaviour.Step();
		Assert.All(tracks, t => Assert.True(t.isPlaying));
		Assert.Equal(new[] {0.3f, 0f, 0f, 0f}, tracks.Select(t => t.volume));
	}

	[Fact]
	public void MixerMovesFromSandyToTribalWithHeight() {
		GameObject player = new GameObject();
		player.AddComponent<CharacterController>();
		AudioSource[] tracks = Mixer(player);
		// At a height of -15, sandy is expected to be heard. At height 0, tribal takes over.
		player.transform.position = new Vector3(0, -15, 0);
		MonoBehaviour.Step();
		Assert.True(tracks[2].volume > 0 && tracks[3].volume == 0);
		player.transform.position = new Vector3(0, 0, 0);
		MonoBehaviour.Step();
		Assert.True(tracks[2].volume == 0 && tracks[3].volume > 0);
	}

	[Fact]
	public void MenuOnWebPlayerDrawsNoExit() {
		new GameObject().AddComponent<MainMenu>();
		StringWriter drawn = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured because the GUI stub prints its widgets as lines of text.
		Console.SetOut(drawn);
		Application.platform = RuntimePlatform.WindowsWebPlayer;
		MonoBehaviour.Step();
		Application.platform = RuntimePlatform.LinuxPlayer;
		Console.SetOut(console);
		Assert.Contains("button Play", drawn.ToString());
		Assert.DoesNotContain("Exit", drawn.ToString());
	}
}
