// Stand-in for the PlayFab SDK's PlayFabSettings: the title id, and (for the host) where the local
// backend settings file lies.
using System;
using System.IO;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        /// <summary>Set by the host or a test: the backend settings file; by default next to the running program.</summary>
        public static string LocalSettingsPath = Path.Combine(AppContext.BaseDirectory, "backend-settings.json");

        public static readonly PlayFabApiSettings staticSettings = new PlayFabApiSettings();
    }

    public class PlayFabApiSettings
    {
        /// <summary>The title id from the settings file.</summary>
        public string TitleId => Internal.LocalSettings.TitleId;
    }
}
