// Stand-in for the audio middleware's FMOD.Studio API: event instances and VCAs as plain holders of
// what is set on them (no sound is made).
using System.Collections.Generic;
using UnityEngine;

namespace FMOD
{
    public struct ATTRIBUTES_3D
    {
        public Vector3 position;
        public Vector3 forward;
        public Vector3 up;
    }
}

namespace FMOD.Studio
{
    public enum PLAYBACK_STATE
    {
        PLAYING,
        SUSTAINING,
        STOPPED,
        STARTING,
        STOPPING
    }

    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    /// <summary>A handle to one event; copies share the same event, and the default handle (or a
    /// released one) is invalid: calls on it do nothing.</summary>
    public struct EventInstance
    {
        internal sealed class State
        {
            public string m_Path;
            public readonly Dictionary<string, float> m_Parameters = new Dictionary<string, float>();
            public float m_Volume = 1f;
            public ATTRIBUTES_3D m_Attributes;
            public int m_TimelinePosition;
            public PLAYBACK_STATE m_PlaybackState = PLAYBACK_STATE.STOPPED;
            public bool m_Released;
        }

        private readonly State m_State;

        internal EventInstance(string path)
        {
            m_State = new State { m_Path = path };
        }

        private State Valid => m_State != null && !m_State.m_Released ? m_State : null;

        public void start()
        {
            if (Valid != null) m_State.m_PlaybackState = PLAYBACK_STATE.PLAYING;
        }

        public void stop(STOP_MODE mode)
        {
            if (Valid != null) m_State.m_PlaybackState = PLAYBACK_STATE.STOPPED;
        }

        public void release()
        {
            if (Valid != null) m_State.m_Released = true;
        }

        public void getPlaybackState(out PLAYBACK_STATE state)
        {
            state = Valid != null ? m_State.m_PlaybackState : PLAYBACK_STATE.STOPPED;
        }

        public void setParameterValue(string name, float value)
        {
            if (Valid != null) m_State.m_Parameters[name] = value;
        }

        public void setVolume(float volume)
        {
            if (Valid != null) m_State.m_Volume = volume;
        }

        public void set3DAttributes(ATTRIBUTES_3D attributes)
        {
            if (Valid != null) m_State.m_Attributes = attributes;
        }

        public void getTimelinePosition(out int position)
        {
            position = Valid != null ? m_State.m_TimelinePosition : 0;
        }

        public void setTimelinePosition(int position)
        {
            if (Valid != null) m_State.m_TimelinePosition = position;
        }
    }

    /// <summary>A handle to a mixer level by path; its volume is kept by the RuntimeManager.</summary>
    public struct VCA
    {
        private readonly string m_Path;

        internal VCA(string path)
        {
            m_Path = path;
        }

        public void setVolume(float volume)
        {
            if (m_Path != null) FMODUnity.RuntimeManager.s_VcaVolumes[m_Path] = volume;
        }
    }
}
