// Stand-ins for Unity's audio (AudioSource, AudioClip, AudioListener), mesh renderers and materials, and
// the Resources folder: nothing is heard or drawn; each keeps what is set (what plays, the one-shot clips,
// the volume, colours) so that what the game did can be read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length = 0) { this.name = name; this.length = length; }

        // Seconds (a blank placeholder's silence lasts as long as the host says).
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public List<AudioClip> oneShots = new List<AudioClip>();

        internal override void AfterClone()
        {
            oneShots = new List<AudioClip>();
            isPlaying = isPaused = false;
        }

        public void Play() { isPlaying = true; isPaused = false; }
        public void Stop() { isPlaying = false; isPaused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
        // Host: hears each one-shot clip as it plays.
        public static System.Action<AudioClip> OneShotPlayed;

        public void PlayOneShot(AudioClip clip)
        {
            oneShots.Add(clip);
            if (clip != null) OneShotPlayed?.Invoke(clip);
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
    }

    public class SkinnedMeshRenderer : Behaviour
    {
        Material[] shared = new Material[0];
        bool instanced;

        public Material[] sharedMaterials { get => shared; set { shared = value; instanced = false; } }

        // As in Unity, the first read gives this renderer its own copies of its materials.
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    shared = shared.Select(m => new Material { name = m.name + " (Instance)", color = m.color }).ToArray();
                    instanced = true;
                }
                return shared;
            }
        }

        internal override void AfterClone() => instanced = false;
    }

    // Unity's Resources folder: the host puts assets in it by name (Photon instantiates prefabs from it).
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var a) ? a as T : null;
        public static void Add(string path, Object asset) => assets[path] = asset;
        internal static void Reset() => assets.Clear();
    }
}
