/*
 * Spawns balloons and birds by weighted random choice from the current difficulty tier. Awake
 * sorts the tiers by index and each tier's lists by probability. Start derives spawn ranges from
 * four GameView positions: elements 0 and 1 for the horizontal edges, 2 and 3 for the vertical
 * ones. Update moves to the next tier once the score reaches its threshold and keeps one timer
 * each for balloons and birds. Regular spawning pauses during PowerUps' balloon screen, waits
 * stretch under slow motion, and fast rate swaps in the bloon balloon. PowerUps also edits the
 * tiers' timers in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{

    //The varaibles for my game difficulties
    public Difficulties[] difficulties;



    //The Balloon Spawn Script
    [Header("Balloons")]
    public bool canSpawnBloons;
    public Vector2 bloonX;
    public Vector2 bloonY;
    public Vector2 bloonZ;
    public Material[] loonsMaterial;
    public Balloons bloon;
    private bool spawnBalloon;

    //The Bird Spawn Script
    [Space]
    [Header("Birds")]
    public bool canSpawnBird;
    public Vector2 birdX;
    public Vector2 birdY;
    public Vector2 birdZ;
    public Material[] birdsMaterial;
    private bool spawnBirds;
    private bool isleft;
    private PowerUps powerUps;
    private GameManager gameManager;

    public int index;

    [SerializeField]
    public GameView[] gameView;
    private bool gotView;

    void Awake()
    {
        //Sorting all the difficulties by their index
        for(int i = 0; i < difficulties.Length; i++)
        {
            for(int j = 1; j < difficulties.Length; j++)
            {
                // Adjacent-swap sort, ascending by index. Because equal indices also swap, tiers
                // sharing an index may end up in either order.
                if (difficulties[j].index <= difficulties[j - 1].index)
                {
                    Difficulties temp = difficulties[j];
                    difficulties[j] = difficulties[j - 1];
                    difficulties[j - 1] = temp;
                }
            }
        }

        //Sorting all the balloons by their probability ammount
        for (int i = 0; i < difficulties.Length; i++)
        {
            for(int j = 0; j < difficulties[i].balloons.Length; j++)
            {
                for(int k = 1; k < difficulties[i].balloons.Length; k++)
                {
                    // Ascending by probability. Ties keep their order, since only a strict
                    // less-than swaps.
                    if(difficulties[i].balloons[k].probability < difficulties[i].balloons[k - 1].probability)
                    {
                        Balloons temp = difficulties[i].balloons[k];
                        difficulties[i].balloons[k] = difficulties[i].balloons[k - 1];
                        difficulties[i].balloons[k - 1] = temp;
                    }
                }
            }
        }

        //Sorting all the Birds by their probability ammount
        for (int i = 0; i < difficulties.Length; i++)
        {
            for (int j = 0; j < difficulties[i].birds.Length; j++)
            {
                for (int k = 1; k < difficulties[i].birds.Length; k++)
                {
                    if (difficulties[i].birds[k].probability < difficulties[i].birds[k - 1].probability)
                    {
                        Birds temp = difficulties[i].birds[k];
                        difficulties[i].birds[k] = difficulties[i].birds[k - 1];
                        difficulties[i].birds[k - 1] = temp;
                    }
                }
            }
        }
    }

    private void Start()
    {
        powerUps = GameObject.FindGameObjectWithTag("GameController").GetComponent<PowerUps>();
        gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();

        index = 0;

        if (!gotView)
        {
            for (int i = 0; i < gameView.Length; i++)
            {
                if (gameView[i].done)
                {
                    gotView = true;
                }
                else
                {
                    gotView = false;
                }
            }
        }

        // Balloons spawn between the two side views, 0.7 units in from each, and 3.5 to 5 units
        // below gameView[3]. bloonZ and birdZ keep their inspector values.
        bloonX = new Vector2(gameView[0].transform.position.x + 0.7f, gameView[1].transform.position.x - 0.7f);
        bloonY = new Vector2(gameView[3].transform.position.y - 5, gameView[3].transform.position.y - 3.5f);

        // Example: gameView[2] at y 10 and gameView[3] at y −10 on the same x give an offset of 4.
        // Birds then spawn between y 6 and 4, and 1.75 to 2.5 units past gameView[1] in x.
        // Vector2.Distance uses only x and y.
        float offset = Vector2.Distance(gameView[2].transform.position, gameView[3].transform.position) * 0.2f;

        birdX = new Vector2(gameView[1].transform.position.x + 1.75f, gameView[1].transform.position.x + 2.5f);
        birdY = new Vector2(gameView[2].transform.position.y - offset, gameView[2].transform.position.y - offset - 2);
    }

    // Update is called once per frame
    void Update()
    {

        // Only the next tier's score is checked, so the index climbs at most one tier per frame
        // even after a big score jump.
        if (index < difficulties.Length - 1 &&gameManager.score >= difficulties[index + 1].score)
        {
            index += 1;
        }

        if (!powerUps.balloonScreen)
        {
            if (canSpawnBloons)
            {
                // A new BalloonTimer starts every frame until one of them sets spawnBalloon.
                // StopCoroutine by name then stops every timer still running before the spawn, so
                // spawns come about one interval apart. Timers already running finish during
                // balloon screen, so a spawn can follow right after it ends.
                if (spawnBalloon)
                {
                    StopCoroutine("BalloonTimer");
                    SpawnBalloon();
                }
                else
                {
                    StartCoroutine("BalloonTimer");
                }
            }

            if (canSpawnBird)
            {
                if (spawnBirds)
                {
                    StopCoroutine("BirdTimer");
                    SpawnBird();
                }
                else
                {
                    StartCoroutine("BirdTimer");
                }
            }
        }
    }

    //Spawn Ballons
    void SpawnBalloon()
    {

        spawnBalloon = false;

        int randMat;
        int possType = 0;

        //Keep track of all the possiblities for random ranges
        foreach (Balloons balloon in difficulties[index].balloons)
        {
            possType += balloon.probability;
        }

        //A script to spawn balloons, changes randomly to a balloon in the spawner script
        if (powerUps.fastRate)
        {
            // During fast rate the weighted pick is skipped, and every balloon uses the bloon
            // configuration with a random material.
            randMat = Random.Range(0, loonsMaterial.Length);
            Vector3 spawn = new Vector3(Random.Range(bloonX.x, bloonX.y), Random.Range(bloonY.x, bloonY.y), Random.Range(bloonZ.x, bloonZ.y));
            GameObject t = Instantiate(bloon.balloon, spawn, Quaternion.identity);

            t.GetComponent<Balloon>().speed = bloon.speed;
            t.GetComponent<Balloon>().points = bloon.points;
            t.GetComponent<Balloon>().bPoints = bloon.bPoints;
            t.GetComponent<Balloon>().power = bloon.powerUps;
            t.GetComponent<Balloon>().max = gameView[2].transform.position.y + 5;

            t.GetComponent<Renderer>().material = loonsMaterial[randMat];
            return;
        }

        for (int i = 0; i < difficulties[index].balloons.Length; i++)
        {
            // Each pass draws from the weight still unclaimed and drops entry i's weight when
            // passed over, giving each entry its share of the total. Example with weights 1, 3, 6:
            // total 10, first hits on 0 of 0–9 (10%), else 3 of 0–8 (30% overall), else Range(0,
            // 6) < 6 always hits (60%). Integer Random.Range excludes its upper bound, and if all
            // weights are 0 nothing spawns.
            if (Random.Range(0, possType) < difficulties[index].balloons[i].probability)
            {
                randMat = Random.Range(0, loonsMaterial.Length);
                Vector3 spawn = new Vector3(Random.Range(bloonX.x, bloonX.y), Random.Range(bloonY.x, bloonY.y), Random.Range(bloonZ.x, bloonZ.y));
                GameObject temp = Instantiate(difficulties[index].balloons[i].balloon, spawn, Quaternion.identity);

                temp.GetComponent<Balloon>().speed = difficulties[index].balloons[i].speed;
                temp.GetComponent<Balloon>().points = difficulties[index].balloons[i].points;
                temp.GetComponent<Balloon>().bPoints = difficulties[index].balloons[i].bPoints;
                temp.GetComponent<Balloon>().power = difficulties[index].balloons[i].powerUps;
                temp.GetComponent<Balloon>().max = gameView[2].transform.position.y + 5;

                // Ordinary balloons (powerUps 0) get a random material, and power-up balloons keep
                // their configured one.
                if(difficulties[index].balloons[i].powerUps == 0)
                {
                    temp.GetComponent<Renderer>().material = loonsMaterial[randMat];
                    break;
                }
                else
                {
                    temp.GetComponent<Renderer>().material = difficulties[index].balloons[i].mat;
                    break;
                }
            }
            possType -= difficulties[index].balloons[i].probability;
        }
    }

    //Script to spawn birds
    void SpawnBird()
    {
        spawnBirds = false;

        Vector3 spawn;
        GameObject temp;
        int randMat;
        int possType = 0;

        //Keep track of all the possiblities for random ranges
        foreach (Birds bird in difficulties[index].birds)
        {
            possType += bird.probability;
        }

        //A script to spawn birds, changes randomly to a bird in the spawner script
        for (int i = 0; i < difficulties[index].birds.Length; i++)
        {
            if (Random.Range(0, possType) < difficulties[index].birds[i].probability)
            {
                if (Random.Range(0, 2) == 0)
                {
                    isleft = true;
                }
                else
                {
                    isleft = false;
                }

                randMat = Random.Range(0, birdsMaterial.Length);

                if (isleft)
                {
                    // Left-side birds negate the x range, mirroring it across x = 0, and turn +90°
                    // about the up axis. Right-side birds turn −90°.
                    spawn = new Vector3(-1 * Random.Range(birdX.x, birdX.y), Random.Range(birdY.x, birdY.y), Random.Range(birdZ.x, birdZ.y));
                    temp = Instantiate(difficulties[index].birds[i].bird, spawn, Quaternion.identity);
                    temp.transform.Rotate(Vector3.up, 90);
                }
                else
                {
                    spawn = new Vector3(Random.Range(birdX.x, birdX.y), Random.Range(birdY.x, birdY.y), Random.Range(birdZ.x, birdZ.y));
                    temp = Instantiate(difficulties[index].birds[i].bird, spawn, Quaternion.identity);
                    temp.transform.Rotate(Vector3.up, -90);
                }

                temp.GetComponent<Bird>().isLeft = isleft;
                temp.GetComponent<Bird>().speed = difficulties[index].birds[i].speed;
                temp.GetComponent<Bird>().points = difficulties[index].birds[i].points;
                temp.GetComponent<Bird>().bPoints = difficulties[index].birds[i].bPoints;
                // max lies 3 units below gameView[3], and maxHori reaches 3 units past each side
                // view.
                temp.GetComponent<Bird>().max = gameView[3].transform.position.y - 3;
                temp.GetComponent<Bird>().maxHori = new Vector2(gameView[0].transform.position.x - 3, gameView[1].transform.position.x + 3);

                // The bird prefab needs a child "Symétrie" holding a child "Cube", or Find returns
                // null and this line throws.
                temp.transform.Find("Symétrie").transform.Find("Cube").GetComponent<Renderer>().material = birdsMaterial[randMat];
                break;
            }
            possType -= difficulties[index].birds[i].probability;
        }
    }

    //Timer Coroutine for balloons

    IEnumerator BalloonTimer()
    {

        // The branch matters because at slowed 1 the formula would give 2t rather than t. Example:
        // slowed 0.5 with a timer of 2 waits 2 × 0.5 + 2 = 3 s.
        if (powerUps.slowed == 1)
        {
            yield return new WaitForSeconds(difficulties[index].bloonTimer);
        }
        else
        {
            yield return new WaitForSeconds(difficulties[index].bloonTimer * powerUps.slowed + difficulties[index].bloonTimer);
        }
        spawnBalloon = true;
    }

    //Timer Coroutine for birds

    IEnumerator BirdTimer()
    {

        if (powerUps.slowed == 1)
        {
            yield return new WaitForSeconds(difficulties[index].birdTimer);
        }
        else
        { 
            // Same stretch as the balloon timer, applied to a birdTimer that PowerUps may already
            // have scaled when slow motion began.
            yield return new WaitForSeconds(difficulties[index].birdTimer * powerUps.slowed + difficulties[index].birdTimer);
        }
        spawnBirds = true;
    }
}
