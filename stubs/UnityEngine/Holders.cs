// Stand-in for the Unity engine (not Unity's code): components that only hold what the scripts set.
// Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour { }

    public class FlareLayer : Behaviour { }

    public class Flare : Object { }

    public class Light : Behaviour
    {
        public Flare flare;
        public float intensity = 1;
    }

    public class TrailRenderer : Behaviour { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend = 1, minDistance = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal string state;
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void Play(string stateName) { state = stateName; }
    }

    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// The value is not clamped here, unlike Unity's Slider, which keeps it between minValue
        /// and maxValue (0 and 1 by default).
        /// </summary>
        public float value;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}
