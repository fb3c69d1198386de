// Stand-ins for UnityEngine's media types (engine stand-in, see README): blank textures and audio clips
// (there is no art or sound here), an AudioSource that keeps its settings and play state without making
// sound, and WWW, which never touches the network: it is done at once and hands back a blank texture.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class WWW : IDisposable
    {
        public WWW(string url) { this.url = url; }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public string error { get { return null; } }
        public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }

        public void Dispose() { }
    }
}
