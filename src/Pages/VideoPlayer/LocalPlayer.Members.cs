/*
 * Drives the player page. It creates one MpvPlayer when the video host loads, fills four data
 * grids with the current account's categories and streams, and turns row opens, key presses,
 * buttons and menus into calls on that player. Opening a stream runs OpenRow, then PlayAsync, then
 * ResetPlayer, then the player's Load on a worker task; MediaLoaded and MediaEnded come back
 * through the dispatcher. _player, _address, CurrentEntry and _currentList are shared across
 * handlers. Handlers that use _player without ?. need Player_Loaded to have run. Return releases
 * the scheduler subscriptions, the timers and the player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using belreren.Extensions;
using belreren.Gui.Local;
using belreren.Language;
using belreren.Scheduling;
using libmpv.Extensions;
using libmpv.Player;
using Microsoft.Win32;

namespace belreren.Pages.VideoPlayer
{
    public partial class LocalPlayer
    {
        /// <summary>
        /// `new` hides the inherited Resources property inside this class, so Resources.Name here
        /// means this constant, not the resource dictionary.
        /// </summary>
        public new static class Resources
        {
            public const string Name = "Torvizo Player";
            public const string RecDir = "Recordings";
        }

        /// <summary>
        /// Each one-second tick copies the current hour, minute and second into DigClock.
        /// </summary>
        private readonly DispatcherTimer _clockTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        /// <summary>
        /// Each one-second tick shows the next scheduled entry and stops the timer once
        /// SchedulerService has none; a Schedule click starts it again.
        /// </summary>
        private readonly DispatcherTimer _recTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        /// <summary>
        /// Taken from the page resources in the constructor, the only place a readonly field can be
        /// set.
        /// </summary>
        private readonly Storyboard _sbOpacityDown, _sbOpacityUpRightArrow;
        /// <summary>
        /// Length of the playlist margin animation.
        /// </summary>
        private readonly Duration _thicknessDuration = new Duration(TimeSpan.FromSeconds(0.3));
        /// <summary>
        /// These texts are looked up once, when the page is built, and reused for every
        /// notification.
        /// </summary>
        private readonly string PlayerOnHoldString = LanguageManager.GetLanguageValue("playerOnHold");
        private readonly string _playerPlaylistOffString = LanguageManager.GetLanguageValue("playlistOff");
        private readonly string _playbackFinishedString = LanguageManager.GetLanguageValue("playbackFinished");
        private readonly string _repeatOneString = LanguageManager.GetLanguageValue("repeatOne");
        private readonly string _repeatAllString = LanguageManager.GetLanguageValue("repeatAll");
        private readonly string _playerPlayingString = LanguageManager.GetLanguageValue("playing");
        /// <summary>
        /// Created once in Player_Loaded and disposed in Return; null until the video host has
        /// loaded.
        /// </summary>
        private MpvPlayer _player;
        private bool _resizeInProcess;
        private string _notificationMessage = StringExtensions.Empty;
        private Visibility _mediaLoadedVisibility = Visibility.Collapsed;
        /// <summary>
        /// _epgItemTemp holds the programme airing when the current stream was started, or null;
        /// EpgNotification is bound and cleared on every reset.
        /// </summary>
        private EpgProgramme _epgItemTemp, _epgNotification;
        /// <summary>
        /// The list the last played row came from; Previous and Next step through it.
        /// </summary>
        private IList<XtreamStream> _currentList;
        /// <summary>
        /// The address last given to the player, reused by copy-to-clipboard and the stream info
        /// line.
        /// </summary>
        private string _address;
        /// <summary>
        /// _repeatMode cycles 0 off, 1 repeat one, 2 repeat all. _aspectIndex is the position of
        /// the last chosen item in AspectMenu.
        /// </summary>
        private int _repeatMode, _aspectIndex;

        /// <summary>
        /// Starts true, so the first PlaylistButton click hides the panel.
        /// </summary>
        public bool TogglePlaylist { get; set; } = true;
        public bool IsUserInfoOpen { get; set; }
        public XtreamStream CurrentEntry { get; set; }

        /// <summary>
        /// Every assignment calls UpdatePlayerInfo, even when the text is unchanged.
        /// </summary>
        public string NotificationMessage
        {
            get => _notificationMessage;
            set { _notificationMessage = value; UpdatePlayerInfo(); }
        }

        /// <summary>
        /// This setter and EpgNotification's raise change notifications, because the page is its
        /// own DataContext and binds to them.
        /// </summary>
        public Visibility MediaLoadedVisibility
        {
            get => _mediaLoadedVisibility;
            set { _mediaLoadedVisibility = value; RaisePropertyChanged(nameof(MediaLoadedVisibility)); }
        }

        public EpgProgramme EpgNotification
        {
            get => _epgNotification;
            set { _epgNotification = value; RaisePropertyChanged(nameof(EpgNotification)); }
        }

        /// <summary>
        /// A new array on each read, in the order live, VOD, series, favorites; used for setup and
        /// to find the grid that holds keyboard focus.
        /// </summary>
        private DataGrid[] Grids => new[] { LiveDataGrid, VodDataGrid, SeriesDataGrid, FavoriteDataGrid };

        public LocalPlayer()
        {
            // Runs first so the named elements used below are in place.
            InitializeComponent();
            DataContext = this;
            _sbOpacityDown = GetStoryboardResource<Storyboard>("OpacityDownStoryboard");
            _sbOpacityUpRightArrow = GetStoryboardResource<Storyboard>("OpacityUpStoryboard");
            // Each DigitalClock setter redraws, so one tick writes the text three times and only
            // the last write shows the full new time.
            _clockTimer.Tick += (s, e) =>
            {
                var now = DateTime.Now;
                DigClock.Hours = now.Hour;
                DigClock.Minutes = now.Minute;
                DigClock.Seconds = now.Second;
            };
            _recTimer.Tick += (s, e) =>
            {
                // A null entry gives null text and collapses the block.
                var next = SchedulerService.GetNextEntry();
                RecRemaining.Text = next?.ToString();
                RecRemaining.Visibility = next == null ? Visibility.Collapsed : Visibility.Visible;
                if (next == null)
                    _recTimer.Stop();
            };
            // Catches the Schedule button's Click as it bubbles out of RecSchedule, after
            // RecordingSchedule's own handler has run. If no entry is pending, the first tick
            // stops the timer again.
            RecSchedule.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => _recTimer.Start()));
            // These static events keep references to the page until Return removes the handlers.
            SchedulerService.SchedulingOn += OnSchedulingOn;
            SchedulerService.SchedulingOff += OnSchedulingOff;

            // Each grid shows one read-only column bound to the whole row item, so a row displays
            // the item's string form; a double-click opens the row.
            foreach (var grid in Grids)
            {
                grid.AutoGenerateColumns = false;
                grid.IsReadOnly = true;
                grid.Columns.Add(new DataGridTextColumn { Binding = new Binding() });
                grid.MouseDoubleClick += (s, e) => OpenRow((DataGrid)s);
            }
            // Fills the live, series and VOD grids with categories at start; both handlers ignore
            // their arguments.
            HomeNewsChanged(null, EventArgs.Empty);
            HomeGenreChanged(null, EventArgs.Empty);
            // The grid shows the settings collection itself, so adding or removing a favorite
            // updates the grid directly.
            FavoriteDataGrid.ItemsSource = MainWindow.ConfigMng.Instance.Favorites;
            RightPanel.Width = MainWindow.ConfigMng.Instance.PlaylistWidth;
            // AccountsPage sets CurrentAccount before navigating here.
            AccNameBlock.Text = AccountService.Instance.CurrentAccount.UserName;
            // A saved on setting is replayed through DigitalClockButton_Click, with the flag
            // cleared first and null sender and arguments.
            if (MainWindow.ConfigMng.Instance.IsDigitalClock)
            {
                MainWindow.ConfigMng.Instance.IsDigitalClock = false;
                DigitalClockButton_Click(null, null);
            }
        }

        /// <summary>
        /// Casts whatever FindResource returns, so it also serves for the recording brush;
        /// FindResource throws when the key is missing.
        /// </summary>
        private T GetStoryboardResource<T>(string key) => (T)FindResource(key);

        /// <summary>
        /// Whichever thread raises the event, InvokeAsync queues the handler onto the page's
        /// dispatcher and returns at once.
        /// </summary>
        private void OnSchedulingOn() => Dispatcher.InvokeAsync(SchedulingOn);

        private void OnSchedulingOff() => Dispatcher.InvokeAsync(SchedulingOff);

        /// <summary>Releases the player and stops the timers; safe off the UI thread (the finalizer runs it).</summary>
        private void Return()
        {
            // The handlers are removed first, so no scheduler callback reaches the page after the
            // player is disposed; _player is null if the host never loaded.
            SchedulerService.SchedulingOn -= OnSchedulingOn;
            SchedulerService.SchedulingOff -= OnSchedulingOff;
            _clockTimer.Stop();
            _recTimer.Stop();
            _player?.Dispose();
        }

        private void Player_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the element re-enters the visual tree; this guard keeps a
            // single player and one set of handlers.
            if (_player != null)
                return;
            // The player is tied to the video host's window handle.
            _player = new MpvPlayer(Videoview.Handle.ToInt64());
            // TrackItem menus and the subtitle downloader share this same player.
            TrackItem.Player = SubDownloader.Player = _player;
            // Both player events go through Dispatcher.InvokeAsync, so their UI changes run on the
            // page's thread.
            _player.MediaLoaded += (s, a) => Dispatcher.InvokeAsync(() =>
            {
                Buffering.IsActive = false;
                ShowMediaInfo();
                FillTrackInfo();
            });
            // The repeat mode is read when the media ends, not when the handler is attached, so
            // later changes to it take effect.
            _player.MediaEnded += (s, a) => Dispatcher.InvokeAsync(_repeatMode == 1 ? MediaRepeatOne : _repeatMode == 2 ? MediaRepeatAll : MediaEnded);
            // The slider takes the player's volume before ValueChanged is hooked, so this first
            // set is not written back to the player.
            VolumeSlider.Value = _player.Volume;
            VolumeSlider.ValueChanged += (s, a) => _player.Volume = (int)a.NewValue;
            // Key is the identifier passed to the player; Value is the text shown in the menu.
            foreach (var device in _player.AudioDevices)
            {
                var item = new MenuItem { Header = device.Value };
                item.Click += (s, a) => _player.AudioDevice = device.Key;
                AudioDeviceMenu.Items.Add(item);
            }
            ReloadAccountButton_Click(sender, e);
        }

        private async Task PlayAsync(XtreamStream entry)
        {
            CurrentEntry = entry;
            FullChannelName.Text = entry.Name;
            // Looked up before the reset; null when the channel has nothing airing now.
            _epgItemTemp = AiringNow(entry.EpgChannelId);
            // ResetPlayer turns Buffering off, so it is switched on afterwards and stays on until
            // MediaLoaded.
            ResetPlayer();
            Buffering.IsActive = true;
            // A local file or address carries no stream type: its StreamId is the address itself.
            var address = _address = entry.StreamType == null ? entry.StreamId : AccountService.Instance.GetStreamUrl(entry);
            // Load runs on a worker task so the UI keeps responding; the returned task completes
            // when Load returns.
            await Task.Run(() => _player.Load(address));
        }

        /// <summary>
        /// Returns the first programme of the channel with Start &lt;= now &lt; Stop, or null.
        /// Example: a 20:00 to 21:00 programme matches at 20:00 but not at 21:00.
        /// </summary>
        private static EpgProgramme AiringNow(string channelId) => AccountService.Instance.CurrentAccount.EpgProgrammes
            .FirstOrDefault(p => p.ChannelId == channelId && p.Start <= DateTime.Now && DateTime.Now < p.Stop);

        private void MoveCurrent(bool forward)
        {
            if (_currentList == null || _currentList.Count == 0)
                return;
            // IndexOf gives -1 when the current entry is not in the list, so Next then starts at
            // the first item.
            var index = _currentList.IndexOf(CurrentEntry) + (forward ? 1 : -1);
            // Adding Count before the modulo wraps negative steps: with 5 items, Previous from
            // index 0 gives (-1 + 5) % 5 = 4, and Next from 4 gives 0. The play task is not
            // awaited.
            _ = PlayAsync(_currentList[(index + _currentList.Count) % _currentList.Count]);
        }

        private void ResetPlayer()
        {
            TrackInfoClear();
            MenuRecording.IsEnabled = false;
            ItemSubDownload.IsEnabled = false;
            MediaLoadedVisibility = Visibility.Collapsed;
            EpgNotification = null;
            Buffering.IsActive = false;
        }

        private void TrackInfoClear()
        {
            foreach (var menu in new[] { VideoTrackMenu, AudioTrackMenu, SubTrackMenu })
            {
                menu.Items.Clear();
                menu.IsEnabled = false;
            }
        }

        /// <summary>
        /// Any grid other than live or VOD gets the series categories, so the favorites grid must
        /// not be passed here.
        /// </summary>
        private void ShowCategories(DataGrid grid)
        {
            var account = AccountService.Instance.CurrentAccount;
            grid.ItemsSource = grid == LiveDataGrid ? account.LiveStreamCategories : grid == VodDataGrid ? account.VodStreamCategories : account.SeriesStreamCategories;
        }

        private async void OpenRow(DataGrid grid)
        {
            var account = AccountService.Instance.CurrentAccount;
            // A category row replaces the grid's rows with that category's streams, a series row
            // replaces them with its episodes, and any other stream plays.
            switch (grid.SelectedItem)
            {
                case XtreamCategory category:
                    var streams = grid == LiveDataGrid ? account.LiveStreamsSorted : grid == VodDataGrid ? account.VodStreamsSorted : account.SeriesStreamsSorted;
                    grid.ItemsSource = new ObservableCollection<XtreamStream>(streams.Where(s => s.CategoryId == category.CategoryId));
                    break;
                // The series case has to come before the plain stream case, which would otherwise
                // take every stream.
                case XtreamStream { IsSeries: true } series:
                    grid.ItemsSource = new ObservableCollection<XtreamStream>(await AccountService.Instance.LoadSeriesEpisodesAsync(series));
                    break;
                case XtreamStream entry:
                    // Kept for Previous and Next.
                    _currentList = (IList<XtreamStream>)grid.ItemsSource;
                    await PlayAsync(entry);
                    break;
            }
        }

        private void HomeNewsChanged(object sender, EventArgs e)
        {
            ShowCategories(LiveDataGrid);
            ShowCategories(SeriesDataGrid);
        }

        private void HomeGenreChanged(object sender, EventArgs e) => ShowCategories(VodDataGrid);

        /// <summary>
        /// Hidden counts as not visible, so it becomes Visible.
        /// </summary>
        private static void Toggle(UIElement element) =>
            element.Visibility = element.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;

        private void PlayerPage_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While a grid has focus, only Enter is handled here, so arrow keys keep moving the
            // grid selection; keys typed into a text box are never taken.
            var grid = Grids.FirstOrDefault(g => g.IsKeyboardFocusWithin);
            if (e.OriginalSource is TextBoxBase || grid != null && e.Key != Key.Enter)
                return;
            switch (e.Key)
            {
                case Key.Space: TogglePlay_Click(sender, e); break;
                case Key.F: Fullscreen_Click(sender, e); break;
                // Escape only leaves fullscreen, which Fullscreen_Click marks with WindowStyle
                // None.
                case Key.Escape when MainWindow.Instance.WindowStyle == WindowStyle.None: Fullscreen_Click(sender, e); break;
                // Position uses seconds, the same unit as Duration, which the info line passes to
                // TimeSpan.FromSeconds.
                case Key.Left: _player.Position -= 10; break;
                case Key.Right: _player.Position += 10; break;
                // Goes through the slider so its ValueChanged handler sets the player volume.
                case Key.Up: VolumeSlider.Value += 5; break;
                case Key.Down: VolumeSlider.Value -= 5; break;
                case Key.M: ToggleMute_Click(sender, e); break;
                case Key.Enter when grid != null: OpenRow(grid); break;
                // Unlisted keys are left unhandled for other controls.
                default: return;
            }
            // Only keys acted on are marked handled, so the focused control does not act on them
            // as well.
            e.Handled = true;
        }

        private void OpenFile_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();
            // _currentList is not changed, so Previous and Next still step through the last opened
            // grid list.
            if (dialog.ShowDialog() == true)
                _ = PlayAsync(new XtreamStream { Name = Path.GetFileName(dialog.FileName), StreamId = dialog.FileName });
        }

        private void OpenClipboard_Click(object sender, RoutedEventArgs e)
        {
            // Trimmed first, so a clipboard holding only whitespace plays nothing.
            var address = Clipboard.GetText().Trim();
            if (!address.IsNullOrEmpty())
                _ = PlayAsync(new XtreamStream { Name = address, StreamId = address });
        }

        private void CopyToClipboard_Click(object sender, RoutedEventArgs e)
        {
            // Empty until something has been played.
            if (!_address.IsNullOrEmpty())
                Clipboard.SetText(_address);
        }

        private void TogglePlay_Click(object sender, RoutedEventArgs e)
        {
            if (_player.State == PlayerState.Playing)
                _player.Pause();
            else
                _player.Play();
            // The text is chosen from the state read after Pause or Play returns.
            NotificationMessage = LanguageManager.GetLanguageValue(_player.State == PlayerState.Playing ? "playing" : "paused");
        }

        /// <summary>
        /// Clears the title and menus but keeps _address, so copy still gives the last address.
        /// </summary>
        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            _player.Stop();
            FullChannelName.Text = StringExtensions.Empty;
            ResetPlayer();
        }

        private void PreviousButton_Click(object sender, RoutedEventArgs e) => MoveCurrent(false);

        private void NextButton_Click(object sender, RoutedEventArgs e) => MoveCurrent(true);

        private void ToggleMute_Click(object sender, RoutedEventArgs e) => _player.Mute = !_player.Mute;

        private void Fullscreen_Click(object sender, RoutedEventArgs e)
        {
            var window = MainWindow.Instance;
            // full is true while the window still has a border: that click removes it and
            // maximizes, and the next click restores a single border at normal size.
            var full = window.WindowStyle != WindowStyle.None;
            window.WindowStyle = full ? WindowStyle.None : WindowStyle.SingleBorderWindow;
            window.WindowState = full ? WindowState.Maximized : WindowState.Normal;
        }

        private void AlwaysTopIcon_Click(object sender, RoutedEventArgs e) => MainWindow.Instance.Topmost = !MainWindow.Instance.Topmost;

        private void OnTakeScreenshotClick(object sender, RoutedEventArgs e)
        {
            // Screenshots go under Pictures\Torvizo Player; the saved path is then shown as the
            // notification.
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), Resources.Name).GetCaptureFilePath("Screenshot", "png");
            _player.Screenshot(file);
            NotificationMessage = file;
        }

        private void AspectRatio_Click(object sender, RoutedEventArgs e)
        {
            var item = (MenuItem)sender;
            _aspectIndex = AspectMenu.Items.IndexOf(item);
            // A string Tag is the value sent to the player; without one, the header text itself is
            // used.
            _player.Aspect = item.Tag as string ?? (string)item.Header;
            NotificationMessage = (string)item.Header;
        }

        /// <summary>
        /// Passes the next menu item as sender and wraps: with 4 items and index 3 it picks item 0.
        /// Every AspectMenu item must be a MenuItem with a string header, or the casts throw.
        /// </summary>
        private void CycleAspectRatio_Click(object sender, RoutedEventArgs e) =>
            AspectRatio_Click(AspectMenu.Items[(_aspectIndex + 1) % AspectMenu.Items.Count], e);

        private void RecordingStart_Click(object sender, RoutedEventArgs e)
        {
            // With no location set, recordings go to Documents\Torvizo Player\Recordings, and that
            // path is kept in the settings.
            if (MainWindow.ConfigMng.Instance.RecordingLocation.IsNullOrEmpty())
            {
                MainWindow.ConfigMng.Instance.RecordingLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Resources.Name, Resources.RecDir);
            }
            var digitalClock = MainWindow.ConfigMng.Instance.IsDigitalClock;
            // The pulse and the remaining-time block sit 40 units lower when the digital clock is
            // on.
            RecordingPulse.Margin = new Thickness(0, digitalClock ? 95 : 55, 30, 0);
            RecRemaining.Margin = new Thickness(0, digitalClock ? 160 : 120, 30, 0);
            RecStart.IsChecked = true;
            _player.StartRecording(MainWindow.ConfigMng.Instance.RecordingLocation.GetCaptureFilePath("Rec", "mp4"));
            RecPath.Fill = GetStoryboardResource<Brush>("RecordingBrush");
            RecordingPulse.IsActive = true;
        }

        private void RecordingStop_Click(object sender, RoutedEventArgs e)
        {
            _player.StopRecording();
            RecStart.IsChecked = false;
            RecPath.Fill = Brushes.White;
            RecordingPulse.IsActive = false;
        }

        /// <summary>
        /// Shows or hides the schedule panel; RecordingSchedule collapses itself after a successful
        /// Schedule click.
        /// </summary>
        private void RecStart_Click(object sender, RoutedEventArgs e) => Toggle(RecSchedule);

        private void OnOpenSubtitleClick(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == true)
                _player.AddSubtitle(dialog.FileName);
            // The track menus are refilled even when the dialog is cancelled.
            FillTrackInfo();
        }

        private void SubDownload_Click(object sender, RoutedEventArgs e) => Toggle(SubDownloader);

        private void UserInfoButton_Click(object sender, RoutedEventArgs e)
        {
            var account = AccountService.Instance.CurrentAccount;
            // Each click switches between the full account line and the bare user name.
            IsUserInfoOpen = !IsUserInfoOpen;
            NotificationMessage = IsUserInfoOpen
                ? $"{account.UserName} | {account.Status} | {account.ExpDate} | {account.ActiveConnections}/{account.MaxConnections}"
                : account.UserName;
        }

        /// <summary>
        /// Duration is in seconds: 3725 is shown as 01:02:05.
        /// </summary>
        private void FileStreamInfo_Click(object sender, RoutedEventArgs e) =>
            NotificationMessage = $"{_player.MediaTitle} | {_address} | {TimeSpan.FromSeconds(_player.Duration):hh\\:mm\\:ss}";

        private void PlaylistButton_Click(object sender, RoutedEventArgs e)
        {
            // When the panel is shown, hiding goes through HidePlaylist_Click. Otherwise the panel
            // is made visible, the show-list border is hidden, and the panel fades in while its
            // margin animates to 0,40,0,90 over 0.3 s.
            if (TogglePlaylist)
            {
                HidePlaylist_Click(sender, e);
                return;
            }
            RightPanel.Visibility = Visibility.Visible;
            BorderShowList.Visibility = Visibility.Collapsed;
            TogglePlaylist = true;
            _sbOpacityUpRightArrow.Clone().Begin(RightPanel);
            RightPanel.BeginAnimation(MarginProperty, new ThicknessAnimation(new Thickness(0, 40, 0, 90), _thicknessDuration));
        }

        private void BorderShowList_MouseDown(object sender, MouseButtonEventArgs e) => PlaylistButton_Click(sender, e);

        private void InfoKeyboardControl_Click(object sender, RoutedEventArgs e) => Toggle(KeyboardControlInfo);

        private void EpgButton_Click(object sender, RoutedEventArgs e)
        {
            // With nothing played, CurrentEntry is null and only programmes whose ChannelId is
            // null match. The list is built once per click.
            EpgViewInfo.ItemsSource = AccountService.Instance.CurrentAccount.EpgProgrammes.Where(p => p.ChannelId == CurrentEntry?.EpgChannelId).ToList();
            Toggle(EpgViewInfo);
        }

        private void TimeTableButton_Click(object sender, RoutedEventArgs e)
        {
            // Each line is the channel name and its current programme's string form; a null
            // programme interpolates as empty text.
            EpgTimeTableView.ItemsSource = AccountService.Instance.CurrentAccount.EpgChannels.Select(c => $"{c.DisplayName}: {AiringNow(c.Id)}").ToList();
            Toggle(EpgTimeTableView);
        }

        private void EqualizerButton_OnClick(object sender, RoutedEventArgs e) => EqualizerPopup.IsOpen = !EqualizerPopup.IsOpen;

        /// <summary>
        /// ?. skips the assignment until Player_Loaded has created the player.
        /// </summary>
        private void ContrastSlider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) => _player?.Contrast = (int)e.NewValue;
        private void BrightnessSlider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) => _player?.Brightness = (int)e.NewValue;
        private void SaturationSlider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) => _player?.Saturation = (int)e.NewValue;
        private void HueSlider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) => _player?.Hue = (int)e.NewValue;
        /// <summary>
        /// A reset that changes the slider to 0 raises ValueChanged, which passes 0 to the player.
        /// </summary>
        private void ContrastButton_OnClick(object sender, RoutedEventArgs e) => ContrastSlider.Value = 0;
        private void BrightnessButton_OnClick(object sender, RoutedEventArgs e) => BrightnessSlider.Value = 0;
        private void SaturationButton_OnClick(object sender, RoutedEventArgs e) => SaturationSlider.Value = 0;
        private void HueButton_OnClick(object sender, RoutedEventArgs e) => HueSlider.Value = 0;

        /// <summary>
        /// Playback pauses while the thumb is held; release seeks and plays.
        /// </summary>
        private void VideoSlider_PreviewMouseDown(object sender, MouseButtonEventArgs e) => _player.Pause();

        private void VideoSlider_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The slider value is a fraction of Maximum: a value of 25 of 100 on a 3600 s item
            // seeks to 900 s. Play follows even if playback was paused before the press.
            _player.Position = VideoSlider.Value / VideoSlider.Maximum * _player.Duration;
            _player.Play();
        }

        private void RepeatButton_Click(object sender, RoutedEventArgs e)
        {
            // Cycles off, one, all, off; the MediaEnded handler picks the matching action.
            _repeatMode = (_repeatMode + 1) % 3;
            NotificationMessage = _repeatMode == 1 ? _repeatOneString : _repeatMode == 2 ? _repeatAllString : LanguageManager.GetLanguageValue("repeatOff");
        }

        /// <summary>
        /// The menu header is colour text parsed by BrushConverter, which throws on text it cannot
        /// parse.
        /// </summary>
        private void DClockMenu_Click(object sender, RoutedEventArgs e) =>
            DigClock.Foreground = (Brush)new BrushConverter().ConvertFromString((string)((MenuItem)sender).Header);

        private void BackAccounts_Click(object sender, RoutedEventArgs e)
        {
            // Releases the player, timers and scheduler handlers before going back to the accounts
            // page.
            Return();
            MainWindow.Instance.MainFrame.GoBack();
        }

        private void BackGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => BackAccounts_Click(sender, e);

        /// <summary>
        /// Any sender other than the live or VOD back button resets the series grid.
        /// </summary>
        private void BackCategory_Click(object sender, RoutedEventArgs e) =>
            ShowCategories(sender == BackLiveCategory ? LiveDataGrid : sender == BackVodCategory ? VodDataGrid : SeriesDataGrid);

        private void AddFavorite_OnClick(object sender, RoutedEventArgs e)
        {
            var favorites = MainWindow.ConfigMng.Instance.Favorites;
            // Only the live grid's selection can be added, and a stream whose StreamId is already
            // a favorite is skipped; the settings are saved either way.
            if (LiveDataGrid.SelectedItem is XtreamStream stream && favorites.All(f => f.StreamId != stream.StreamId))
                favorites.Add(stream);
            MainWindow.ConfigMng.Instance.Save();
        }

        private void RemoveFavorite_OnClick(object sender, RoutedEventArgs e)
        {
            // A selection that is not a stream removes nothing; the settings are saved each time.
            MainWindow.ConfigMng.Instance.Favorites.Remove(FavoriteDataGrid.SelectedItem as XtreamStream);
            MainWindow.ConfigMng.Instance.Save();
        }

        /// <summary>
        /// Saves after each drop in the favorites list.
        /// </summary>
        private void FavoriteDragDropBehavior_OnDropInitiated(object sender, EventArgs e) => MainWindow.ConfigMng.Instance.Save();

        /// <summary>
        /// Acts on the live grid only; when its source is not an IList, ?. skips the call.
        /// </summary>
        private void DeleteItem_OnClick(object sender, RoutedEventArgs e) => (LiveDataGrid.ItemsSource as IList)?.Remove(LiveDataGrid.SelectedItem);

        private void DeleteAllItem_OnClick(object sender, RoutedEventArgs e) => (LiveDataGrid.ItemsSource as IList)?.Clear();

        /// <summary>
        /// Moves keyboard focus to the page, so no text box holds it and the key shortcuts apply
        /// again.
        /// </summary>
        private void UIElement_OnPreviewMouseDown(object sender, MouseButtonEventArgs e) => Keyboard.Focus(PlayerPage);
    }
}
