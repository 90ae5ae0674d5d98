/*
 * Stores the current level and the audio flag in PlayerPrefs, saving after every write; with
 * nothing stored, the level reads as 1 and audio as on.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    private const string LEVELS = "LEVELS";

    private const string AUDIO_ON = "AUDIO_ON";

    public void SetLevel(int aLevel)
    {
        PlayerPrefs.SetInt(LEVELS, aLevel);
        PlayerPrefs.Save();
    }

    public int GetLevel()
    {
        return PlayerPrefs.GetInt(LEVELS, 1);
    }

    public void Nextlevel()
    {
        var currentLevel = GetLevel();
        // Advances only below Settings.MAX_LVL, so a stored 50 stays 50.
        if (Settings.MAX_LVL > currentLevel)
        {
            currentLevel++;
            SetLevel(currentLevel);
        }
    }

    public bool IsAudioOn()
    {
        return PlayerPrefs.GetInt(AUDIO_ON, 1) == 1;
    }

    public void ToggleAudio()
    {
        PlayerPrefs.SetInt(AUDIO_ON, IsAudioOn() ? 0 : 1);
        PlayerPrefs.Save();
    }
}
