// Stand-in for Steamworks.NET's Callback<T> and CallResult<T>: handlers that SteamAPI.RunCallbacks calls.
// As in the library, a registration lasts while its owner keeps the returned object.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<WeakReference<Callback<T>>> s_Registered = new List<WeakReference<Callback<T>>>();
        private readonly DispatchDelegate m_Func;

        private Callback(DispatchDelegate func)
        {
            m_Func = func;
            s_Registered.Add(new WeakReference<Callback<T>>(this));
        }

        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>(func);

        /// <summary>Calls every live registration of this callback type.</summary>
        internal static void Dispatch(T param)
        {
            s_Registered.RemoveAll(r => !r.TryGetTarget(out _));
            foreach (WeakReference<Callback<T>> reference in s_Registered.ToArray())
            {
                if (reference.TryGetTarget(out Callback<T> callback)) callback.m_Func(param);
            }
        }
    }

    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private static readonly List<WeakReference<CallResult<T>>> s_Registered = new List<WeakReference<CallResult<T>>>();
        private readonly APIDispatchDelegate m_Func;
        private ulong m_Call;

        private CallResult(APIDispatchDelegate func)
        {
            m_Func = func;
            s_Registered.Add(new WeakReference<CallResult<T>>(this));
        }

        public static CallResult<T> Create(APIDispatchDelegate func) => new CallResult<T>(func);

        /// <summary>Waits for the result of this call (and no longer for an earlier one).</summary>
        public void Set(SteamAPICall_t hAPICall)
        {
            m_Call = hAPICall.m_SteamAPICall;
        }

        /// <summary>Calls the registrations waiting for this call; each is called once.</summary>
        internal static void Dispatch(SteamAPICall_t call, T param)
        {
            s_Registered.RemoveAll(r => !r.TryGetTarget(out _));
            foreach (WeakReference<CallResult<T>> reference in s_Registered.ToArray())
            {
                if (!reference.TryGetTarget(out CallResult<T> result) || result.m_Call != call.m_SteamAPICall) continue;
                result.m_Call = 0;
                result.m_Func(param, false);
            }
        }
    }
}
