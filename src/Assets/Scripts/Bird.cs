/*
 * Moves a spawned bird forward until it leaves its bounds, and scores it once when a Throwables
 * collider hits it. A hit spawns floating text, bumps statsValue[3], advances the bird and score
 * achievements, and adds points and health, deferring to PowerUps while the multiplier is active.
 * The bird is then turned over so it falls until destroyed. Movement and animation speed scale by
 * powerUps.slowed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bird : MonoBehaviour
{
    /// <summary>
    /// maxHori holds the left limit in x and the right limit in y, and max is the lowest height
    /// before the bird is destroyed.
    /// </summary>
    [HideInInspector]
    public Vector2 maxHori;
    [HideInInspector]
    public float max;
    public float speed;
    public bool isLeft;

    public int points;
    public int bPoints;

    [SerializeField] private GameObject floatingText;

    private GameManager gameManager;
    private HealthSlider healthSlider;
    private PowerUps powerUps;
    /// <summary>
    /// Set on the first hit; it blocks further scoring and switches FixedUpdate to the falling
    /// motion.
    /// </summary>
    private bool dead;
    private Animator animator;
    private Achievement achievement;
    private AudioManager audioManager;

    [SerializeField] private AudioSource soundHit;
    [SerializeField] private AudioSource sound;

    // Start is called before the first frame update
    void Start()
    {
        dead = false;
        gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        powerUps = GameObject.FindGameObjectWithTag("GameController").GetComponent<PowerUps>();
        achievement = GameObject.FindGameObjectWithTag("GameController").GetComponent<Achievement>();
        audioManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<AudioManager>();
        healthSlider = GameObject.FindGameObjectWithTag("HealthSlider").GetComponent<HealthSlider>();
        animator = GetComponent<Animator>();
        //To Start the bird sound
        if (audioManager.soundActive)
        {
            sound.Play();
        }
    }

    private void FixedUpdate()
    {
        //To increase the position of bird
        if (!dead)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * speed * powerUps.slowed);
            // Reset to normal each step, then overridden below while slow motion is on.
            animator.speed = 1;
        }
        else if (dead)
        {
            // Translate works in local space, and after the hit flip local up points downward, so
            // this drops the bird at 2.5 times its flight speed.
            transform.Translate(Vector3.up * Time.deltaTime * speed * 2.5f * powerUps.slowed);
            animator.SetBool("Dead", true);
        }

        if(!dead && powerUps.slowMotion)
        {
            animator.speed = powerUps.slowed;
        }
        //To destroy the bird
        if (transform.position.x <= maxHori.x || transform.position.x >= maxHori.y || transform.position.y <= max)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The dead check makes a bird count only once, even if more throwables pass through it.
        if (other.gameObject.tag == "Throwables" && !dead)
        {
            //To create floating text
            GameObject go = Instantiate(floatingText, transform.position + Vector3.up, Quaternion.identity);
            gameManager.statsValue[3]++;
            //To play a sound when bird is hit
            if (audioManager.soundActive)
            {
                soundHit.Play();
            }
            // The flight sound stops whether or not sound is enabled.
            sound.Stop();
            for (int i = 0; i < achievement.achievements.Length; i++)
            {
                if (achievement.achievements[i].index == 2)
                {
                    achievement.achievements[i].done += 1;
                }
                // Code 4 counts total score, so it gets points or points times multiplier,
                // matching what statsValue[1] gets below.
                if (!powerUps.scoreMultiplier && achievement.achievements[i].index == 4)
                {
                    achievement.achievements[i].done += points;
                }
                else if (powerUps.scoreMultiplier && achievement.achievements[i].index == 4)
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
            //To Change the direction of the bird
            gameObject.transform.position += new Vector3(0f, 1.5f, 0f);
            // The bird is lifted 1.5 first, and either sign then turns it 180 degrees about its
            // local x axis.
            if (isLeft)
            {
                gameObject.transform.Rotate(Vector3.left, -180);
            }
            else if (!isLeft)
            {
                gameObject.transform.Rotate(Vector3.left, 180);
            }
            dead = true;
        }
    }
}
