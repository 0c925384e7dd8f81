// Stand-in for the audio middleware's engine integration (FMODUnity): the runtime manager, emitter,
// listener and the event-path attribute. Nothing is heard; one-shots are logged.
using System.Collections.Generic;
using FMOD;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    /// <summary>Marks a string field as an event path.</summary>
    public sealed class EventRefAttribute : PropertyAttribute
    {
    }

    public class RuntimeManager : MonoBehaviour
    {
        /// <summary>One one-shot as it was asked for.</summary>
        public struct OneShot
        {
            public string path;
            public Vector3 position;
            public float volume;
            public float pitch;
        }

        private const int k_MaxLoggedOneShots = 256;

        internal static readonly Dictionary<string, float> s_VcaVolumes = new Dictionary<string, float>();

        /// <summary>The latest one-shots played, oldest first (at most 256 are kept).</summary>
        public static readonly List<OneShot> PlayedOneShots = new List<OneShot>();

        public static EventInstance CreateInstance(string path) => new EventInstance(path);

        public static void PlayOneShot(string path, Vector3 position = default(Vector3), float volume = 1f, float pitch = 1f)
        {
            if (PlayedOneShots.Count == k_MaxLoggedOneShots) PlayedOneShots.RemoveAt(0);
            PlayedOneShots.Add(new OneShot { path = path, position = position, volume = volume, pitch = pitch });
        }

        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody rigidBody)
        {
            if (transform != null) instance.set3DAttributes(RuntimeUtils.To3DAttributes(transform));
        }

        public static VCA GetVCA(string path) => new VCA(path);
    }

    public static class RuntimeUtils
    {
        public static ATTRIBUTES_3D To3DAttributes(Vector3 position) => new ATTRIBUTES_3D { position = position, forward = Vector3.forward, up = Vector3.up };

        public static ATTRIBUTES_3D To3DAttributes(Transform transform) => new ATTRIBUTES_3D { position = transform.position, forward = transform.forward, up = transform.up };
    }

    public abstract class EventHandler : MonoBehaviour
    {
    }

    /// <summary>Plays its event when asked; keeps whether it is playing.</summary>
    public class StudioEventEmitter : EventHandler
    {
        private bool m_IsPlaying;

        public void Play() => m_IsPlaying = true;

        public void Stop() => m_IsPlaying = false;
    }

    public class StudioListener : MonoBehaviour
    {
    }
}
