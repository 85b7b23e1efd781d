/*
 * Serializable difficulty stage: balloon and bird types with spawn timers.
 */
using UnityEngine;

[System.Serializable]
public class Difficulties
{
    public int index;
    public int score;
    public Balloons[] balloons;
    public float bloonTimer;
    public Birds[] birds;
    public float birdTimer;
}
