using UnityEngine;
using UnityEngine.SceneManagement;

public class UIButton : MonoBehaviour
{

    // Load scenes after an SFX is played.
    public void LoadScene(int sceneNumber)
    {
        Audio.Instance.PlaySFX(0, true);
        // The scene loads without waiting for the sound, so this clip must outlive the scene
        // change to be heard.
        SceneManager.LoadScene(sceneNumber);
    }

    // Quits the game after the appropriate sfx is played.
    public void QuitGame()
    {
        Audio.Instance.PlaySFX(0, true);
        Application.Quit();
    }

    // Plays selected sfx.
    public void PlaySFX(int sound)
    {
        Audio.Instance.PlaySFX(sound, true);
    }
}
