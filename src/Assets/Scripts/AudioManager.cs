/*
 * Keeps the music and sound switches and their button icons, where sprite 0 of each array means on
 * and sprite 1 means off. Bird and Controls read soundActive before playing effects, and Data
 * saves both flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{

    [SerializeField] private Sprite[] music;
    [SerializeField] private Sprite[] sound;
    [SerializeField] private Image musicIMG;
    [SerializeField] private Image soundIMG;
    public bool musicActive;
    public bool soundActive;
    [SerializeField] private AudioSource source;

    /// <summary>
    /// Tracks whether the background source is playing, separately from musicActive.
    /// </summary>
    private bool playBG;
    // Start is called before the first frame update
    void Start()
    {
        //For Music
        if (musicActive)
        {
            musicIMG.sprite = music[0];
            playBG = true;
            source.Play();
        }
        else if (!musicActive)
        {
            musicIMG.sprite = music[1];
            playBG = false;
            source.Stop();
        }

        //For Sound
        if (soundActive)
        {
            soundIMG.sprite = sound[0];
        }
        else if (!soundActive)
        {
            soundIMG.sprite = sound[1];
        }
    }

    //To toggle music
    public void MusicToggle()
    {
        // Only the flag and icon change here, while playback is driven by BGAudio. BGAudio's
        // playBG starts equal to musicActive, so the two stay in step only while both are called
        // together.
        musicActive = !musicActive;
        if (musicActive)
        {
            musicIMG.sprite = music[0];
        }
        else
        {
            musicIMG.sprite = music[1];
        }
    }

    //To toggle sound
    public void SoundToggle()
    {
        soundActive = !soundActive;
        if (soundActive)
        {
            soundIMG.sprite = sound[0];
        }
        else
        {
            soundIMG.sprite = sound[1];
        }
    }

    //BG music
    public void BGAudio()
    {
        playBG = !playBG;
        if (playBG)
        {
            source.Play();
        }
        else if (!playBG)
        {
            source.Stop();
        }
    }
}
