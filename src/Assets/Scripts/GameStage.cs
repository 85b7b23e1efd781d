/*
 * Tracks which screen is showing and handles UI button actions. Each frame stage comes from
 * whichever canvas is active, checking the menu first. While the game UI shows, the menu's four
 * side panels are kept at zero scale. Panel and PauseToggle flip a canvas and save through
 * SaveSystem, and PauseToggle also freezes time, player controls and bird sounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStage : MonoBehaviour
{

    [SerializeField]
    private GameObject menuCanvas, uiCanvas, pauseCanvas;
    private Controls controls;

    [Tooltip("1 == Main Menu \n2 == Game \n")]
    public int stage;
    private AudioManager audioManager;
    private GameObject[] birds;
    private AudioSource[] sources;

    // Start is called before the first frame update
    void Start()
    {
        audioManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<AudioManager>();   
    }

    // Update is called once per frame
    void Update()
    {
        // If neither canvas is active, stage keeps its last value.
        if (menuCanvas.activeSelf)
        {
            stage = 1;
            return;
        }
        else if (uiCanvas.activeSelf)
        {
            stage = 2;
            // The panels are looked up by name every frame, so a renamed child makes Find return
            // null and this line throws.
            menuCanvas.transform.Find("Option Panel").GetComponent<RectTransform>().localScale = Vector3.zero;
            menuCanvas.transform.Find("Credits Panel").GetComponent<RectTransform>().localScale = Vector3.zero;
            menuCanvas.transform.Find("Stats Panel").GetComponent<RectTransform>().localScale = Vector3.zero;
            menuCanvas.transform.Find("Achievements Panel").GetComponent<RectTransform>().localScale = Vector3.zero;
        }
    }

    public void Panel(GameObject obj)
    {
        if (obj.activeSelf)
        {
            obj.SetActive(false);
        }
        else
        {
            obj.SetActive(true);
        }
        // Saves after every toggle, passing this component's object to build the Data.
        SaveSystem.SaveData(gameObject);
    }

    public void IconSound(AudioSource source)
    {
        if (audioManager.soundActive)
        {
            source.Play();
        }
    }

    public void PauseToggle()
    {
        if (pauseCanvas.activeSelf)
        {
            pauseCanvas.SetActive(false);
        }
        else
        {
            pauseCanvas.SetActive(true);
        }

        // Controls and bird audio are looked up on every toggle, so birds spawned since the last
        // pause are included.
        controls = GameObject.FindGameObjectWithTag("Player").GetComponent<Controls>();
        birds = GameObject.FindGameObjectsWithTag("Birds");
        sources = new AudioSource[birds.Length];

        for (int i = 0; i < sources.Length; i++)
        {
            sources[i] = birds[i].GetComponent<AudioSource>();
        }

        if (pauseCanvas.activeSelf)
        {
            SaveSystem.SaveData(gameObject);
            // With timeScale at 0, scaled-time waits such as Spawner's WaitForSeconds timers stop
            // advancing until it returns to 1.
            Time.timeScale = 0f;
            controls.enabled = false;

            foreach (var bird in sources)
            {
                bird.Pause();
            }

        }
        else
        {
            Time.timeScale = 1f;
            controls.enabled = true;

            foreach (var bird in sources)
            {
                bird.Play();
            }

        }
    }

    public void Intro()
    {
        if (menuCanvas.activeSelf == false)
        {
            menuCanvas.SetActive(true);
        }
        else
        {
            menuCanvas.SetActive(false);
        }

        // After toggling the menu, destroys the object this component is attached to, along with
        // this component.
        Destroy(gameObject);
    }
}
