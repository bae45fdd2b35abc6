/*
 * Looks up interface text by key in one built-in English table. Keys are matched case-sensitively.
 * A key with no entry comes back unchanged, so a missing entry shows its key on screen.
 */
using System.Collections.Generic;

namespace belreren.Language
{
    public static class LanguageManager
    {
        /// <summary>
        /// The player page reads keys such as playing, paused and the three repeat labels from
        /// here.
        /// </summary>
        private static readonly Dictionary<string, string> English = new Dictionary<string, string>
        {
            ["categoryAll"] = "All",
            ["done"] = "done",
            ["schedulingRecOn"] = "Scheduled recording started",
            ["recordingStartsAt"] = "Recording starts at",
            ["recordingStopsAt"] = "Recording stops at",
            ["playerOnHold"] = "Player on hold",
            ["playlistOff"] = "Playlist hidden",
            ["playbackFinished"] = "Playback finished",
            ["playing"] = "Playing",
            ["paused"] = "Paused",
            ["repeatOne"] = "Repeat one",
            ["repeatAll"] = "Repeat all",
            ["repeatOff"] = "Repeat off",
        };

        /// <summary>The English text of the key; an unknown key returns the key.</summary>
        public static string GetLanguageValue(string key) => English.TryGetValue(key, out var value) ? value : key;
    }
}
