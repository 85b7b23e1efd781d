using UnityEngine;

public class Balloon : MonoBehaviour
{
    [HideInInspector]
    public float max;
    public float speed;

    public int points;
    public int bPoints;


    [SerializeField] private GameObject floatingText;
    [SerializeField] private GameObject popUp;


    public int power;
    private GameManager gameManager;
    private HealthSlider healthSlider;
    private PowerUps powerUps;
    private PowerCool powerCool;
    private Achievement achievement;



    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        powerUps = GameObject.FindGameObjectWithTag("GameController").GetComponent<PowerUps>();
        achievement = GameObject.FindGameObjectWithTag("GameController").GetComponent<Achievement>();
        powerCool = GameObject.FindGameObjectWithTag("Power").GetComponent<PowerCool>();
        healthSlider = GameObject.FindGameObjectWithTag("HealthSlider").GetComponent<HealthSlider>();
    }

    /// <summary>
    /// Rise speed is scaled by powerUps.slowed: 1 normally, slowSpeed during slow motion. max is
    /// set by whoever spawns the balloon.
    /// </summary>
    private void FixedUpdate()
    {
        //To increase the height
        transform.Translate(Vector3.up * Time.deltaTime * speed * powerUps.slowed);

        //To destroy the balloons
        if (transform.position.y >= max)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Throwables")
        {
            //To Create the floating text and special material
            //that is image on the balloon pops
            GameObject hand = Instantiate(popUp, transform.position, Quaternion.identity);
            // The burst takes this balloon's own material, so the pop matches the balloon's look.
            hand.GetComponent<ParticleSystemRenderer>().material = gameObject.GetComponent<Renderer>().material;
            GameObject go = Instantiate(floatingText, transform.position + Vector3.up, Quaternion.identity);
            
            // statsValue[2] counts balloons popped and statsValue[1] totals points. The index-4
            // achievement gets the same multiplied points that reach the score.
            gameManager.statsValue[2]++;
            for (int i = 0; i < achievement.achievements.Length; i++)
            {
                if (achievement.achievements[i].index == 1)
                {
                    achievement.achievements[i].done += 1;
                }
                if (!powerUps.scoreMultiplier  && achievement.achievements[i].index == 4)
                {
                    achievement.achievements[i].done += points;
                }
                else if(powerUps.scoreMultiplier && achievement.achievements[i].index == 4)
                {
                    achievement.achievements[i].done += points * powerUps.multiplier;
                }
            }
            //if there is no score multiplier then this will work
            if (!powerUps.scoreMultiplier)
            {
                //To set the points and bPoints
                go.GetComponent<FloatingText>().text = "+" + points.ToString();
                healthSlider.health += bPoints;
                gameManager.score += points;
                gameManager.statsValue[1] += points;
            }

            //if there is score multiplier then this will work
            if (powerUps.scoreMultiplier)
            {
                //To set the points and bPoints according to the multiplier
                powerUps.ScoreMultiplier(points, bPoints, go.GetComponent<FloatingText>());
                gameManager.statsValue[1] += points * powerUps.multiplier;
            }

            //if this balloon is the first index then this should work
            if (power == 1)
            {
                //To Start the Score Multiplier
                powerUps.localSoTimer = powerUps.multiplierTimer;
                powerUps.scoreMultiplier = true;
                // The coroutine is started by name, so it must match PowerUps.Text exactly.
                powerUps.StartCoroutine("Text", powerUps.multiplier + "X SCORE");
                powerCool.AddCooldown(1);
            }

            //if this balloon is the second index then this should work
            if (power == 2)
            {
                //To Start the Slow Motion
                powerUps.localSMTimer = powerUps.slowMotionTimer;
                powerUps.slowMotion = true;
                powerUps.StartCoroutine("Text", "SLOW MOTION");
                powerCool.AddCooldown(2);
            }

            //if this balloon is the third index then this should work
            if (power == 3)
            {
                //To start the Balloon Screen
                powerUps.localBSTimer = powerUps.balloonScreenTimer;
                powerUps.balloonScreen = true;
                powerUps.StartCoroutine("Text", "BALLOON SCREEN");
                //To destroy all balloons before the Balloon Screen
                GameObject[] gObjects = GameObject.FindGameObjectsWithTag("Balloons");
                foreach (GameObject gObject in gObjects)
                {
                    Destroy(gObject);
                }
                powerUps.BalloonScreen();
                powerCool.AddCooldown(3);
            }

            //if this balloon is the fourth index then this should work
            if (power == 4)
            {
                //To Start the Time Stop
                powerUps.localTSimer = powerUps.timerStopTimer;
                powerUps.timerStop = true;
                powerUps.StartCoroutine("Text", "TIMER FREEZE");
                powerUps.TimerStops();
                powerCool.AddCooldown(4);
            }

            //if this balloon is the fifth index then this should work
            if (power == 5)
            {
                //To Start the Fast Rate of Balloon
                powerUps.localFRimer = powerUps.fastRateTimer;
                powerUps.fastRate = true;
                powerUps.StartCoroutine("Text", "BALLOONZA");
                powerUps.FastRate();
                powerCool.AddCooldown(5);
            }
            // Destroyed last so the component's fields stay usable for everything above.
            Destroy(gameObject);
        }
    }
}
