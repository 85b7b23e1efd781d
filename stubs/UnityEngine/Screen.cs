//A stand-in for the Unity engine, written for the game's scripts. There is no renderer:
//what is drawn or played only remembers what it was given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    //A perspective camera over a screen of pixelWidth by pixelHeight
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int pixelWidth = 540;
        public int pixelHeight = 960;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        private float Height => MathF.Tan(fieldOfView * MathF.PI / 360f);
        private float Width => Height * pixelWidth / pixelHeight;

        //The way through a screen point, one unit deep
        private Vector3 Way(Vector3 point)
        {
            return transform.rotation * new Vector3((point.x / pixelWidth * 2f - 1f) * Width, (point.y / pixelHeight * 2f - 1f) * Height, 1f);
        }

        public Ray ScreenPointToRay(Vector3 point)
        {
            return new Ray(transform.position, Way(point));
        }

        //point.z is the depth in front of the camera
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            return transform.position + Way(point) * point.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((p.x / p.z / Width + 1f) / 2f * pixelWidth, (p.y / p.z / Height + 1f) / 2f * pixelHeight, p.z);
        }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
        private bool visible;

        //OnBecameInvisible once, when it leaves the main camera's view
        internal override void Tick(Camera camera)
        {
            if (camera == null)
            {
                return;
            }
            Vector3 point = camera.WorldToScreenPoint(transform.position);
            bool seen = point.z > 0f && point.x >= 0f && point.x <= camera.pixelWidth && point.y >= 0f && point.y <= camera.pixelHeight;
            if (visible && !seen)
            {
                gameObject.SendMessage("OnBecameInvisible");
            }
            visible = seen;
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    //Alive for its duration from its start
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        private float start;

        internal override void Wake()
        {
            start = Time.time;
        }

        public bool IsAlive()
        {
            return Time.time - start < duration;
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    //Keeps what was set; its one clip of clipLength seconds sends clipEvent to its object's scripts when it ends
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public float clipLength;
        public string clipEvent;
        public string state;
        private Dictionary<string, bool> bools;
        private float clipTime;

        public void SetBool(string name, bool value)
        {
            bools = bools ?? new Dictionary<string, bool>();
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools != null && bools.TryGetValue(name, out bool value) && value;
        }

        public void Play(string stateName)
        {
            state = stateName;
        }

        internal override void Tick(Camera camera)
        {
            if (clipEvent != null && clipTime < clipLength)
            {
                clipTime += Time.deltaTime * speed;
                if (clipTime >= clipLength)
                {
                    gameObject.SendMessage(clipEvent);
                }
            }
        }
    }
}
