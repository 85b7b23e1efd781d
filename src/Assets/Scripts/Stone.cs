/*
 * StoneThrown applies a one-off launch impulse, and the stone destroys itself once it drops to y ≤
 * −50.
 */
using UnityEngine;

public class Stone : MonoBehaviour
{
    void Update()
    {
        if(transform.position.y <= -50)
        {
            Destroy(gameObject);
        }
    }

    public void StoneThrown(Vector3 strength)
    {
        transform.GetComponent<Rigidbody>().AddForce(strength, ForceMode.Impulse);
    }
}
