// Stand-in support for PlayFab: delivers the answers of PlayFabClientAPI calls on a later frame, on the
// main thread, from the Update of a component created on first use and kept across scenes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlayFab.Internal
{
    internal sealed class CallbackPump : MonoBehaviour
    {
        private static CallbackPump s_Instance;
        private readonly List<(int frame, Action deliver)> m_Queue = new List<(int, Action)>();

        /// <summary>Queues an answer for the next frame's Update.</summary>
        public static void Enqueue(Action deliver)
        {
            // An engine reset forgets the scene's objects without destroying them; a new pump then
            // starts with an empty queue.
            if (s_Instance == null || Array.IndexOf(FindObjectsOfType<CallbackPump>(), s_Instance) < 0)
            {
                var go = new GameObject("PlayFabHttp");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<CallbackPump>();
            }
            s_Instance.m_Queue.Add((Time.frameCount, deliver));
        }

        private void Update()
        {
            List<(int frame, Action deliver)> due = m_Queue.FindAll(item => item.frame < Time.frameCount);
            m_Queue.RemoveAll(item => item.frame < Time.frameCount);
            foreach ((int _, Action deliver) in due)
            {
                try
                {
                    deliver();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
