/*
 * Tests the mpv-based player with lavfi test sources generated inside mpv, so only a subtitle file
 * and a recording target touch the disk. Start hooks MediaLoaded and MediaEnded to reset events
 * before calling Load, so an early event cannot be missed. Each test then waits on those events
 * with a timeout and disposes the player through using.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using libmpv.Player;
using Xunit;

namespace belreren.Tests
{
    public class MpvPlayerTests
    {
        /// <summary>
        /// Upper bound for waiting on load or end, generous enough for slow machines.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        private static (MpvPlayer, ManualResetEventSlim loaded, ManualResetEventSlim ended) Start(string address)
        {
            var player = new MpvPlayer();
            var loaded = new ManualResetEventSlim();
            var ended = new ManualResetEventSlim();
            player.MediaLoaded += (s, e) => loaded.Set();
            player.MediaEnded += (s, e) => ended.Set();
            player.Load(address);
            return (player, loaded, ended);
        }

        [Fact]
        public void LoadedMediaHasTitleAndTracksByTypeAndEnds()
        {
            var subtitle = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.srt");
            File.WriteAllText(subtitle, "1\n00:00:00,000 --> 00:00:02,000\nHello\n");
            // testsrc produces a two-second synthetic video with no audio, so the video and the
            // added subtitle are the only track types.
            var (player, loaded, ended) = Start("av://lavfi:testsrc=duration=2");
            using (player)
            {
                Assert.True(loaded.Wait(Timeout));
                // The subtitle is added only after the load event, once there is media to attach
                // it to.
                player.AddSubtitle(subtitle);

                Assert.False(string.IsNullOrEmpty(player.MediaTitle));
                var tracks = player.TrackList;
                Assert.Equal(new[] { TrackType.Video, TrackType.Subtitle }, tracks.Keys.OrderBy(t => t));
                // TrackList groups tracks by type; each group must contain exactly the track the
                // player reports as current.
                Assert.Equal(player.VideoTrack, tracks[TrackType.Video].Values.Single());
                Assert.Equal(player.SubtitleTrack, tracks[TrackType.Subtitle].Values.Single());
                Assert.True(ended.Wait(Timeout));
                // Once the media ends naturally, the player state must be Stopped.
                Assert.Equal(PlayerState.Stopped, player.State);
            }
        }

        [Fact]
        public void PauseHoldsThePositionAndPlayGoesOn()
        {
            var (player, loaded, _) = Start("av://lavfi:testsrc=duration=60");
            using (player)
            {
                Assert.True(loaded.Wait(Timeout));
                player.Pause();
                // The first sleep lets the pause take effect; the position sampled then must stay
                // the same 500 ms later.
                Thread.Sleep(300);
                var position = player.Position;
                Thread.Sleep(500);
                Assert.Equal((PlayerState.Paused, position), (player.State, player.Position));

                player.Play();
                // After Play, 800 ms must be enough for the position to move past the paused
                // value.
                Thread.Sleep(800);
                Assert.True(player.State == PlayerState.Playing && player.Position > position);
            }
        }

        [Fact]
        public void RecordingWritesAFile()
        {
            var file = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.mkv");
            var (player, loaded, ended) = Start("av://lavfi:testsrc=duration=1");
            using (player)
            {
                // Recording starts right after Load without waiting for MediaLoaded. The
                // one-second source then ends on its own.
                player.StartRecording(file);
                Assert.True(ended.Wait(Timeout));
                player.StopRecording();
            }
            // The file is checked only after the player is disposed.
            Assert.True(new FileInfo(file).Length > 0);
        }

        [Fact]
        public void AnAddressThatCannotBeOpenedLoadsNothing()
        {
            var (player, loaded, ended) = Start(Path.Combine(Path.GetTempPath(), "missing.mp4"));
            using (player)
            {
                // A nonexistent path must raise neither event within three seconds.
                Assert.False(loaded.Wait(TimeSpan.FromSeconds(3)));
                Assert.False(ended.IsSet);
            }
        }
    }
}
