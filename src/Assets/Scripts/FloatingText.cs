/*
 * Drives a short-lived effect object that drifts upward at speed units per second. With a TextMesh
 * it shows the assigned text. With a ParticleSystem it plays its sound when sound is on, then
 * destroys itself once the particles have finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    [SerializeField]
    private float speed;
    [HideInInspector]
    public string text;
    [HideInInspector]
    public ParticleSystem ps;

    [SerializeField]
    private AudioSource audioSource;
    private AudioManager audioManager;

    // Start is called before the first frame update
    void Start()
    {
        // text is copied here only once, so changes made to it after Start are never shown.
        if (GetComponent<TextMesh>())
        {
            GetComponent<TextMesh>().text = text;
        }

        if (GetComponent<ParticleSystem>())
        {
            audioManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<AudioManager>();
            if (audioManager.soundActive)
            {
                audioSource.Play();
            }
            ps = GetComponent<ParticleSystem>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.up * speed * Time.deltaTime);

        if (ps)
        {
            if (!ps.IsAlive())
            {
                Destroy(gameObject);
            }
        }

    }

    void DestoryText()
    {
        Destroy(gameObject);
    }
}
