// Stand-in for the engine's audio (AudioBehaviour, AudioClip, AudioSource, AudioListener): clips
// know their length, sources hold their settings; no sound is made.
namespace UnityEngine
{
    public class AudioBehaviour : Behaviour
    {
    }

    public sealed class AudioClip : Object
    {
        private int m_Samples;
        private int m_Frequency = 44100;

        /// <summary>Seconds: a placeholder clip holds no samples.</summary>
        public float length => (float)m_Samples / m_Frequency;
    }

    public class AudioSource : AudioBehaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;

        /// <summary>Plays a clip over whatever the source plays: no sound is made here.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public sealed class AudioListener : AudioBehaviour
    {
    }
}
