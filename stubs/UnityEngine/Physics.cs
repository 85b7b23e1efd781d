//A stand-in for the Unity engine, written for the game's scripts: plain physics of bodies, springs and sphere colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1f;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force * (1f / mass);
        }
    }

    //Pulls its body toward connectedAnchor, damped
    public class SpringJoint : Component
    {
        public Vector3 anchor;
        public Vector3 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
        public float spring;
        public float damper;
    }

    //A sphere
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        //The nearest collider on the ray
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider collider in Engine.All<Collider>())
            {
                Vector3 toCenter = collider.transform.position - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction);
                // The radius is used as set, without the object's scale, which Unity applies to
                // sphere colliders.
                if (along > 0f && along < nearest && Vector3.Dot(toCenter, toCenter) - along * along <= collider.radius * collider.radius)
                {
                    nearest = along;
                    hit.transform = collider.transform;
                }
            }
            return hit.transform != null;
        }

        internal static void Step(float seconds)
        {
            foreach (Rigidbody body in Engine.All<Rigidbody>())
            {
                if (body.isKinematic)
                {
                    body.velocity = Vector3.zero;
                    continue;
                }
                Vector3 force = Vector3.zero;
                foreach (Component component in body.gameObject.components)
                {
                    if (component is SpringJoint joint)
                    {
                        force += (joint.connectedAnchor - body.transform.position - body.transform.rotation * joint.anchor) * joint.spring - body.velocity * joint.damper;
                    }
                }
                body.velocity += (force * (1f / body.mass) + (body.useGravity ? new Vector3(0f, -9.81f, 0f) : Vector3.zero)) * seconds;
                body.transform.position += body.velocity * seconds;
            }

            //OnTriggerEnter to the scripts of both, when two start to overlap and one is a trigger
            List<Collider> colliders = Engine.All<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Neither collider needs a Rigidbody here, unlike Unity, which sends trigger
                    // messages only when at least one of the two has one.
                    if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            entered.Add((a, b));
                        }
                    }
                }
            }
            touching = now;
            // Only OnTriggerEnter is sent here, unlike Unity, which also sends OnTriggerStay and
            // OnTriggerExit.
            foreach ((Collider a, Collider b) in entered)
            {
                a.gameObject.SendMessage("OnTriggerEnter", b);
                b.gameObject.SendMessage("OnTriggerEnter", a);
            }
        }
    }
}
