// Stand-in for the Unity engine's built-in components: plain holders with no physics simulation
// and no drawing, a camera that maps the phone's screen, a raycast against collider boxes, and an
// audio device that prints what it plays.
using System;

namespace UnityEngine
{
    /// <summary>No inertia: a torque is taken as a change of spin.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool sleeping;

        public void AddTorque(float x, float y, float z)
        {
            angularVelocity += new Vector3(x, y, z);
        }

        public void Sleep()
        {
            velocity = angularVelocity = Vector3.zero;
            sleeping = true;
        }

        public void WakeUp()
        {
            sleeping = false;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class Collision
    {
        public readonly GameObject gameObject;

        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }
    }

    public class Cloth : Behaviour
    {
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        /// <summary>Stand-in: the colour of this renderer's own material.</summary>
        public Color color = Color.white;

        public Material material => new Material(this);
        public Bounds bounds => new Bounds { size = transform.localScale };
    }

    public class Material
    {
        readonly Renderer renderer;

        internal Material(Renderer renderer)
        {
            this.renderer = renderer;
        }

        public Color color { get => renderer.color; set => renderer.color = value; }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            Console.WriteLine("music: " + clip.name);
        }

        public void Pause()
        {
            Console.WriteLine("music paused");
        }

        public void PlayOneShot(AudioClip sound)
        {
            Console.WriteLine("sound: " + sound.name);
        }
    }

    /// <summary>Orthographic, looking along +z; orthographicSize is half the screen's height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 10;

        public static Camera main => Engine.All<Camera>().Find(c => c.enabled);

        float unitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) * unitsPerPixel, eye.y + (position.y - Screen.height / 2f) * unitsPerPixel, eye.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / (Screen.width * unitsPerPixel) + 0.5f, (position.y - eye.y) / (2 * orthographicSize) + 0.5f, position.z - eye.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, 0, 1));
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the nearest enabled collider on an active object whose box (position, scale) the
        /// ray passes through; rays here only look along +z.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float nearest = float.MaxValue;
            foreach (Collider collider in Engine.All<Collider>())
            {
                Vector3 centre = collider.transform.position, half = collider.transform.localScale * 0.5f;
                float distance = centre.z - ray.origin.z;
                if (collider.enabled && Mathf.Abs(ray.origin.x - centre.x) <= half.x && Mathf.Abs(ray.origin.y - centre.y) <= half.y && distance + half.z >= 0 && distance < nearest)
                {
                    nearest = distance;
                    hit.transform = collider.transform;
                }
            }
            return hit.transform != null;
        }
    }
}
