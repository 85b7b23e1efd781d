/*
 * Runs the round cycle, score, stats and saving. Start restores saved settings and progress, then
 * stops the game. Starts and Stops only set command, and FixedUpdate calls StartGame or StopGame
 * on a later physics step when GameStage's stage matches. StopGame disables and resets the listed
 * scripts, clears spawned objects and shows retry. StartGame re-enables them but holds back the
 * spawner and health bar for timer seconds. Each step also mirrors the score, checks the high
 * score and services the ad and revive flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour
{
    [SerializeField] private Text text;
    private GameStage gameStage;

    public int score;
    public int highScore;

    public GameObject[] statsObj;
    /// <summary>
    /// Indices used in the shown code: 0 high score, 1 total points, 2 balloons popped, 3 birds
    /// hit, 4 games started.
    /// </summary>
    public int[] statsValue;

    /// <summary>
    /// Every behaviour switched on and off as a round starts or stops; some are matched by type,
    /// tag or name for special resets.
    /// </summary>
    [SerializeField] private Behaviour[] scripts;
    
    [SerializeField] private int timer;
    public GameObject retry;

    [HideInInspector]
    public bool rewardAd;
    [HideInInspector]
    public bool ad;

    [SerializeField] private RectTransform menu;
    private int command; //1 = Pause, 2 = Start, else = Do Nothing
    private bool started = false;
    private Achievement achievement;
    private AdsManager adsManager;
    private PowerUps powerUps;

    private void Start()
    {
        Data data = SaveSystem.LoadData();
        if (data != null)
        {
            GetComponent<AudioManager>().musicActive = data.music;
            GetComponent<AudioManager>().soundActive = data.sound;
            // Saved stat 0 is the high score, so it seeds highScore as well as statsValue[0]. The
            // loops use current array lengths as bounds.
            GetComponent<GameManager>().highScore = data.stats[0];
            for (int i = 0; i < GetComponent<GameManager>().statsValue.Length; i++)
            {
                GetComponent<GameManager>().statsValue[i] = data.stats[i];
            }
            for (int i = 0; i < GetComponent<Achievement>().achievements.Length; i++)
            {
                GetComponent<Achievement>().achievements[i].done = data.done[i];
                GetComponent<Achievement>().achievements[i].achievementDone = data.achievementDone[i];
            }
        }
        achievement = GetComponent<Achievement>();
        adsManager = GetComponent<AdsManager>();
        powerUps = GetComponent<PowerUps>();
        gameStage = GetComponent<GameStage>();
        StopGame();
    }

    private void FixedUpdate()
    {
        //For Screenshots
        if (Input.GetKeyDown(KeyCode.S))
        {
            ScreenCapture.CaptureScreenshot("ScreenShot.png");
            Debug.Log("Done!!!");
        }

        //StopGame
        if (command == 1 && gameStage.stage == 1)
        {
            StopGame();
        }

        //StartGame
        if (command == 2 && gameStage.stage == 2)
        {
            StartGame();
        }

        text.text = score.ToString();

        if (score > highScore)
        {
            highScore = score;
            statsValue[0] = highScore; 
            for (int i = 0; i < achievement.achievements.Length; i++)
            {
                if (achievement.achievements[i].index == 3 && score >= achievement.achievements[i].toDo)
                {
                    achievement.achievements[i].done = achievement.achievements[i].toDo;
                    achievement.achievements[i].achievementDone = true;
                }
            }
            SaveSystem.SaveData(gameObject);
        }
        for (int i = 0; i < statsObj.Length; i ++)
        {
            statsObj[i].GetComponent<Text>().text = statsValue[i].ToString();
        }

        //Ads
        if (ad)
        {
            // The flag is cleared right away, so each set asks for one video.
            adsManager.AdsVideo();
            ad = false;
        }

        if (rewardAd)
        {
            for (int i = 0; i < scripts.Length; i++)
            {
                if (scripts[i].gameObject.tag == "HealthSlider")
                {
                    // Revive: the health bar is re-enabled and refilled, with rate reset to
                    // startHealth / 40, e.g. 100 gives 2.5, rather than the / 50 used by StopGame.
                    scripts[i].GetComponent<HealthSlider>().enabled = true;
                    scripts[i].GetComponent<HealthSlider>().over = 0;
                    scripts[i].GetComponent<HealthSlider>().rate = scripts[i].GetComponent<HealthSlider>().startHealth / 40f;
                    scripts[i].GetComponent<HealthSlider>().health = scripts[i].GetComponent<HealthSlider>().startHealth;
                    scripts[i].GetComponent<Slider>().value = scripts[i].GetComponent<HealthSlider>().startHealth;
                }
            }
            rewardAd = false;
        }
    }

    private void StartGame()
    {
        SaveSystem.SaveData(gameObject);
        for (int i = 0; i < scripts.Length; i++)
        {
            scripts[i].enabled = true;
            // started is true from StopGame until Timer ends. During that time each call enables
            // everything except the spawner and health bar. The first call after Timer sets
            // started false enables those two and sets command to 3.
            if (started)
            {
                StartCoroutine("Timer");
                if (scripts[i] == FindObjectOfType<Spawner>())
                {
                    scripts[i].enabled = false;
                }
                if (scripts[i].gameObject.tag == "HealthSlider")
                {
                    scripts[i].GetComponent<HealthSlider>().enabled = false;
                }
            }
            else
            {
                StopCoroutine("Timer");
                if (scripts[i] == FindObjectOfType<Spawner>())
                {
                    scripts[i].enabled = true;
                }
                if (scripts[i].gameObject.tag == "HealthSlider")
                {
                    scripts[i].GetComponent<HealthSlider>().enabled = true;
                }
                command = 3;
            }
        }
    }

    //Timer
    IEnumerator Timer()
    {
        // After timer seconds, the next StartGame call finishes the start.
        yield return new WaitForSeconds(timer);
        started = false;
    }

    private void StopGame()
    {
        SaveSystem.SaveData(gameObject);
        for (int i = 0; i < scripts.Length; i++)
        {
            // The spring's body is made kinematic and its object put back at (0, 0, 0.6), with it
            // and its holder given identity rotation.
            if (scripts[i] == FindObjectOfType<Spring>())
            {
                scripts[i].GetComponent<Spring>().rb.isKinematic = true;
                scripts[i].GetComponent<Transform>().position = new Vector3(0f, 0f, 0.6f);
                scripts[i].GetComponent<Transform>().rotation = Quaternion.identity;
                scripts[i].GetComponent<Spring>().holder.gameObject.transform.rotation = Quaternion.identity;
            }
            if (scripts[i] == FindObjectOfType<Spawner>())
            {
                scripts[i].GetComponent<Spawner>().index = 0;
            }
            if (scripts[i].gameObject.tag == "HealthSlider")
            {
                scripts[i].GetComponent<HealthSlider>().health = scripts[i].GetComponent<HealthSlider>().startHealth;
                scripts[i].GetComponent<HealthSlider>().rate = scripts[i].GetComponent<HealthSlider>().startHealth / 50f;
                scripts[i].GetComponent<HealthSlider>().over = 0;
                scripts[i].GetComponent<Slider>().value = scripts[i].GetComponent<HealthSlider>().startHealth;
            }
            if(scripts[i] == FindObjectOfType<PowerUps>())
            {
                scripts[i].GetComponent<PowerUps>().ResetPower();
            }
            if(scripts[i].gameObject.name == "PowerUp")
            {
                scripts[i].GetComponent<Text>().text = "";
            }
            scripts[i].enabled = false;
        }
        //To destroy all balloons
        GameObject[] gObjects = GameObject.FindGameObjectsWithTag("Balloons");
        foreach(GameObject gObject in gObjects)
        {
            Destroy(gObject);
        }
        //To destroy all birds
        gObjects = GameObject.FindGameObjectsWithTag("Birds");
        foreach (GameObject gObject in gObjects)
        {
            Destroy(gObject);
        }
        //To destroy all throwables
        gObjects = GameObject.FindGameObjectsWithTag("Throwables");
        foreach (GameObject gObject in gObjects)
        {
            Destroy(gObject);
        }
        //To destroy all destory game objects
        gObjects = GameObject.FindGameObjectsWithTag("Destory");
        foreach (GameObject gObject in gObjects)
        {
            Destroy(gObject);
        }
        // started true makes the next StartGame begin with the delayed spawner and health bar.
        score = 0;
        started = true;
        command = 3;
        retry.SetActive(true);
    }


    public void Retry()
    {
        adsManager.AdsRewardedVideo();
        // rewardAd is set here without waiting for the ad, so the next step refills health;
        // HandleAds may write it again when the rewarded video ends.
        rewardAd = true;
        retry.SetActive(false);
        powerUps.ResetPower();
    }

    public void Starts()
    {
        statsValue[4]++;
        command = 2;
    }
    public void Stops()
    {
        command = 1;
    }
}
