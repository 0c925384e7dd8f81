// Stand-in for Steamworks.NET's SteamAPI: a local Steam client in this process. Init signs in the
// local user named in the backend settings file; callbacks posted by the other calls wait until
// RunCallbacks, as the library's do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamAPI
    {
        private static readonly Queue<Action> s_Pending = new Queue<Action>();
        private static ulong s_NextCall = 1;
        private static bool s_Initialized;

        internal static CSteamID LocalUser { get; private set; }

        /// <summary>Starts a fresh client session: true when the settings file names a local user.</summary>
        public static bool Init()
        {
            s_Pending.Clear();
            SteamMatchmaking.Reset();
            LocalUser = new CSteamID(PlayFab.Internal.LocalSettings.SteamId);
            s_Initialized = LocalUser.IsValid();
            return s_Initialized;
        }

        public static void Shutdown()
        {
            s_Initialized = false;
            s_Pending.Clear();
        }

        /// <summary>Delivers the callbacks and call results posted before this call, in order.</summary>
        public static void RunCallbacks()
        {
            for (int count = s_Pending.Count; count > 0 && s_Pending.Count > 0; count--)
            {
                Action deliver = s_Pending.Dequeue();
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

        internal static void EnsureInitialized()
        {
            if (!s_Initialized) throw new InvalidOperationException("Steamworks is not initialized.");
        }

        internal static void Post<T>(T param)
        {
            s_Pending.Enqueue(() => Callback<T>.Dispatch(param));
        }

        /// <summary>Gives a new call handle whose result is posted for CallResult<T>.</summary>
        internal static SteamAPICall_t PostResult<T>(T param)
        {
            var call = new SteamAPICall_t { m_SteamAPICall = s_NextCall++ };
            s_Pending.Enqueue(() => CallResult<T>.Dispatch(call, param));
            return call;
        }
    }
}
