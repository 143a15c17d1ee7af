// Stand-in for the Unity engine's built-in components and assets: renderers and materials, audio,
// animators, particles, colliders and rigidbodies. They hold plain state; physics is not simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture2D : Object { }
    public class GUISkin : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Material() { }
        internal Material(Material source) { name = source.name; color = source.color; mainTextureScale = source.mainTextureScale; }
    }

    public class Renderer : Behaviour
    {
        Material own;
        public Material material { get => own ?? (own = new Material()); set => own = value; }
    }

    public class MeshRenderer : Renderer
    {
        public string sortingLayerName;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length { get; }
        /// <summary>Host-facing: a clip of that name and length in seconds.</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }

        /// <summary>Length of a PCM WAV file from its header, 0 for anything else.</summary>
        internal static float WavLength(byte[] wav)
        {
            if (wav.Length < 44 || wav[0] != 'R' || wav[8] != 'W') return 0;
            int byteRate = BitConverter.ToInt32(wav, 28);
            return byteRate > 0 ? (float)BitConverter.ToInt32(wav, 40) / byteRate : 0;
        }
    }

    /// <summary>Playing from Play until Stop, or until its clip's length has passed unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        float vol = 1, startedAt = -1;

        public float volume { get => vol; set => vol = Math.Clamp(value, 0f, 1f); }
        /// <summary>
        /// Unlike Unity, which scales a force by mass over the physics step, this adds it to
        /// velocity at once.
        /// </summary>
        public bool isPlaying => startedAt >= 0 && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length);

        public void Play()
        {
            if (clip == null) return;
            startedAt = Time.realtimeSinceStartup;
            // Each Play appends the clip name to Engine.Sounds, which the host reads afterwards;
            // Unity keeps no such record.
            Engine.Sounds.Add(clip.name);
            Debug.Log("[sound] " + clip.name);
        }

        public void Stop() => startedAt = -1;

        internal override void OnEnabled() { if (playOnAwake) Play(); }

        /// <summary>
        /// Unity spawns a temporary object with an AudioSource; this stub only records and logs the
        /// clip name, ignoring position and volume.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            Engine.Sounds.Add(clip.name);
            Debug.Log("[sound] " + clip.name);
        }
    }

    /// <summary>Parameters only; a trigger reads back as a bool that stays set.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
    }

    public class Animation : Behaviour
    {
        public string playing;
        public bool Play(string animation) { playing = animation; return true; }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1, startLifetime = 1;
        public float simulated;
        public void Simulate(float t, bool withChildren, bool restart) => simulated = restart ? t : simulated + t;
    }

    public enum PhysicMaterialCombine { Average, Minimum, Multiply, Maximum }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction, staticFriction, bounciness;
        public PhysicMaterialCombine frictionCombine, bounceCombine;
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Collider : Behaviour
    {
        /// <summary>
        /// Only a Rigidbody on this same object counts here, whereas Unity also returns one found
        /// on a parent object.
        /// </summary>
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public PhysicMaterial material;
    }

    public class Collision
    {
        internal Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    /// <summary>Holds its velocity; a force changes it at once (unit mass), unless kinematic.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public void AddForce(Vector2 force) => velocity += force;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }
}
