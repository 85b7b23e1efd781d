/*
 * Shows one power-up's remaining time as an Image fill, using powerIndex codes 1 to 5, which match
 * Balloon's power values. Fill is remaining time over total time, e.g. localSMTimer 2.5 of
 * slowMotionTimer 5 gives 0.5. Any other index leaves the fill untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoolDown : MonoBehaviour
{
    /// <summary>
    /// 1 multiplier, 2 slow motion, 3 balloon screen, 4 timer stop, 5 fast rate.
    /// </summary>
    public int powerIndex;
    private Image img;
    private PowerUps powerUps;
    // Start is called before the first frame update
    void Start()
    {
        powerUps = GameObject.FindGameObjectWithTag("GameController").GetComponent<PowerUps>();
        img = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (powerIndex == 1)
        {
            img.fillAmount = powerUps.localSoTimer / powerUps.multiplierTimer;
        }
        else if (powerIndex == 2)
        {
            img.fillAmount = powerUps.localSMTimer / powerUps.slowMotionTimer;
        }
        else if (powerIndex == 3)
        {
            img.fillAmount = powerUps.localBSTimer / powerUps.balloonScreenTimer;
        }
        else if (powerIndex == 4)
        {
            img.fillAmount = powerUps.localTSimer / powerUps.timerStopTimer;
        }
        else if (powerIndex == 5)
        {
            img.fillAmount = powerUps.localFRimer / powerUps.fastRateTimer;
        }
    }
}
