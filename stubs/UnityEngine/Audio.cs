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
        private int m_Frequency;

        /// <summary>Seconds.</summary>
        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
        }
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
