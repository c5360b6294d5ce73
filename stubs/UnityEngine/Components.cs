// Stand-in for the game engine's built-in components and assets (UnityEngine): camera, colliders,
// rigidbody, renderer, audio, animation and text assets. Nothing is drawn or heard; each keeps the
// state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;

        // The enabled camera on an active object tagged "MainCamera".
        public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float height = 2 * orthographicSize, width = height * Screen.width / Screen.height;
            Quaternion r = transform.rotation;
            return transform.position
                + r * new Vector3(1, 0, 0) * ((position.x / Screen.width - 0.5f) * width)
                + r * new Vector3(0, 1, 0) * ((position.y / Screen.height - 0.5f) * height)
                + r * Vector3.forward * position.z;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, new Vector3()); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// Ignores rotation and parent scale, whereas Unity's bounds enclose the rotated box at
        /// world scale.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Bounds(transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z),
                                  new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
            }
        }
    }

    /// <summary>
    /// Empty: no mass, gravity or motion, unlike Unity, where a Rigidbody falls under gravity by
    /// default. Here it only lets Engine check the collider for triggers.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;

        public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public class AudioClip : Object
    {
        // From a PCM wave file: the length in seconds is the data size over the bytes per second.
        internal AudioClip(string name, byte[] wave)
        {
            this.name = name;
            length = (wave.Length - 44) / (float)BitConverter.ToInt32(wave, 28);
        }

        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        private float mPlayedAt = float.NaN;

        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        /// <summary>
        /// Never acted on: unlike Unity, nothing plays the clip when the object starts.
        /// </summary>
        public bool playOnAwake = true;

        public bool isPlaying { get { return clip != null && Time.time >= mPlayedAt && (loop || Time.time < mPlayedAt + clip.length); } }

        public void Play() { mPlayedAt = Time.time; }
        public void Stop() { mPlayedAt = float.NaN; }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float length;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] { get { AnimationState s; return mStates.TryGetValue(name, out s) ? s : null; } }

        public void AddClip(AnimationClip clip, string newName) { mStates[newName] = new AnimationState { name = newName, length = clip.length }; }

        public bool Play(string animation)
        {
            return mStates.ContainsKey(animation);
        }
    }
}
