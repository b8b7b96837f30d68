// Stand-in for the game engine's cameras, audio, animation, renderers, particles and assets
// (UnityEngine): nothing is drawn or heard, each keeps the state the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// These classes hold only the state that scripts set. Camera.main returns the first entry in
    /// Engine.components that is a live, enabled, active camera tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                    if (c is Camera cam && !cam.destroyed && cam.enabled && cam.tag == "MainCamera" && cam.gameObject.activeInHierarchy)
                        return cam;
                return null;
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f, pitch = 1f;
        public int priority = 128;
        public bool loop, isPlaying;
        public AudioClip clip;
        /// <summary>The last clip given to PlayOneShot.</summary>
        public AudioClip lastOneShot;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => lastOneShot = oneShot;
    }

    public enum WrapMode { Default, Once, Loop }

    public class AnimationClip : Object
    {
        public float frameRate = 30f;
    }

    public class AnimationState
    {
        public float speed = 1f, time;
        public AnimationClip clip = new AnimationClip();
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>
        /// A clip name with no state makes and keeps a new state here, whereas Unity's indexer
        /// returns null.
        /// </summary>
        public AnimationState this[string clipName] =>
            states.TryGetValue(clipName, out AnimationState s) ? s : states[clipName] = new AnimationState();

        public void Play() { }
        public void Stop() { }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public int timesPlayed;
        public void Play() => timesPlayed++;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
        public float minEmission, maxEmission;
        public Vector3 worldVelocity;
    }

    public class TextAsset : Object
    {
        public string text;
    }
}
