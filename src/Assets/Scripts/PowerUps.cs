/*
 * Runs the five timed power-ups and applies their effects to other components. Each power has a
 * public flag that starts it and a local countdown that FixedUpdate drains. On expiry the flag
 * clears, the countdown refills, any changed value is restored, and PowerCool removes the matching
 * indicator. Effects that change another component's value first store the original, and the
 * difficulty index where needed, so they can put it back. ResetPower clears all five powers and
 * their indicators and restores the changed spawn timers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerUps : MonoBehaviour
{
    [SerializeField]
    private Text powerUpText;
    [SerializeField]
    private PowerCool powerCool;

    //Vars for power ups
    [Header("Score Multiplier")]
    public bool scoreMultiplier;
    public int multiplierTimer;
    public int multiplier;
    [HideInInspector]
    public float localSoTimer;

    [Header("Slow Motion")]
    public bool slowMotion;
    public int slowMotionTimer;
    public float slowSpeed;
    [HideInInspector]
    public float localSMTimer;
    [HideInInspector]
    public float slowed;
    private float birdRate;
    private int birdIndex;

    [Header("Balloon Screen")]
    public bool balloonScreen;
    public int balloonScreenTimer;
    [SerializeField]
    private Balloons balloons;
    [SerializeField]
    private float timegap;
    [HideInInspector]
    public float localBSTimer;

    [Header("Timer Stop")]
    public bool timerStop;
    public int timerStopTimer;
    [HideInInspector]
    public float localTSimer;
    private float timerRate;

    [Header("Balloon Fast Rate")]
    public bool fastRate;
    public int fastRateTimer;
    public float spawnRate;
    [HideInInspector]
    public float localFRimer;
    private float localSpawnRate;
    private int spawnIndex;

    private GameManager gameManager;
    private Spawner spawner;
    private HealthSlider healthSlider;

    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        spawner = GameObject.FindGameObjectWithTag("GameController").GetComponent<Spawner>();
        healthSlider = GameObject.FindGameObjectWithTag("HealthSlider").GetComponent<HealthSlider>();

        localSMTimer = slowMotionTimer;
        localTSimer = timerStopTimer;
        localSoTimer = multiplierTimer;
        localBSTimer = balloonScreenTimer;
        localFRimer = fastRateTimer;

        scoreMultiplier = false;
        slowMotion = false;
        balloonScreen = false;
        timerStop = false;
        fastRate = false;
    }

    void FixedUpdate()
    {
        #region Multiplier
        if (scoreMultiplier)
        {
            // Scaled by slowed, so slow motion stretches this countdown: with slowed 0.5, a 10 s
            // multiplier lasts 20 s.
            localSoTimer -= Time.deltaTime * slowed;
        }

        if (localSoTimer <= 0)
        {
            scoreMultiplier = false;
            localSoTimer = multiplierTimer;
            powerCool.DestoryCool(1);
        }
        #endregion

        #region SlowMotion
        if (slowMotion)
        {
            // Slow motion's own countdown is not multiplied by slowed, so it does not stretch
            // itself.
            localSMTimer -= Time.deltaTime;

            //To slow the bird timer once, as the slow motion starts
            if (slowed == 1)
            {
                // slowed is still 1 only on the first step after activation, because
                // SlowMotionEnable runs later in this same step. The original birdTimer and tier
                // index are saved so the restore reaches the changed tier even if Spawner.index
                // has moved on.
                birdRate = spawner.difficulties[spawner.index].birdTimer;
                birdIndex = spawner.index;
                // Example: slowSpeed 0.02 gives a factor of 2, so a birdTimer of 3 becomes 6.
                spawner.difficulties[spawner.index].birdTimer *= (slowSpeed * 100f);
            }
        }

        if (localSMTimer <= 0)
        {
            slowMotion = false; 
            spawner.difficulties[birdIndex].birdTimer = birdRate;
            SlowMotionDisable();
            localSMTimer = slowMotionTimer;
            powerCool.DestoryCool(2);
        }

        if (slowMotion)
        {
            SlowMotionEnable();
        }
        else
        {
            SlowMotionDisable();
        }
        #endregion

        #region BalloonScreen
        if (balloonScreen)
        {
            localBSTimer -= Time.deltaTime * slowed;
        }

        if (localBSTimer <= 0)
        {
            balloonScreen = false;
            localBSTimer = balloonScreenTimer;
            powerCool.DestoryCool(3);
        }
        #endregion

        #region TimerStop
        if (timerStop)
        {
            localTSimer -= Time.deltaTime * slowed;
        }

        if (localTSimer <= 0)
        {
            timerStop = false;
            healthSlider.rate = timerRate;
            localTSimer = timerStopTimer;
            powerCool.DestoryCool(4);
        }
        #endregion

        #region FastRate
        
        if (fastRate)
        {
            localFRimer -= Time.deltaTime * slowed;
        }

        if (localFRimer <= 0)
        {
            fastRate = false;
            // Restores the interval saved by FastRate into the tier it changed, not the current
            // one.
            spawner.difficulties[spawnIndex].bloonTimer = localSpawnRate;
            localFRimer = fastRateTimer;
            powerCool.DestoryCool(5);
        }
        #endregion

    }

    #region PowerUps
    //Score Multiplier

    public void ScoreMultiplier(int points, int bPoints, FloatingText text)
    {
        // Example: points 10 and multiplier 2 show "+20" and add 20 to score. Health gains bPoints
        // × 2, which HealthSlider then caps at startHealth.
        text.text = "+" + (points * multiplier).ToString();
        healthSlider.health += bPoints * multiplier;
        gameManager.score += points * multiplier;
    }

    //Slow Motion

    public void SlowMotionEnable()
    {
        // slowSpeed becomes the factor for the other countdowns and Spawner's waits, and
        // SlowMotionDisable sets it back to 1.
        slowed = slowSpeed;
    }

    public void SlowMotionDisable()
    {
        slowed = 1;
    }

    //Balloon Screen
    IEnumerator SlowMo()
    {
        yield return new WaitForSeconds(timegap);
        BalloonScreen();
    }


    public void BalloonScreen()
    {
        // Each call spawns one balloon and schedules the next call timegap seconds later via
        // BalloonTimeGap. So one call starts a chain that stops at the first call that finds
        // balloonScreen false, and calling again mid-chain starts a second chain. Spawner holds
        // its regular spawns while the flag is set.
        if (balloonScreen)
        {
            //To spawn a balloon of the balloon screen where the spawner spawns its balloons
            Vector3 spawn = new Vector3(Random.Range(spawner.bloonX.x, spawner.bloonX.y), Random.Range(spawner.bloonY.x, spawner.bloonY.y), Random.Range(spawner.bloonZ.x, spawner.bloonZ.y));
            GameObject temp = Instantiate(balloons.balloon, spawn, Quaternion.identity);

            temp.GetComponent<Balloon>().speed = balloons.speed;
            temp.GetComponent<Balloon>().points = balloons.points;
            temp.GetComponent<Balloon>().bPoints = balloons.bPoints;
            temp.GetComponent<Balloon>().power = balloons.powerUps;
            temp.GetComponent<Balloon>().max = spawner.gameView[2].transform.position.y + 5;
            temp.GetComponent<Renderer>().material = balloons.mat;

            StartCoroutine("BalloonTimeGap");
        }
    }

    IEnumerator BalloonTimeGap()
    {
        yield return new WaitForSeconds(timegap);
        BalloonScreen();
    }


    //Timer Stop

    public void TimerStops()
    {
        // A rate of 0 means the timer is already stopped, so skipping the save keeps the original
        // rate rather than overwriting it with 0.
        if(healthSlider.rate != 0)
        {
            timerRate = healthSlider.rate;
        }
        healthSlider.rate = 0;
    }

    //Fast Rate

    public void FastRate()
    {
        // Same guard: if the interval already equals spawnRate, saving it would lose the original.
        // The index is saved so the restore targets this tier.
        if(spawner.difficulties[spawner.index].bloonTimer != spawnRate)
        {
            localSpawnRate = spawner.difficulties[spawner.index].bloonTimer;
            spawnIndex = spawner.index;
        }
        spawner.difficulties[spawner.index].bloonTimer = spawnRate;
    }
    #endregion

    /// <summary>
    /// Show stays true for a single frame, so the animator sees it like a trigger. This method must
    /// be run with StartCoroutine.
    /// </summary>
    public IEnumerator Text(string powerUpName)
    {
        powerUpText.text = powerUpName;
        powerUpText.GetComponent<Animator>().SetBool("Show", true);
        yield return new WaitForEndOfFrame();
        powerUpText.GetComponent<Animator>().SetBool("Show", false);
    }

    public void ResetPower()
    {
        //To give back the timers that the slow motion and the balloonza changed
        if (slowMotion && slowed != 1)
        {
            // The bird timer changes only once the first slow-motion step has run, which is when
            // slowed left 1. Before that there is nothing to restore.
            spawner.difficulties[birdIndex].birdTimer = birdRate;
        }
        if (fastRate)
        {
            spawner.difficulties[spawnIndex].bloonTimer = localSpawnRate;
        }
        localSMTimer = slowMotionTimer;
        localTSimer = timerStopTimer;
        localSoTimer = multiplierTimer;
        localBSTimer = balloonScreenTimer;
        localFRimer = fastRateTimer;

        scoreMultiplier = false;
        slowMotion = false;
        balloonScreen = false;
        timerStop = false;
        fastRate = false;

        // A running balloon-screen chain ends at its next call, since balloonScreen is now false.
        powerCool.DestoryCool(1);
        powerCool.DestoryCool(2);
        powerCool.DestoryCool(3);
        powerCool.DestoryCool(4);
        powerCool.DestoryCool(5);

        slowed = 1;
    }
}
