/*
 * Keeps on-screen cooldown indicators for active power-ups, at most one per power index, as
 * children of this object. The indices match those PowerUps passes: 1 multiplier, 2 slow motion, 3
 * balloon screen, 4 timer stop, 5 fast rate.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerCool : MonoBehaviour
{

    [Header("PowerUpsCoolDown")]
    [SerializeField]
    private GameObject multiplierCooldown;
    [SerializeField]
    private GameObject fastRateCooldown;
    [SerializeField]
    private GameObject slowMotionCooldown;
    [SerializeField]
    private GameObject timerCooldown;
    [SerializeField]
    private GameObject balloonScreenCooldown;

    [SerializeField]
    private List<GameObject> powerActive;

    public void AddCooldown(int pIndex)
    {

        // An indicator already present for this index is not duplicated, so picking up a running
        // power again adds nothing here.
        if(powerActive != null)
        {
            for (int i = 0; i < powerActive.Count; i++)
            {
                if (powerActive[i].GetComponentInChildren<CoolDown>().powerIndex == pIndex)
                {
                    return;
                }
            }
        }

        // The index order here differs from the field order above: 2 is slow motion and 5 is fast
        // rate.
        GameObject temp = multiplierCooldown;

        if (pIndex == 1)
        {
            temp = Instantiate(multiplierCooldown, transform);
        }else if(pIndex == 2)
        {
            temp = Instantiate(slowMotionCooldown, transform);
        }else if(pIndex == 3)
        {
            temp = Instantiate(balloonScreenCooldown, transform);
        }else if(pIndex == 4)
        {
            temp = Instantiate(timerCooldown, transform);
        }else if(pIndex == 5)
        {
            temp = Instantiate(fastRateCooldown, transform);
        }

        powerActive.Add(temp);
    }

    public void DestoryCool(int pIndex)
    {
        for (int i = 0; i < powerActive.Count; i++)
        {
            // Indicators are matched through the CoolDown component on the instance or its
            // children.
            if (powerActive[i].GetComponentInChildren<CoolDown>().powerIndex == pIndex)
            {
                Destroy(powerActive[i]);
                powerActive.Remove(powerActive[i]);
            }
        }
    }
}
