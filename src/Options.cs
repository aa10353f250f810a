using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
    [SerializeField]
    private Dropdown resolution;
    [SerializeField]
    private Dropdown display;
    [SerializeField]
    private Dropdown quality;
    [SerializeField]
    private Toggle music;
    [SerializeField]
    private Toggle sfx;

    /**
	 * Populates the options.
	 * 
	 * 
	 * Returns None
	 */
    private void OnEnable()
    {
        // Duplicate detection compares only with the last string added, so repeats are dropped
        // only when they sit next to each other, as Screen.resolutions lists them in order.
        string resString = "";
        string lastDupResString = "";

        // https://forum.unity.com/threads/screen-currentresolution-and-screen-resolution-are-identical.715821/ (Just in case duplicate resolutions exist)


        // Loop through all possible resolutions, checking if they are unique, then adding them to the dropdown
        resolution.ClearOptions();
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            resString = ResolutionToString(Screen.resolutions[i]);
            if (resString != lastDupResString)
            {
                resolution.options.Add(new Dropdown.OptionData(resString));
                lastDupResString = resString;

                // If the current resolution is available, make it the default choice in the dropdown menu
                if (Screen.resolutions[i].height == Screen.height && Screen.resolutions[i].width == Screen.width)
                {
                    resolution.value = resolution.options.Count - 1;
                }
            }
        }

        // Updates picture to show games current display mode.
        switch (Screen.fullScreenMode)
        {
            case FullScreenMode.ExclusiveFullScreen:
                display.value = 0;
                break;
            // Both borderless modes map to entry 1; entry order must match the switch in
            // OnDisplayWasChanged.
            case FullScreenMode.FullScreenWindow:
            case FullScreenMode.MaximizedWindow:
                display.value = 1;
                break;
            case FullScreenMode.Windowed:
                display.value = 2;
                break;
        }

        // Updates picture to show games current display quality.
        quality.value = QualitySettings.GetQualityLevel();

        // If the Audio instance exists then...
        if (Audio.Instance != null)
        {
            // Check the music and sound toggle buttons as needed
            music.isOn = Audio.Instance.MusicNotMute;
            sfx.isOn = Audio.Instance.SFXNotMute;
        }
    }

    // Change the game's resolution

    public void OnResolutionWasChanged()
    {
        // Parses back the "WxH" label made by ResolutionToString, so both helpers must keep the
        // same format.
        Resolution res = StringToResolution(resolution.options[resolution.value].text);
        Screen.SetResolution(res.width, res.height, Screen.fullScreen);
    }

    public void OnDisplayWasChanged()
    {
        // Update game to have new display type.
        switch (display.options[display.value].text)
        {
            case "Windowed Fullscreen":
                Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
                break;
            case "Windowed":
                Screen.fullScreenMode = FullScreenMode.Windowed;
                break;
            case "Fullscreen":
            default:
                Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                break;
        }
    }

    public void OnQualityWasChanged()
    {
        // Update game quality level accordingly.
        switch (quality.options[quality.value].text)
        {
            case "Very Low":
                QualitySettings.SetQualityLevel(0);
                break;
            case "Low":
                QualitySettings.SetQualityLevel(1);
                break;
            case "Medium":
                QualitySettings.SetQualityLevel(2);
                break;
            // Any unknown label falls back to level 3. Levels assume six quality tiers, indexed 0
            // to 5.
            case "High":
            default:
                QualitySettings.SetQualityLevel(3);
                break;
            case "Very High":
                QualitySettings.SetQualityLevel(4);
                break;
            case "Ultra":
                QualitySettings.SetQualityLevel(5);
                break;
        }
    }

    public void OnMusicChanged()
    {
        Audio.Instance.SetMusicMute(music.isOn);
    }

    public void OnSoundChanged()
    {
        Audio.Instance.SetSFXMute(sfx.isOn);
    }


    // Helper methods to convert resolution perfectly
    private Resolution StringToResolution(string resolution)
    {
        // Expects exactly "WxH"; any other label makes int.Parse throw or the index go out of
        // range.
        string[] splitResolution = resolution.Split('x');

        return new Resolution { width = int.Parse(splitResolution[0]), height = int.Parse(splitResolution[1]) };
    }

    private string ResolutionToString(Resolution resolution)
    {
        return resolution.width + "x" + resolution.height;
    }
}
