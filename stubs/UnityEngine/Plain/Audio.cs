// Stand-in for Unity's AudioSource and AudioClip, plain: settings are kept and nothing sounds.
// Every clip here is a blank placeholder 0 s long, so a source has always finished: isPlaying false.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>A blank placeholder (as Resources gives back).</summary>
        public AudioClip() { }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>Playback position in seconds (kept as set).</summary>
        public float time { get; set; }

        /// <summary>Clips are 0 s long: playback is over as soon as it starts.</summary>
        public bool isPlaying { get { return false; } }

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
