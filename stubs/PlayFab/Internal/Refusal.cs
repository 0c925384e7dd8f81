// Stand-in support for PlayFab: a request the local backend refuses; its message becomes the PlayFabError.
using System;

namespace PlayFab.Internal
{
    internal sealed class Refusal : Exception
    {
        public Refusal(string message) : base(message)
        {
        }
    }
}
