/*
 * Serializable save snapshot built from the object that holds AudioManager, GameManager and
 * Achievement. The constructor copies the audio flags, every statsValue entry, and each
 * achievement's done count and flag into new arrays. Later game changes therefore don't alter a
 * snapshot, and GameManager.Start reads the values back by the same indices.
 */
using UnityEngine;

[System.Serializable]
public class Data
{
    public int[] done;
    public int[] stats;
    public bool sound;
    public bool music;
    public bool[] achievementDone;

    public Data (GameObject gameManager)
    {
        music = gameManager.GetComponent<AudioManager>().musicActive;
        sound = gameManager.GetComponent<AudioManager>().soundActive;
        stats = new int[gameManager.GetComponent<GameManager>().statsValue.Length];
        done = new int[gameManager.GetComponent<Achievement>().achievements.Length];
        achievementDone = new bool[gameManager.GetComponent<Achievement>().achievements.Length];

        for (int i = 0; i < gameManager.GetComponent<GameManager>().statsValue.Length; i ++)
        {
            stats[i] = gameManager.GetComponent<GameManager>().statsValue[i];
        }
        for (int i = 0; i < gameManager.GetComponent<Achievement>().achievements.Length; i ++)
        {
            done[i] = gameManager.GetComponent<Achievement>().achievements[i].done;
            achievementDone[i] = gameManager.GetComponent<Achievement>().achievements[i].achievementDone;
        }
    }
}
