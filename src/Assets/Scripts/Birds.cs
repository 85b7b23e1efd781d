/*
 * Serializable per-type bird settings listed in a difficulty.
 */
using UnityEngine;

[System.Serializable]
public class Birds
{
    public GameObject bird;
    public float speed;
    public int points;
    public int bPoints;
    public int probability;
}
