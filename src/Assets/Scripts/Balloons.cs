/*
 * Serializable settings for one balloon type in a difficulty, including its power-up code and
 * probability value.
 */
using UnityEngine;

[System.Serializable]
public class Balloons
{
    public GameObject balloon;
    public float speed;
    public int points;
    public int bPoints;
    [Tooltip("1 == Score Multipler \n2 == SlowMotion \n3 == Balloons Screen\n4 == Timer Stop\n5 == Balloons Fast Rate")]
    public int powerUps;
    public Material mat;
    public int probability;
}
