/*
 * Drives whole frames through Program with input lines, then checks the menu buttons, both
 * sliders, chunk growth, Escape and the music. Every test reads the static scene, player and
 * tracks that Program shares. Tests start with Load because that clears the scene left by earlier
 * tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests {

	/// <summary>
	/// Returns the z of every chunk in the scene, sorted, so the test can compare it with a fixed
	/// array.
	/// </summary>
	static float[] ChunkZ() {
		return GameObject.scene.Where(o => o.GetComponent<ChunkGenerator>() != null).Select(o => o.transform.position.z).OrderBy(z => z).ToArray();
	}

	[Fact]
	public void MenuPlayLoadsTheLevelAndExitQuits() {
		Program.Load("Menu");
		Program.Frame("click 400 225");
		Assert.NotNull(GameObject.FindWithTag("Player"));
		Program.Load("Menu");
		Program.Frame("click 400 375");
		Assert.True(Application.quitting);
		// The flag is static, so it is reset here to keep later tests from seeing a quit request.
		Application.quitting = false;
	}

	[Fact]
	public void VolumeSliderSetsTheListenerVolumeForTheLevel() {
		Program.Load("Menu");
		Program.Frame("click 360 285");
		Assert.Equal(0.25f, AudioListener.volume);
		Program.Frame("click 400 225");
		Program.Frame("");
		Assert.Equal(0.25f, AudioListener.volume);
	}

	[Fact]
	public void SensitivitySliderSetsHowFarTheMouseTurnsThePlayer() {
		Program.Load("Menu");
		Program.Frame("click 400 335");
		// The menu keeps the sensitivity that was set, and this click on Play loads the level that
		// uses it.
		Program.Frame("click 400 225");
		Program.Frame("mouse 2 1");
		// The result -10.5 is -1 × sensitivityY and 21 is 2 × sensitivityX, so the middle click
		// set both sensitivities to 10.5.
		Assert.Equal(new Vector3(-10.5f, 21f, 0), Program.player.transform.eulerAngles);
	}

	[Fact]
	public void LevelGrowsAroundThePlayerAndEscapeReturnsToTheMenu() {
		Program.Load("Menu");
		Program.Frame("click 400 225");
		Program.Frame("");
		Assert.False(Screen.showCursor);
		Assert.Equal(new[] {-32f, 0f, 32f}, ChunkZ());
		// Each frame moves 600 / 60 = 10 units, so after three frames z is 30. At that point one
		// new chunk at 64 is expected.
		Program.Frame("move 0 0 600");
		Program.Frame("move 0 0 600");
		Program.Frame("move 0 0 600");
		Assert.Equal(new[] {-32f, 0f, 32f, 64f}, ChunkZ());
		Program.Frame("key escape");
		Program.Frame("");
		Assert.True(Screen.showCursor);
	}

	[Fact]
	public void MovingRaisesTheBeat() {
		Program.Load("DefaultScene");
		Program.Frame("");
		Assert.Equal(0f, Program.tracks[1].volume);
		Program.Frame("move 9 0 0");
		Assert.True(Program.tracks[1].volume > 0);
	}
}
