/*
 * Drives the slingshot from the mouse or the first touch. Pressing on the object tagged Player
 * grabs the spring, and dragging moves this object under the pointer while turning it and holder.
 * Releasing hands the spring back to Spring. spring.damp doubles as the grab state, 3 while held
 * and 0 after release, and each branch checks it so presses that missed the Player are ignored.
 * SpawnStone creates the projectile and passes on the strength it is given.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Controls : MonoBehaviour
{
    /// <summary>
    /// Projectile prefab spawned by SpawnStone; stone below is only the visual shown while pulling.
    /// </summary>
    public GameObject stones;

    [HideInInspector]
    public bool canSpawn;
    /// <summary>
    /// Depth from the camera at which the pointer position is placed while dragging.
    /// </summary>
    [SerializeField] private float distance;
    [SerializeField] private GameObject holder;
    [SerializeField] private GameObject stone;

    private Spring spring;
    private Vector3 lookDir;
    private PowerUps powerUps;
    private AudioManager audioManager;
    private HealthSlider healthSlider;
    [SerializeField] private AudioSource stretch;
    [SerializeField] private AudioSource release;

    // Start is called before the first frame update
    void Start()
    {
        spring = GetComponent<Spring>();
        powerUps = GameObject.FindGameObjectWithTag("GameController").GetComponent<PowerUps>();
        audioManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<AudioManager>();
        canSpawn = false;

        stone.SetActive(false);
    }

    Vector2 start, end;
    /// <summary>
    /// Seconds since the last grab, grown every frame; together with start and end it tells a tap
    /// from a pull.
    /// </summary>
    float cool = 0f;
    private void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        //To Detect GetMouseDown and split the spring component
        cool += Time.deltaTime;
        RaycastHit hit;
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit) && hit.transform.tag == "Player")
        {
            start = Input.mousePosition;
            cool = 0f;
            if (audioManager.soundActive)
            {
                stretch.Play();
            }
            stone.SetActive(true);
            canSpawn = true;
            spring.damp = 3;
            // Stopping Spring's Timer coroutine and making the body kinematic keeps physics from
            // moving it while the pointer controls its position.
            spring.StopCoroutine("Timer");
            spring.rb.isKinematic = true;
        }

        //To Detect GetMouseButton
        if (Input.GetMouseButton(0) && spring.damp == 3)
        {
            //To move the holder and player along the direction
            lookDir = holder.transform.position - transform.position;
            // Zeroing y keeps both rotations level, so they turn only about the vertical axis.
            lookDir.y = 0f;
            holder.transform.rotation = Quaternion.LookRotation(lookDir);
            transform.rotation = Quaternion.LookRotation(lookDir);

            //To move the player, if spring is damp
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance));
        }

        //To Detect GetMouseButtonUp
        if (Input.GetMouseButtonUp(0))
        {
            end = Input.mousePosition;
            if (spring.damp == 3)
            {
                // A release within 3 pixels of the press and within 0.25 s counts as a tap and
                // clears canSpawn, e.g. a 2-pixel click lasting 0.1 s.
                if (Vector2.Distance(start, end) <= 3 && cool <= 0.25f)
                {
                    canSpawn = false;
                }
                // Rubber is called while damp is still 3, before the body is handed back to
                // physics.
                spring.Rubber();
                spring.damp = 0;
                spring.rb.isKinematic = false;
                stone.SetActive(false);
                if (audioManager.soundActive)
                {
                    release.Play();
                }
            }
        }

        //For Mobile
        //Spring full extended
        if(Input.touchCount > 0)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Began && Physics.Raycast(ray, out hit) && hit.transform.tag == "Player")
            {
                start = Input.GetTouch(0).position;
                cool = 0f;
                if (audioManager.soundActive)
                {
                    stretch.Play();
                }
                stone.SetActive(true);
                canSpawn = true;
                spring.damp = 3;
                spring.StopCoroutine("Timer");
                spring.rb.isKinematic = true;
            }
        }

        //Stretching The Spring
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved && spring.damp == 3)
            {
                //To move the holder and player along the direction
                lookDir = holder.transform.position - transform.position;
                lookDir.y = 0f;
                holder.transform.rotation = Quaternion.LookRotation(lookDir);
                transform.rotation = Quaternion.LookRotation(lookDir);

                //To move the player, if spring is damp
                transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance));
            }
        }

        //Realease The Spring
        if (Input.touchCount > 0)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // end comes from the touch position, so the same 3-pixel tap test applies.
                end = Input.GetTouch(0).position;
                if (spring.damp == 3)
                {
                    if (Vector2.Distance(start, end) <= 3 && cool <= 0.25f)
                    {
                        canSpawn = false;
                    }
                    spring.Rubber();
                    spring.damp = 0;
                    spring.rb.isKinematic = false;
                    stone.SetActive(false);
                    if (audioManager.soundActive)
                    {
                        release.Play();
                    }
                }
            }
        }
    }

    public void SpawnStone(Vector3 strength)
    {
        // The stone starts at this object's current position with identity rotation, and
        // StoneThrown receives the strength unchanged.
        GameObject hand = Instantiate(stones, transform.position, Quaternion.identity);
        hand.GetComponent<Stone>().StoneThrown(strength);
    }
}
