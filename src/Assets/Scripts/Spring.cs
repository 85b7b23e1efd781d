/*
 * Holds this body between the holder's H_Left and H_Right points with two spring joints and
 * detects the release. damp tracks the phase: 0 before launch, 1 after launch with damped springs,
 * 2 once speed falls to 1 or less. In phase 2 the springs lose their damper and the body turns
 * kinematic after timer seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spring : MonoBehaviour
{
    [SerializeField]
    private List<SpringJoint> springJoints;
    public GameObject holder;
    private Transform holderLeft;
    private Transform holderRight;

    [Header("Spring Variable")]
    [SerializeField]
    private float strength,damper;
    [Space]
    [SerializeField]
    private float timer;

    [HideInInspector]
    public Rigidbody rb;
    [HideInInspector]
    public int damp;

    private Controls controls;


    [HideInInspector]
    public Vector3 previousVel;

    void Start()
    {
        damp = 0;
        rb = GetComponent<Rigidbody>();
        controls = GetComponent<Controls>();
        holderLeft = holder.transform.Find("H_Left").gameObject.transform;
        holderRight = holder.transform.Find("H_Right").gameObject.transform;
        Rubber();
    }

    void FixedUpdate()
    {
        // The first physics step slower than the one before counts as the release, and the stone
        // receives the velocity from before that drop.
        if (previousVel.magnitude > rb.velocity.magnitude && damp == 0 && controls.canSpawn)
        {
            holder.transform.rotation = Quaternion.identity;
            transform.rotation = Quaternion.identity;
            controls.canSpawn = false;
            controls.SpawnStone(previousVel);
            damp = 1;
            Rubber();
        }
        if (rb.velocity.magnitude <= 1 && damp == 1)
        {
            StartCoroutine("Timer");
            damp = 2;
            Rubber();
        }
        // Must stay last so the next step compares against this step's velocity.
        previousVel = rb.velocity;
    }

    public void Rubber()
    {
        foreach (var spring in springJoints)
        {
            Destroy(spring);
        }

        springJoints.Clear();

        for (int i = 0; i < 2; i++)
        {
            SpringJoint temp = gameObject.AddComponent<SpringJoint>();
            // With no connected body, connectedAnchor is the holder point in world space, while
            // anchor sits at this body's origin.
            temp.anchor = Vector3.zero;
            temp.autoConfigureConnectedAnchor = false;
            if (i == 0)
            {
                temp.connectedAnchor = holderLeft.position;
            }
            if (i == 1)
            {
                temp.connectedAnchor = holderRight.position;
            }
            temp.spring = strength;
            // The damper is set only in phase 1, and other phases keep the SpringJoint default.
            if (damp == 1)
            {
                temp.damper = damper;
            }
            springJoints.Add(temp);
        }
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(timer);
        rb.isKinematic = true;
    }
}
