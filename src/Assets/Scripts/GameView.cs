/*
 * Moves its object 0.2 units per physics step in local space, in the direction chosen by dir, and
 * any value outside 1 to 4 never moves. It stops for good and sets done once no camera sees its
 * renderer. Spawner derives its spawn ranges from these objects' positions.
 */
using UnityEngine;

public class GameView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("1 == Left \n2 == Right \n3 == Up \n4 == Down")]
    private int dir;
    public bool done;
    private bool moveable;

    void Awake()
    {
        moveable = true;
        done = false;
    }

    void FixedUpdate()
    {
        if (moveable)
        {
            if(dir == 1)
            {
                transform.Translate(Vector3.left * 0.2f);
                return;
            }else if(dir == 2)
            {
                transform.Translate(Vector3.right * 0.2f);
                return;
            }
            else if (dir == 3)
            {
                transform.Translate(Vector3.up * 0.2f);
                return;
            }
            else if (dir == 4)
            {
                transform.Translate(Vector3.down * 0.2f);
                return;
            }
        }
    }

    void OnBecameInvisible()
    {
        moveable = false;
        done = true;
    }
}
