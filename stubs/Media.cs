// Stand-in for the game engine's media components: sprites, renderers, animator, audio, particles
// and the camera. There is no renderer, mixer or animation player: each keeps what it is told.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        public bool enabled = true;
        public Material material => m_Material ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
    }

    /// <summary>Keeps its parameters; it plays no animation, so every layer reports an empty state.</summary>
    public class Animator : Behaviour
    {
        [System.NonSerialized] public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        [System.NonSerialized] public int playCount;
        [System.NonSerialized] bool playing;

        /// <summary>
        /// Stays true from Play until Stop, because no clip ever plays to its end here; in the
        /// engine it turns false once a non-looping clip finishes.
        /// </summary>
        public bool isPlaying => playing;
        public void Play() { playCount++; playing = true; }
        public void PlayOneShot(AudioClip oneShot) => playCount++;
        public void Stop() => playing = false;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] bool emissionEnabled = true;
        [SerializeField] float emissionRate = 10;
        [System.NonSerialized] public int playCount;

        public EmissionModule emission => new EmissionModule { system = this };
        public void Play() => playCount++;

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
            public MinMaxCurve rate { get => new MinMaxCurve(system.emissionRate); set => system.emissionRate = value.constant; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) => this.constant = constant;
        }
    }

    /// <summary>An orthographic view of orthographicSize half-height and the given aspect.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            // Only the camera's position is used and its rotation is ignored, whereas the engine
            // maps points through the camera's full transform.
            var c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
    }
}
