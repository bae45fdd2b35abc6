/*
 * Wraps a libmpv client handle. The constructor creates and initializes the handle and starts a
 * background thread that waits on mpv's event queue. Playback, tracks, picture settings and
 * recording all work by reading and writing mpv properties as strings and by sending string
 * commands. State is tracked from this class's own calls and from end-of-file events, not read
 * back from mpv. Dispose stops the event thread before it destroys the handle.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;

namespace libmpv.Player
{
    public enum PlayerState { Stopped, Playing, Paused }

    public enum TrackType { Video, Audio, Subtitle }

    /// <summary>The native libmpv client API: libmpv-2.dll beside the exe on Windows, libmpv.so.2 elsewhere.</summary>
    public sealed class MpvPlayer : IDisposable
    {
        private const string Lib = "libmpv-2";
        private readonly IntPtr _handle;
        /// <summary>
        /// Set by Dispose and read by the event thread, hence volatile.
        /// </summary>
        private volatile bool _closing;
        private readonly Thread _eventThread;

        public event EventHandler MediaLoaded;
        public event EventHandler MediaEnded;

        static MpvPlayer()
        {
            // The resolver handles only the name Lib, and only off Windows; returning IntPtr.Zero
            // lets the runtime fall back to its normal search.
            NativeLibrary.SetDllImportResolver(typeof(MpvPlayer).Assembly, (name, assembly, path) =>
                name == Lib && !OperatingSystem.IsWindows() ? NativeLibrary.Load("libmpv.so.2") : IntPtr.Zero);
        }

        /// <param name="wid">The native window mpv draws into; 0 plays without video output.</param>
        public MpvPlayer(long wid = 0)
        {
            _handle = mpv_create();
            // Chooses the output before mpv_initialize runs: either the given window handle, or no
            // video output at all.
            if (wid != 0)
                Set("wid", wid.ToString());
            else
                Set("vo", "null");
            mpv_initialize(_handle);
            _eventThread = new Thread(EventLoop) { IsBackground = true, Name = "mpv events" };
            _eventThread.Start();
        }

        public PlayerState State { get; private set; } = PlayerState.Stopped;

        public string MediaTitle => Get("media-title");

        public string VideoTrack { get => Get("vid"); set => Set("vid", value); }
        public string AudioTrack { get => Get("aid"); set => Set("aid", value); }
        public string SubtitleTrack { get => Get("sid"); set => Set("sid", value); }

        /// <summary>
        /// Invariant culture keeps the decimal point as "." for mpv. The getter reads 0 when
        /// time-pos is unavailable, such as when nothing is loaded.
        /// </summary>
        public double Position { get => Number("time-pos"); set => Command("seek", value.ToString(CultureInfo.InvariantCulture), "absolute"); }

        public double Duration => Number("duration");

        public int Volume { get => (int)Number("volume"); set => Set("volume", value.ToString()); }
        public bool Mute { get => Get("mute") == "yes"; set => Set("mute", value ? "yes" : "no"); }

        /// <summary>"-1" (the media's own), "16:9", "4:3", ...</summary>
        public string Aspect { set => Set("video-aspect-override", value); }

        public int Contrast { set => Set("contrast", value.ToString()); }
        public int Brightness { set => Set("brightness", value.ToString()); }
        public int Saturation { set => Set("saturation", value.ToString()); }
        public int Hue { set => Set("hue", value.ToString()); }

        public Dictionary<string, string> AudioDevices
        {
            get
            {
                // mpv gives this list as JSON text, and null becomes an empty list. Keys are
                // device names and values are their descriptions; ToDictionary throws if two
                // devices share a name.
                using var json = JsonDocument.Parse(Get("audio-device-list") ?? "[]");
                return json.RootElement.EnumerateArray().ToDictionary(device => Text(device, "name"), device => Text(device, "description"));
            }
        }

        public string AudioDevice { set => Set("audio-device", value); }

        /// <summary>mpv's track-list by type: formatted text -> track id.</summary>
        public Dictionary<TrackType, Dictionary<string, string>> TrackList
        {
            get
            {
                var list = new Dictionary<TrackType, Dictionary<string, string>>();
                using var json = JsonDocument.Parse(Get("track-list") ?? "[]");
                foreach (var track in json.RootElement.EnumerateArray())
                {
                    // Any type other than video or audio counts as a subtitle.
                    var type = Text(track, "type") switch { "video" => TrackType.Video, "audio" => TrackType.Audio, _ => TrackType.Subtitle };
                    var id = Text(track, "id");
                    // A track with id 2, title English, lang eng and codec aac gives the key "2:
                    // English [eng] aac" with the value "2"; a later track with the same text
                    // replaces the earlier one.
                    var text = $"{id}: {Text(track, "title")} [{Text(track, "lang")}] {Text(track, "codec")}";
                    if (!list.TryGetValue(type, out var tracks))
                        list[type] = tracks = new Dictionary<string, string>();
                    tracks[text] = id;
                }
                return list;
            }
        }

        private static string Text(JsonElement track, string name) =>
            track.TryGetProperty(name, out var value) ? value.ToString() : "";

        public void Load(string address)
        {
            Command("loadfile", address);
            // Play clears any pause left from before, so the new file starts playing and State
            // reads Playing.
            Play();
        }

        public void Play()
        {
            Set("pause", "no");
            State = PlayerState.Playing;
        }

        public void Pause()
        {
            Set("pause", "yes");
            State = PlayerState.Paused;
        }

        public void Stop()
        {
            Command("stop");
            State = PlayerState.Stopped;
        }

        public void Screenshot(string path) => Command("screenshot-to-file", path);

        public void AddSubtitle(string path) => Command("sub-add", path);

        public void StartRecording(string path) => Set("stream-record", path);

        /// <summary>
        /// An empty path ends the recording that StartRecording began.
        /// </summary>
        public void StopRecording() => Set("stream-record", "");

        private void EventLoop()
        {
            while (!_closing)
            {
                // A timeout of -1 blocks until an event arrives. mpv_wakeup from Dispose ends the
                // wait with an empty event, so the loop checks _closing again.
                var e = Marshal.PtrToStructure<MpvEvent>(mpv_wait_event(_handle, -1));
                switch (e.EventId)
                {
                    // mpv event ids: 1 is shutdown, 8 is file loaded, and 7 is end of file, whose
                    // data starts with the end reason, where 0 means the file played to its end.
                    // Handlers run on this thread.
                    case 1:
                        return;
                    case 8:
                        MediaLoaded?.Invoke(this, EventArgs.Empty);
                        break;
                    case 7 when Marshal.ReadInt32(e.Data) == 0:
                        State = PlayerState.Stopped;
                        MediaEnded?.Invoke(this, EventArgs.Empty);
                        break;
                }
            }
        }

        /// <summary>
        /// A missing or unparsable value reads as 0.
        /// </summary>
        private double Number(string name) => double.TryParse(Get(name), CultureInfo.InvariantCulture, out var value) ? value : 0;

        private string Get(string name)
        {
            // mpv allocates the returned string, and it has to go back through mpv_free;
            // IntPtr.Zero means the read failed.
            var value = mpv_get_property_string(_handle, name);
            if (value == IntPtr.Zero)
                return null;
            var text = Marshal.PtrToStringUTF8(value);
            mpv_free(value);
            return text;
        }

        private void Set(string name, string value) => mpv_set_property_string(_handle, name, value);

        private void Command(params string[] args)
        {
            // The array is one slot longer than args, and that last slot stays IntPtr.Zero, the
            // null end that mpv_command expects. Each argument is copied to unmanaged UTF-8 and
            // freed once the call returns.
            var pointers = new IntPtr[args.Length + 1];
            for (var i = 0; i < args.Length; i++)
                pointers[i] = Marshal.StringToCoTaskMemUTF8(args[i]);
            mpv_command(_handle, pointers);
            for (var i = 0; i < args.Length; i++)
                Marshal.FreeCoTaskMem(pointers[i]);
        }

        public void Dispose()
        {
            // A second call returns at once.
            if (_closing)
                return;
            _closing = true;
            // Wakes the event thread from its blocking wait; joining it before
            // mpv_terminate_destroy keeps it from touching a destroyed handle.
            mpv_wakeup(_handle);
            _eventThread.Join();
            mpv_terminate_destroy(_handle);
        }

        /// <summary>
        /// Mirrors the head of mpv's mpv_event: the id, the error, the reply user data, then a
        /// pointer to data specific to the event.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MpvEvent
        {
            public int EventId;
            public int Error;
            public ulong ReplyUserdata;
            public IntPtr Data;
        }

        [DllImport(Lib)] private static extern IntPtr mpv_create();
        [DllImport(Lib)] private static extern int mpv_initialize(IntPtr ctx);
        [DllImport(Lib)] private static extern void mpv_terminate_destroy(IntPtr ctx);
        [DllImport(Lib)] private static extern void mpv_wakeup(IntPtr ctx);
        [DllImport(Lib)] private static extern void mpv_free(IntPtr data);
        [DllImport(Lib)] private static extern IntPtr mpv_wait_event(IntPtr ctx, double timeout);
        [DllImport(Lib)] private static extern int mpv_command(IntPtr ctx, IntPtr[] args);
        [DllImport(Lib)] private static extern IntPtr mpv_get_property_string(IntPtr ctx, [MarshalAs(UnmanagedType.LPUTF8Str)] string name);
        [DllImport(Lib)] private static extern int mpv_set_property_string(IntPtr ctx, [MarshalAs(UnmanagedType.LPUTF8Str)] string name, [MarshalAs(UnmanagedType.LPUTF8Str)] string data);
    }
}
