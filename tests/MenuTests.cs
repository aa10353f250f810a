/*
 * Drives the menu and game scenes through Play, which starts a scene on a fresh temporary copy of
 * the data files, sends it text commands and reads back lines of its screen text. Each test starts
 * its own scene. One test also edits the shared Screen.resolutions array and restores it, so later
 * tests still see the usual list.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary> The main menu's jobs, through scene 0 as the example builds it, and the rules that they rest on. </summary>
public class MenuTests
{
	[Fact]
	public void TheMenuTrackLoopsAndTheGamePlaysItsOwnTracks()
	{
		Play.Start(0);
		Audio audio = Audio.Instance;

		Assert.Equal("mainMenuTrack playing at 0.1s, looping", Play.Show("Audio.music"));

		// Loading scene 1 destroys the menu objects, so the asserts after this check that the one
		// Audio object outlives the load.
		Play.Do("UIButton.LoadScene 1", "wait 3", "Game.PauseGame");

		Assert.Same(audio, Audio.Instance);
		// Passing true also counts inactive objects, so a hidden second Audio would still fail
		// this.
		Assert.Single(Object.FindObjectsOfType<Audio>(true));
		// The menu track was at 0.1s; the 3 seconds of waiting bring the game track to 3.1s when
		// the pause stops it.
		Assert.Matches("^musicTracks\\[\\d\\] paused at 3.1s$", Play.Show("Audio.music"));

		// A second PauseGame call resumes the game.
		Play.Do("Game.PauseGame", "wait 9");

		Assert.Matches("^musicTracks\\[\\d\\] playing at 0.2s$", Play.Show("Audio.music"));
	}

	[Fact]
	public void SoundsTakeAFreeSourceOrAreDropped()
	{
		Play.Start(0);
		// The first three sounds fill sfx[0] to sfx[2]; the fourth, with none of them free, must
		// not play anywhere on screen.
		Play.Do("UIButton.PlaySFX 2", "UIButton.PlaySFX 2", "UIButton.PlaySFX 2", "UIButton.PlaySFX 1");

		for (int i = 0; i < 3; i++)
			Assert.StartsWith("soundEffects[2] playing", Play.Show("Audio.sfx[" + i + "]"));
		Assert.DoesNotContain("soundEffects[1]", Example.Screen());
		// The played sound's pitch must differ from 1.
		Assert.NotEqual(1f, ((AudioSource)Play.Find("Audio.sfx[0]")).pitch);
	}

	[Fact]
	public void OptionsChangeTheDisplayAndKeepTheMuting()
	{
		Play.Start(0);
		Play.Do("set Options.gameObject true");

		Assert.Equal("\"1920x1080\" of [1280x720 | 1920x1080 | 2560x1440]", Play.Show("Options.resolution"));
		Assert.Equal("on", Play.Show("Options.music"));

		// Each value is set first and its handler called after, because the handlers read the
		// control's value.
		Play.Do("set Options.resolution 2", "Options.OnResolutionWasChanged", "set Options.display 2", "Options.OnDisplayWasChanged",
			"set Options.quality 0", "Options.OnQualityWasChanged", "set Options.music false", "Options.OnMusicChanged", "set Options.sfx false", "Options.OnSoundChanged");

		Assert.Equal("2560x1440 Windowed, quality 0", Play.Show("display"));
		Assert.EndsWith("muted", Play.Show("Audio.music"));

		Play.Do("set Options.display 1", "Options.OnDisplayWasChanged", "set Options.resolution 1", "Options.OnResolutionWasChanged");
		// Restarting the scene on the same folder makes the menu read back the settings it stored
		// there.
		Example.Start(0, Play.folder);
		// A sound is played so sfx[0] has something to show as muted.
		Play.Do("UIButton.PlaySFX 0", "set Options.gameObject true");

		Assert.Equal("1920x1080 FullScreenWindow, quality 0", Play.Show("display"));
		Assert.EndsWith("muted", Play.Show("Audio.music"));
		Assert.EndsWith("muted", Play.Show("Audio.sfx[0]"));
		Assert.Equal("off", Play.Show("Options.sfx"));
	}

	[Fact]
	public void TheCreditsRiseThenStopByThemselves()
	{
		Play.Start(0);
		Play.Do("Credits.PlayAnimation", "wait 10");

		Assert.Equal("hidden", Play.Show("Credits.mainScreenStuff"));
		Assert.Equal("shown at height -63.5", Play.Show("Credits.credits"));

		// After 27 more seconds the credits have ended by themselves and are back at their start
		// height of -417.
		Play.Do("wait 27");

		Assert.Equal("shown", Play.Show("Credits.mainScreenStuff"));
		Assert.Equal("hidden", Play.Show("Credits.credits"));
		Assert.Equal(-417f, ((GameObject)Play.Find("Credits.credits")).transform.localPosition.y);

		// Stopping at once must restore the menu even before the credits would end.
		Play.Do("Credits.PlayAnimation", "Credits.StopPlaying", "wait 40");

		Assert.Equal("shown", Play.Show("Credits.hamburgerMenu"));
		Assert.Equal("hidden", Play.Show("Credits.credits"));
	}

	[Fact]
	public void ButtonsMoveBetweenScenesAndQuit()
	{
		Play.Start(0);

		string[] scenes = { "Credits", "Game", "EditorCharacter", "EditorEvent" };
		// Loading the scenes in reverse order starts each load from a different scene than the one
		// it loads.
		for (int i = 3; i >= 0; i--)
		{
			Play.Do("wait 2", "UIButton.LoadScene " + i);

			Assert.NotNull(Play.Find(scenes[i]));
			Assert.StartsWith("soundEffects[0] playing", Play.Show("Audio.sfx[0]"));
		}

		Play.Do("UIButton.QuitGame");

		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void AStoredMuteSettingOtherThanOneReadsAsMuted()
	{
		// The prefs file is written before the scene starts, so Audio reads music=2 at start-up;
		// sfx is left unset and must stay unmuted.
		Play.Start(0, folder => File.WriteAllText(Path.Combine(folder, "PlayerPrefs.data"), "music=2\n"));

		Assert.EndsWith("muted", Play.Show("Audio.music"));
		Assert.False(Audio.Instance.MusicNotMute);
		Assert.True(Audio.Instance.SFXNotMute);
	}

	[Fact]
	public void TheMusicFollowsTheGamesState()
	{
		Play.Start(1);
		Play.Do("wait 2");

		// Play.Call binds non-public methods too, so SetMusicState is called here as the scripts
		// call it.
		Play.Call("Audio", "SetMusicState", Game.GameState.PAUSED);
		Assert.EndsWith("paused at 2.1s", Play.Show("Audio.music"));

		Play.Call("Audio", "SetMusicState", Game.GameState.PLAYING);
		Assert.EndsWith("playing at 2.1s", Play.Show("Audio.music"));

		Play.Call("Audio", "SetMusicState", Game.GameState.GAMEOVER);
		Assert.Matches("^gameOverTracks\\[\\d\\] playing at 0.0s$", Play.Show("Audio.music"));

		((AudioSource)Play.Find("Audio.music")).Pause();
		((AudioSource)Play.Find("Audio.music")).time = 0f;
		// With the game-over track paused at 0.0s, PLAYING must switch to a musicTracks clip, not
		// resume the same source.
		Play.Call("Audio", "SetMusicState", Game.GameState.PLAYING);
		Assert.Matches("^musicTracks\\[\\d\\] playing at 0.0s$", Play.Show("Audio.music"));
	}

	[Fact]
	public void OnlyAdjacentRepeatsAreDroppedFromTheResolutions()
	{
		// Index 2 is overwritten with index 0's entry, so the list has a repeat that is not next
		// to its twin.
		Resolution second = Screen.resolutions[2];
		Screen.resolutions[2] = Screen.resolutions[0];
		Play.Start(0);
		Play.Do("set Options.gameObject true");
		// Restored once the options have built their list, so later tests see the usual
		// resolutions.
		Screen.resolutions[2] = second;

		Assert.Equal("\"1920x1080\" of [1280x720 | 1920x1080 | 1280x720 | 2560x1440]", Play.Show("Options.resolution"));
	}
}
