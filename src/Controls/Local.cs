/*
 * Menu items that switch the player's video, audio or subtitle track, and a small panel that
 * fetches a subtitle over HTTP into the temp folder. Both act on the MpvPlayer that LocalPlayer
 * hands them when its video host loads.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using libmpv.Player;

namespace belreren.Gui.Local
{
    /// <summary>One track of the player; a click selects it and checks only this item.</summary>
    public class TrackItem : MenuItem
    {
        /// <summary>
        /// The menu whose TrackItem children share one checked state.
        /// </summary>
        private readonly MenuItem _parent;
        private readonly TrackType _type;

        public TrackItem(MenuItem parent, string header, string index, string currentIndex, TrackType type)
        {
            _parent = parent;
            _type = type;
            Index = index;
            Header = header;
        }

        /// <summary>
        /// Static, so every track item uses the one player that LocalPlayer sets.
        /// </summary>
        public static MpvPlayer Player { get; set; }

        public string Index { get; }

        protected override void OnClick()
        {
            base.OnClick();
            // Any type other than video or audio is treated as a subtitle track.
            if (_type == TrackType.Video)
                Player.VideoTrack = Index;
            else if (_type == TrackType.Audio)
                Player.AudioTrack = Index;
            else
                Player.SubtitleTrack = Index;
            // Checks this item and unchecks every sibling TrackItem; other item types in the menu
            // are left alone.
            foreach (var item in _parent.Items.OfType<TrackItem>())
                item.IsChecked = item == this;
        }
    }

    /// <summary>Downloads a subtitle file from an address and hands it to the player.</summary>
    public class SubDownloader : StackPanel
    {
        /// <summary>
        /// One client is shared by all downloads.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();
        private readonly TextBox _address = new TextBox { Width = 300 };

        public SubDownloader()
        {
            var download = new Button { Content = "Download" };
            download.Click += Download_Click;
            Orientation = Orientation.Horizontal;
            Children.Add(_address);
            Children.Add(download);
        }

        public MpvPlayer Player { get; set; }

        private async void Download_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var address = new Uri(_address.Text.Trim());
                // Saved in the temp folder as sub_ plus the last path segment of the address; an
                // existing file with that name is overwritten.
                var file = Path.Combine(Path.GetTempPath(), "sub_" + Path.GetFileName(address.LocalPath));
                await File.WriteAllBytesAsync(file, await Http.GetByteArrayAsync(address));
                Player.AddSubtitle(file);
                Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                // Any failure, including an unparsable address, is logged, and the panel stays
                // open.
                MainWindow.Log.Write($"Subtitle download failed: {ex.Message}");
            }
        }
    }
}
