/*
 * Drains a health bar at rate per second and ends the round when it empties. Health is capped at
 * startHealth and an Alert animator flag is raised in the last quarter. At zero, the game-over
 * canvas opens once, showing score and high score, and this component disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthSlider : MonoBehaviour
{
    private Slider slider;
    private Animator animator;
    private GameStage gameStage;
    private GameManager gameManager;
    private int goCount;

    [SerializeField]
    private GameObject overCanvas;
    [HideInInspector]
    public int over;

    [Header("Bar Variables")]
    public float startHealth;
    public float rate;
    public float health;

    void Awake()
    {
        slider = GetComponent<Slider>();
        animator = GetComponentInChildren<Animator>();
        gameStage = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameStage>();
        gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        slider.maxValue = startHealth;
        health = startHealth;   
    }

    // Update is called once per frame
    void Update()
    {
        health -= rate * Time.deltaTime;
        slider.value = health;

        // Pickups can push health above startHealth, and it is clamped only here, after the slider
        // write.
        if(health > startHealth)
        {
            health = startHealth;
        }

        // Example with startHealth 100: Alert is on for health in (0, 25] and off above 25 or at
        // zero.
        if(health > 0.25f * startHealth || health <= 0)
        {
            animator.SetBool("Alert", false);
        }else if(health <= 0.25f * startHealth)
        {
            animator.SetBool("Alert", true);
        }

        if (health <= 0)
        {
            health = 0;

            // over goes 0 → 1 → 2, and at 2 neither block runs. A caller must reset over to 0 and
            // re-enable this component before another game over is handled.
            if (over == 0)
            {
                over = 1;
            }

            if (over == 1)
            {
                animator.SetBool("Alert", false);
                over = 2;

                if (gameManager.retry.activeSelf)
                {
                    // goCount persists across rounds. Every second game over counted while retry
                    // is active sets gameManager.ad and restarts the count.
                    goCount++;
                }

                if(goCount >= 2)
                {
                    gameManager.ad = true;
                    goCount = 0;
                }

                gameStage.Panel(overCanvas);
               overCanvas.transform.Find("Black BG").GetComponentInChildren<Animator>().Play("BlackBGFade");
               overCanvas.transform.Find("GameOverPanel").GetComponentInChildren<Animator>().Play("Panel Pop Open");
               overCanvas.transform.Find("GameOverPanel").Find("High Score").Find("Value").GetComponent<Text>().text = gameManager.highScore.ToString();
               overCanvas.transform.Find("GameOverPanel").Find("Score").Find("Value").GetComponent<Text>().text = gameManager.score.ToString();
                enabled = false;
            }
        }
    }
}
