// Stand-in for Unity's engine (UnityEngine): Animator, ParticleSystem, ParticleSystemRenderer, AudioSource, AudioClip, TextAsset. Not Unity's code; our own small stand-in written from the game's calls. No clips, no particles, no sound.
using System.Collections.Generic;

namespace UnityEngine
{
    // Keeps its parameters; it has no clips, so it plays nothing and sends no events.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }

        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }

        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name = null) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }
}
