// Stand-in for the game engine, not the engine: its built-in components (camera, physics,
// rendering, sound, UI), with only the members that the scripts under src/ and the example call.
// Nothing is drawn and no sound is made.
namespace UnityEngine
{
    using System;

    public class Camera : Behaviour
    {
        public float orthographicSize = 5.0f;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Moves the object each fixed step; there is no gravity.
        /// </summary>
        public Vector3 velocity;
    }

    /// <summary>
    /// A box around the object's position; rotation and scale are left out.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        public Rigidbody attachedRigidbody
        {
            get
            {
                Transform t = transform;
                while (t != null && t.GetComponent<Rigidbody>() == null) { t = t.parent; }
                return t != null ? t.GetComponent<Rigidbody>() : null;
            }
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 gap = transform.position + center - other.transform.position - other.center, reach = (size + other.size) * 0.5f;
            return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
        }
    }

    public class Sprite : Object { }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public Material material = new Material();
    }

    /// <summary>
    /// The speaker: Play prints the sound's name (its object's), and a play lasts one second.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private float playEnd = float.NegativeInfinity;

        public bool isPlaying { get { return Time.time < playEnd; } }

        public void Play()
        {
            playEnd = Time.time + 1.0f;
            Console.WriteLine("(sound: " + gameObject.name + ")");
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1.0f;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }
}
