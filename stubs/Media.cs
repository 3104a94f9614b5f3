// Stand-in for the Unity engine: sprites, sound, text and scene loading hold their values and draw or
// play nothing; a sound played is named in the log.
using UnityEngine;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        public bool mute;
        public void PlayOneShot(AudioClip clip) => MonoBehaviour.print("PlayOneShot " + clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public int fontSize;
    }
}

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text = "";
        public Color faceColor;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
