using UnityEngine;
using UnityEngine.SceneManagement;

public class Audio : MonoBehaviour
{
	public static Audio Instance;

	[SerializeField] private AudioClip mainMenuTrack;
	[SerializeField] private AudioClip[] musicTracks;
	[SerializeField] private AudioClip[] gameOverTracks;
	[SerializeField] private AudioClip[] soundEffects;

	[SerializeField] private AudioSource music;
	[SerializeField] private AudioSource[] sfx;

	public bool MusicNotMute { get; set; } = true;
	public bool SFXNotMute { get; set; } = true;

	private void Awake()
	{
		// A duplicate from a reloaded scene destroys itself, but it still runs the rest of Awake
		// and gets marked as kept across scenes first.
		if (Instance != null)
		{
			Destroy(this.gameObject); //If we already have one then destroy this one.
		}
		else
		{
			Instance = this; //Make this a singleton.
		}

		DontDestroyOnLoad(this.gameObject);

		//Check whether mute settings are present.
		if (PlayerPrefs.HasKey("music")) //The game has run before.
		{
			// Only the stored value 1 means unmuted; any other stored value reads as muted.
			MusicNotMute = PlayerPrefs.GetInt("music") == 1 ? true : false;
		}
		else //First time playing.
		{
			PlayerPrefs.SetInt("music", MusicNotMute ? 1 : 0);
		}

		//Check whether mute settings are present.
		if (PlayerPrefs.HasKey("sfx")) //The game has run before.
		{
			SFXNotMute = PlayerPrefs.GetInt("sfx") == 1 ? true : false;
		}
		else //First time playing.
		{
			PlayerPrefs.SetInt("sfx", SFXNotMute ? 1 : 0);
		}

		UpdateMusic();
		UpdateSFX();
	}

	private void SetMusicState(Game.GameState state)
	{
		switch (state)
		{
			case Game.GameState.GAMEOVER:
				music.clip = gameOverTracks[Random.Range(0, gameOverTracks.Length)];
				music.Play();
				break;
			case Game.GameState.PAUSED:
				music.Pause();
				break;
			case Game.GameState.PLAYING:
				// A paused clip has a nonzero time, so it resumes; a stopped clip, or one reset to
				// time 0, gets a new random track instead.
				if(music.isPlaying == false && music.time != 0)
					music.UnPause();
				else
					PickMusic();
				break;
			default:
				break;
		}
	}

	//Checks whether the music is playing and repicks the music if it isn't.
	private void Update()
	{
		// A finished, non-looping track stops with its time at 0, which triggers the next random
		// track; while paused the time is nonzero, so nothing restarts.
		if (music.isPlaying == false && music.time == 0)
			PickMusic();
	}

	public void SetMusicMute(bool value)
	{
		MusicNotMute = value;

		PlayerPrefs.SetInt("music", value ? 1 : 0);
		UpdateMusic();

		// Written straight away so the setting survives a crash.
		PlayerPrefs.Save();
	}

	//Mute or unmute the background music.
	public void UpdateMusic()
	{
		music.mute = !MusicNotMute;
	}

	//Changes the music being played.
	public void PickMusic()
	{
		music.clip = musicTracks[Random.Range(0, musicTracks.Length)];
		music.Play();
	}

	public void SetSFXMute(bool value)
	{
		SFXNotMute = value;

		PlayerPrefs.SetInt("sfx", value ? 1 : 0);
		UpdateSFX();

		PlayerPrefs.Save();
	}

	//Mute or unmute the sound effects.
	public void UpdateSFX()
	{
		foreach (AudioSource source in sfx)
		{
			source.mute = !SFXNotMute;
		}
	}

	//Pick a sound effect.
	public void PlaySFX(int sound, bool variedPitch = true)
	{
		//Find an idle audio source.
		foreach (AudioSource source in sfx)
		{
			// When every source is busy, the sound is dropped.
			if (source.isPlaying == false)
			{
				source.clip = soundEffects[sound];

				//Whether to add a little bit of variety to the pitch.
				if (variedPitch)
					source.pitch = Random.Range(0.8f, 1.2f);

				source.Play();
				return;
			}
		}
	}

	//Set the background music depending on the loaded scene.
	public void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		//Set the menu track to the main menu scene.
		if (scene.buildIndex == 0)
		{
			// Only the menu track loops; game tracks stop at their end so Update can pick the next
			// one.
			music.loop = true;
			music.clip = mainMenuTrack;
			music.Play();
		}
		//Reset for other scenes.
		else
		{
			music.loop = false;
			SetMusicState(Game.GameState.PLAYING);
		}
	}

	public void OnEnable()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
		Game.OnCurrentGameStateChanged += SetMusicState;
	}

	public void OnDisable()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
		Game.OnCurrentGameStateChanged -= SetMusicState;
	}
}
