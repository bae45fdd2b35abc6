using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using libmpv.Extensions;
using libmpv.Player;
using belreren.Controls.Clock;
using belreren.Controls.Epg;
using belreren.Controls.Notification;
using belreren.Controls.Schedule;
using belreren.Extensions;
using belreren.Gui.Local;
using belreren.Language;
using belreren.Scheduling;

namespace belreren.Pages.VideoPlayer
{
    public partial class LocalPlayer
    {
        private void DigitalClockButton_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.ConfigMng.Instance.IsDigitalClock = !MainWindow.ConfigMng.Instance.IsDigitalClock;

            if (MainWindow.ConfigMng.Instance.IsDigitalClock)
            {
                if (RecStart.IsChecked)
                {
                    RecordingPulse.Margin = new Thickness(0, 95, 30, 0);
                    RecRemaining.Margin = new Thickness(0, 160, 30, 0);
                }

                var currentTime = DateTime.Now;

                DigClock.Opacity = 0;
                DigClock.Hours = currentTime.Hour;
                DigClock.Minutes = currentTime.Minute;
                DigClock.Seconds = currentTime.Second;

                _clockTimer.Start();

                GetStoryboardResource<Storyboard>("OpacityUpStoryboard").Clone().Begin(DigClock);
            }
            else
            {
                _clockTimer.Stop();

                GetStoryboardResource<Storyboard>("OpacityDownStoryboard").Clone().Begin(DigClock);

                RecordingPulse.Margin = new Thickness(0, 55, 30, 0);
                RecRemaining.Margin = new Thickness(0, 120, 30, 0);
            }
        }

        private async void ReloadAccountButton_Click(object sender, RoutedEventArgs e)
        {
            var prefix = StringExtensions.EmptyWithTabReal;
            var onHold = _player.State == PlayerState.Playing;

            if (onHold)
            {
                _player.Pause();

                NotificationMessage = $"{prefix}{PlayerOnHoldString}";
            }

            AccountService.Instance.CurrentAccount.VodStreamCategories.Clear();
            AccountService.Instance.CurrentAccount.VodStreams.Clear();
            AccountService.Instance.CurrentAccount.SeriesStreamCategories.Clear();
            AccountService.Instance.CurrentAccount.SeriesStreams.Clear();
            AccountService.Instance.CurrentAccount.LiveStreamCategories.Clear();
            AccountService.Instance.CurrentAccount.LiveStreams.Clear();
            AccountService.Instance.CurrentAccount.LiveZeroPlaylistStreams.Clear();
            AccountService.Instance.CurrentAccount.LiveTimeshiftPlaylistStreams.Clear();
            AccountService.Instance.CurrentAccount.VodStreamsSorted.Clear();
            AccountService.Instance.CurrentAccount.SeriesStreamsSorted.Clear();
            AccountService.Instance.CurrentAccount.LiveStreamsSorted.Clear();

            if (AccountService.Instance.CurrentAccount.ChannelsMode == StreamMode.Main)
            {
                SimpleHomeTasks.HomeNewsTask.Instance.HomeNewsChanged += HomeNewsChanged;
                SimpleHomeTasks.HomeNewsTask.Instance.HomeGenreChanged += HomeGenreChanged;
            }

            var isSortOrder = AccountService.Instance.CurrentAccount.IsSortVod;
            var sortBy = AccountService.Instance.CurrentAccount.SortVodBy;

            AccountService.Instance.CurrentAccount.IsSortVod = false;
            AccountService.Instance.CurrentAccount.SortVodBy = 1;

            var backVodCategory = AccountService.Instance.CurrentAccount.CurrentVodCategory;

            AccountService.Instance.CurrentAccount.CurrentVodCategory = new XtreamCategory
            {
                CategoryName = LanguageManager.GetLanguageValue("categoryAll"),
                CategoryId = "0",
                NoFilter = true
            };

            await AccountService.Instance.LoadLiveCategoriesAsync();
            await AccountService.Instance.LoadVodCategoriesAsync();
            await AccountService.Instance.LoadSeriesCategoriesAsync();

            await AccountService.Instance.LoadLiveStreamsAsync();
            await AccountService.Instance.LoadVodStreamsAsync();
            await AccountService.Instance.LoadSeriesStreamsAsync();
            await AccountService.Instance.LoadLiveZeroAsync();
            await AccountService.Instance.LoadLiveTimeShiftAsync();

            if (AccountService.Instance.CurrentAccount.PanelPredefined)
            {
                await AccountService.Instance.LoadEpgAsync();
            }
            else
            {
                GenreManager.Instance.GetGenres();

                AccountService.Instance.CurrentAccount.EpgChannels.Clear();
                AccountService.Instance.CurrentAccount.EpgProgrammes.Clear();
            }

            AccountService.Instance.CurrentAccount.IsSortVod = isSortOrder;
            AccountService.Instance.CurrentAccount.SortVodBy = sortBy;

            if (AccountService.Instance.CurrentAccount.ChannelsMode == StreamMode.Main)
            {
                SimpleHomeTasks.HomeNewsTask.Instance.HomeNewsChanged -= HomeNewsChanged;
                SimpleHomeTasks.HomeNewsTask.Instance.HomeGenreChanged -= HomeGenreChanged;
            }

            AccountService.Instance.CurrentAccount.CurrentVodCategory = backVodCategory;

            await AccountService.Instance.RefreshAccountInfoAsync(AccountService.Instance.CurrentAccount);

            if (onHold && NotificationMessage.Contains(PlayerOnHoldString))
            {
                _player.Play();

                NotificationMessage = $"{prefix}{PlayerOnHoldString} ({LanguageManager.GetLanguageValue("done")})";

                return;
            }
        }

        private void HidePlaylist_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var sbOpacityDownClone = _sbOpacityDown.Clone();
                sbOpacityDownClone.Completed += (s, a) =>
                {
                    RightPanel.Visibility = Visibility.Collapsed;
                    TogglePlaylist = false;

                    if (BottomBar.Opacity > 0)
                    {
                        var sbOpacityUpClone = _sbOpacityUpRightArrow.Clone();
                        BorderShowList.Visibility = Visibility.Visible;
                        sbOpacityUpClone.Begin(BorderShowList);

                        var moveAnimation = new ThicknessAnimation(new Thickness(0, 0, 0, 0), _thicknessDuration);
                        BorderShowList.BeginAnimation(MarginProperty, moveAnimation);
                    }
                };

                sbOpacityDownClone.Begin(RightPanel);

                var endMargin = MainWindow.ConfigMng.Instance.PlaylistWidth - (MainWindow.ConfigMng.Instance.PlaylistWidth * 2);
                var hidePlaylist = new ThicknessAnimation(new Thickness(0, 0, endMargin, 0), _thicknessDuration);
                RightPanel.BeginAnimation(MarginProperty, hidePlaylist);

                NotificationMessage = _playerPlaylistOffString;

                PlayerPage.Focus();
            }
            catch
            {
            }
        }

        private void LocalPlayer_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var width = e.NewSize.Width;

            PlayStackPanel.Margin = width < 770 ? new Thickness(0, 0, width / 10, 10) : new Thickness(0, 0, 0, 10);
            TimeTableButton.Visibility = width < 700 ? Visibility.Collapsed : Visibility.Visible;
            RepeatButton.Visibility = width < 640 ? Visibility.Collapsed : Visibility.Visible;
            RecButton.Visibility = width < 555 ? Visibility.Collapsed : Visibility.Visible;
            EqualizerButton.Visibility = width < 475 ? Visibility.Collapsed : Visibility.Visible;
            AlwaysTopIcon.Visibility = width < 395 ? Visibility.Collapsed : Visibility.Visible;
            FullscreenButton.Visibility = width < 305 ? Visibility.Collapsed : Visibility.Visible;
            MuteButton.Visibility = width < 590 ? Visibility.Collapsed : Visibility.Visible;
            VolumeSlider.Visibility = width < 495 ? Visibility.Collapsed : Visibility.Visible;
        }

        ~LocalPlayer()
        {
            Return();
        }

        private void GridResizeGrip_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Grid grid)
            {
                _resizeInProcess = true;
                grid.CaptureMouse();
            }
        }

        private void GridResizeGrip_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is Grid grid)
            {
                _resizeInProcess = false;
                grid.ReleaseMouseCapture();
            }


        }

        private void GridResizeGrip_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_resizeInProcess)
            {
                if (sender is Grid grid)
                {
                    var currentPosition = e.GetPosition(MainWindow.Instance);
                    var currentWidth = currentPosition.X;
                    var currentHeight = currentPosition.Y;

                    grid.CaptureMouse();

                    //Width
                    currentWidth += 5;

                    if (currentWidth > 5)
                    {
                        MainWindow.Instance.Width = currentWidth;
                    }

                    //Height
                    currentHeight += 5;

                    if (currentHeight > 5)
                    {
                        MainWindow.Instance.Height = currentHeight;
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public partial class LocalPlayer : Page, INotifyPropertyChanged, IComponentConnector
    {
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/torvizo player;component/pages/videoplayer/localplayer.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch(connectionId)
            {
            case 1:
            this.PlayerPage = ((belreren.Pages.VideoPlayer.LocalPlayer)(target));

            
            #line 33 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.PlayerPage.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.PlayerPage_PreviewKeyDown);

            
            #line default
            #line hidden
            
            #line 38 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.PlayerPage.SizeChanged += new System.Windows.SizeChangedEventHandler(this.LocalPlayer_OnSizeChanged);

            
            #line default
            #line hidden
            return;
            case 2:
            
            #line 84 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.DClockMenu_Click);

            
            #line default
            #line hidden
            return;
            case 3:
            
            #line 88 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.DClockMenu_Click);

            
            #line default
            #line hidden
            return;
            case 4:
            
            #line 93 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.DClockMenu_Click);

            
            #line default
            #line hidden
            return;
            case 5:
            
            #line 97 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.DClockMenu_Click);

            
            #line default
            #line hidden
            return;
            case 6:
            this.ContainerGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 7:
            this.Videoview = ((libmpv.Host.VideoView)(target));
            
            #line 116 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.Videoview.Loaded += new System.Windows.RoutedEventHandler(this.Player_Loaded);

            
            #line default
            #line hidden
            
            #line 129 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.Videoview.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.PlayerPage_PreviewKeyDown);

            
            #line default
            #line hidden
            return;
            case 8:
            this.LocalPlayerMenu = ((System.Windows.Controls.ContextMenu)(target));
            return;
            case 9:
            
            #line 176 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.OpenFile_Click);

            
            #line default
            #line hidden
            return;
            case 10:
            
            #line 183 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.OpenClipboard_Click);

            
            #line default
            #line hidden
            return;
            case 11:
            this.ItemCopyToClipboard = ((System.Windows.Controls.MenuItem)(target));
            
            #line 193 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.ItemCopyToClipboard.Click += new System.Windows.RoutedEventHandler(this.CopyToClipboard_Click);

            
            #line default
            #line hidden
            return;
            case 12:
            
            #line 195 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.TogglePlay_Click);

            
            #line default
            #line hidden
            return;
            case 13:
            
            #line 201 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.StopButton_Click);

            
            #line default
            #line hidden
            return;
            case 14:
            
            #line 206 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.Fullscreen_Click);

            
            #line default
            #line hidden
            return;
            case 15:
            
            #line 211 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.OnTakeScreenshotClick);

            
            #line default
            #line hidden
            return;
            case 16:
            this.AspectMenu = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 17:
            
            #line 219 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.AspectRatio_Click);

            
            #line default
            #line hidden
            return;
            case 18:
            
            #line 224 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.AspectRatio_Click);

            
            #line default
            #line hidden
            return;
            case 19:
            
            #line 229 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.AspectRatio_Click);

            
            #line default
            #line hidden
            return;
            case 20:
            
            #line 234 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.AspectRatio_Click);

            
            #line default
            #line hidden
            return;
            case 21:
            
            #line 237 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.AspectRatio_Click);

            
            #line default
            #line hidden
            return;
            case 22:
            
            #line 242 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.AspectRatio_Click);

            
            #line default
            #line hidden
            return;
            case 23:
            
            #line 245 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.AspectRatio_Click);

            
            #line default
            #line hidden
            return;
            case 24:
            
            #line 250 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.AspectRatio_Click);

            
            #line default
            #line hidden
            return;
            case 25:
            
            #line 253 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.AspectRatio_Click);

            
            #line default
            #line hidden
            return;
            case 26:
            
            #line 258 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.AspectRatio_Click);

            
            #line default
            #line hidden
            return;
            case 27:
            
            #line 262 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.CycleAspectRatio_Click);

            
            #line default
            #line hidden
            return;
            case 28:
            this.MenuRecording = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 29:
            this.RecStart = ((System.Windows.Controls.MenuItem)(target));
            
            #line 266 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.RecStart.Click += new System.Windows.RoutedEventHandler(this.RecordingStart_Click);

            
            #line default
            #line hidden
            return;
            case 30:
            
            #line 271 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.RecordingStop_Click);

            
            #line default
            #line hidden
            return;
            case 31:
            this.AudioTrackMenu = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 32:
            this.AudioDeviceMenu = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 33:
            this.VideoTrackMenu = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 34:
            
            #line 289 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.OnOpenSubtitleClick);

            
            #line default
            #line hidden
            return;
            case 35:
            this.SubTrackMenu = ((System.Windows.Controls.MenuItem)(target));
            return;
            case 36:
            
            #line 292 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.UserInfoButton_Click);

            
            #line default
            #line hidden
            return;
            case 37:
            
            #line 297 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.FileStreamInfo_Click);

            
            #line default
            #line hidden
            return;
            case 38:
            
            #line 302 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.PlaylistButton_Click);

            
            #line default
            #line hidden
            return;
            case 39:
            
            #line 307 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.DigitalClockButton_Click);

            
            #line default
            #line hidden
            return;
            case 40:
            this.ItemSubDownload = ((System.Windows.Controls.MenuItem)(target));
            
            #line 311 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.ItemSubDownload.Click += new System.Windows.RoutedEventHandler(this.SubDownload_Click);

            
            #line default
            #line hidden
            return;
            case 41:
            
            #line 316 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.InfoKeyboardControl_Click);

            
            #line default
            #line hidden
            return;
            case 42:
            
            #line 321 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.BackAccounts_Click);

            
            #line default
            #line hidden
            return;
            case 43:
            this.TopBar = ((System.Windows.Controls.Grid)(target));
            return;
            case 44:
            this.BackGrid = ((System.Windows.Controls.Grid)(target));
            
            #line 331 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.BackGrid.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.BackGrid_MouseLeftButtonDown);

            
            #line default
            #line hidden
            return;
            case 45:
            this.LogoImg = ((System.Windows.Controls.Image)(target));
            return;
            case 46:
            this.FullChannelName = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 47:
            this.EpgButton = ((System.Windows.Controls.Button)(target));
            
            #line 338 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.EpgButton.Click += new System.Windows.RoutedEventHandler(this.EpgButton_Click);

            
            #line default
            #line hidden
            return;
            case 48:
            this.BorderShowList = ((System.Windows.Controls.Border)(target));
            
            #line 358 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.BorderShowList.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.BorderShowList_MouseDown);

            
            #line default
            #line hidden
            return;
            case 49:
            this.PathShowList = ((System.Windows.Shapes.Path)(target));
            return;
            case 50:
            this.RightPanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 51:
            this.HideSideBar = ((System.Windows.Controls.Button)(target));
            
            #line 374 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.HideSideBar.Click += new System.Windows.RoutedEventHandler(this.HidePlaylist_Click);

            
            #line default
            #line hidden
            return;
            case 52:
            this.AccBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 53:
            this.AccNameBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 54:
            this.ReloadAccountButton = ((System.Windows.Controls.Button)(target));
            
            #line 398 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.ReloadAccountButton.Click += new System.Windows.RoutedEventHandler(this.ReloadAccountButton_Click);

            
            #line default
            #line hidden
            return;
            case 55:
            this.ReloadPathAcc = ((System.Windows.Shapes.Path)(target));
            return;
            case 56:
            this.LiveTabItem = ((System.Windows.Controls.TabItem)(target));
            return;
            case 57:
            this.BackLiveCategory = ((System.Windows.Controls.Button)(target));
            
            #line 405 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.BackLiveCategory.Click += new System.Windows.RoutedEventHandler(this.BackCategory_Click);

            
            #line default
            #line hidden
            return;
            case 58:
            this.LiveDataGrid = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 59:
            
            #line 470 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.OpenFile_Click);

            
            #line default
            #line hidden
            return;
            case 60:
            
            #line 475 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.AddFavorite_OnClick);

            
            #line default
            #line hidden
            return;
            case 61:
            
            #line 480 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.DeleteItem_OnClick);

            
            #line default
            #line hidden
            return;
            case 62:
            
            #line 485 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.DeleteAllItem_OnClick);

            
            #line default
            #line hidden
            return;
            case 63:
            this.VodTabItem = ((System.Windows.Controls.TabItem)(target));
            return;
            case 64:
            this.BackVodCategory = ((System.Windows.Controls.Button)(target));
            
            #line 493 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.BackVodCategory.Click += new System.Windows.RoutedEventHandler(this.BackCategory_Click);

            
            #line default
            #line hidden
            return;
            case 65:
            this.VodDataGrid = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 66:
            this.SeriesTabItem = ((System.Windows.Controls.TabItem)(target));
            return;
            case 67:
            this.BackSeriesCategory = ((System.Windows.Controls.Button)(target));
            
            #line 541 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.BackSeriesCategory.Click += new System.Windows.RoutedEventHandler(this.BackCategory_Click);

            
            #line default
            #line hidden
            return;
            case 68:
            this.SeriesDataGrid = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 69:
            this.FavoriteTabItem = ((System.Windows.Controls.TabItem)(target));
            return;
            case 70:
            this.FavoriteDataGrid = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 71:
            
            #line 625 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.RemoveFavorite_OnClick);

            
            #line default
            #line hidden
            return;
            case 72:
            
            #line 633 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((libthemes.Interactivity.ItemsControlDragDropBehavior)(target)).DropInitiated += new System.EventHandler<System.EventArgs>(this.FavoriteDragDropBehavior_OnDropInitiated);

            
            #line default
            #line hidden
            return;
            case 73:
            this.RecordingPulse = ((libthemes.Controls.Loaders.LoadingIndicator)(target));
            return;
            case 74:
            this.RecRemaining = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 75:
            this.BottomBar = ((System.Windows.Controls.Grid)(target));
            
            #line 666 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.BottomBar.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.UIElement_OnPreviewMouseDown);

            
            #line default
            #line hidden
            return;
            case 76:
            this.VideoSlider = ((System.Windows.Controls.Slider)(target));
            
            #line 678 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.VideoSlider.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.VideoSlider_PreviewMouseDown);

            
            #line default
            #line hidden
            
            #line 679 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.VideoSlider.PreviewMouseUp += new System.Windows.Input.MouseButtonEventHandler(this.VideoSlider_PreviewMouseUp);

            
            #line default
            #line hidden
            return;
            case 77:
            
            #line 697 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.Grid)(target)).PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.UIElement_OnPreviewMouseDown);

            
            #line default
            #line hidden
            return;
            case 78:
            this.MuteButton = ((System.Windows.Controls.Button)(target));
            
            #line 709 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.MuteButton.Click += new System.Windows.RoutedEventHandler(this.ToggleMute_Click);

            
            #line default
            #line hidden
            return;
            case 79:
            this.VolumeSlider = ((System.Windows.Controls.Slider)(target));
            return;
            case 80:
            this.PlayStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 81:
            this.PreviousButton = ((System.Windows.Controls.Button)(target));
            
            #line 739 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.PreviousButton.Click += new System.Windows.RoutedEventHandler(this.PreviousButton_Click);

            
            #line default
            #line hidden
            return;
            case 82:
            this.TogglePlay = ((System.Windows.Controls.Button)(target));
            
            #line 747 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.TogglePlay.Click += new System.Windows.RoutedEventHandler(this.TogglePlay_Click);

            
            #line default
            #line hidden
            return;
            case 83:
            this.NextButton = ((System.Windows.Controls.Button)(target));
            
            #line 751 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.NextButton.Click += new System.Windows.RoutedEventHandler(this.NextButton_Click);

            
            #line default
            #line hidden
            return;
            case 84:
            this.StopButton = ((System.Windows.Controls.Button)(target));
            
            #line 755 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.StopButton.Click += new System.Windows.RoutedEventHandler(this.StopButton_Click);

            
            #line default
            #line hidden
            return;
            case 85:
            this.TimeTableButton = ((System.Windows.Controls.Button)(target));
            
            #line 759 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.TimeTableButton.Click += new System.Windows.RoutedEventHandler(this.TimeTableButton_Click);

            
            #line default
            #line hidden
            return;
            case 86:
            this.RepeatButton = ((System.Windows.Controls.Button)(target));
            
            #line 762 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.RepeatButton.Click += new System.Windows.RoutedEventHandler(this.RepeatButton_Click);

            
            #line default
            #line hidden
            return;
            case 87:
            this.RepeatPath = ((System.Windows.Shapes.Path)(target));
            return;
            case 88:
            this.RecButton = ((System.Windows.Controls.Button)(target));
            
            #line 771 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.RecButton.Click += new System.Windows.RoutedEventHandler(this.RecStart_Click);

            
            #line default
            #line hidden
            return;
            case 89:
            this.RecPath = ((System.Windows.Shapes.Path)(target));
            return;
            case 90:
            this.EqualizerButton = ((System.Windows.Controls.Button)(target));
            
            #line 774 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.EqualizerButton.Click += new System.Windows.RoutedEventHandler(this.EqualizerButton_OnClick);

            
            #line default
            #line hidden
            return;
            case 91:
            this.EqualizerPopup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 92:
            this.ContrastSlider = ((System.Windows.Controls.Slider)(target));
            
            #line 780 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.ContrastSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.ContrastSlider_OnValueChanged);

            
            #line default
            #line hidden
            return;
            case 93:
            
            #line 789 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.ContrastButton_OnClick);

            
            #line default
            #line hidden
            return;
            case 94:
            this.BrightnessSlider = ((System.Windows.Controls.Slider)(target));
            
            #line 796 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.BrightnessSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.BrightnessSlider_OnValueChanged);

            
            #line default
            #line hidden
            return;
            case 95:
            
            #line 805 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.BrightnessButton_OnClick);

            
            #line default
            #line hidden
            return;
            case 96:
            this.SaturationSlider = ((System.Windows.Controls.Slider)(target));
            
            #line 812 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.SaturationSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.SaturationSlider_OnValueChanged);

            
            #line default
            #line hidden
            return;
            case 97:
            
            #line 821 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.SaturationButton_OnClick);

            
            #line default
            #line hidden
            return;
            case 98:
            this.HueSlider = ((System.Windows.Controls.Slider)(target));
            
            #line 828 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.HueSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.HueSlider_OnValueChanged);

            
            #line default
            #line hidden
            return;
            case 99:
            
            #line 837 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.HueButton_OnClick);

            
            #line default
            #line hidden
            return;
            case 100:
            this.AlwaysTopIcon = ((System.Windows.Controls.Button)(target));
            
            #line 847 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.AlwaysTopIcon.Click += new System.Windows.RoutedEventHandler(this.AlwaysTopIcon_Click);

            
            #line default
            #line hidden
            return;
            case 101:
            this.FullscreenButton = ((System.Windows.Controls.Button)(target));
            
            #line 853 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.FullscreenButton.Click += new System.Windows.RoutedEventHandler(this.Fullscreen_Click);

            
            #line default
            #line hidden
            return;
            case 102:
            this.GridResizeGrip = ((System.Windows.Controls.Grid)(target));
            
            #line 907 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.GridResizeGrip.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.GridResizeGrip_OnMouseLeftButtonDown);

            
            #line default
            #line hidden
            
            #line 908 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.GridResizeGrip.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.GridResizeGrip_OnMouseLeftButtonUp);

            
            #line default
            #line hidden
            
            #line 909 "..\..\..\Pages\VideoPlayer\LocalPlayer.xaml"
            this.GridResizeGrip.MouseMove += new System.Windows.Input.MouseEventHandler(this.GridResizeGrip_OnMouseMove);

            
            #line default
            #line hidden
            return;
            case 103:
            this.DigClock = ((belreren.Controls.Clock.DigitalClock)(target));
            return;
            case 104:
            this.NotificationPlayerInfo = ((belreren.Controls.Notification.PlayerNotifications)(target));
            return;
            case 105:
            this.KeyboardControlInfo = ((belreren.Controls.Notification.KeyboardControl)(target));
            return;
            case 106:
            this.EpgViewInfo = ((belreren.Controls.Epg.GuideChannelView)(target));
            return;
            case 107:
            this.EpgTimeTableView = ((belreren.Controls.Epg.TimeTableView)(target));
            return;
            case 108:
            this.NotificationsEpgInfo = ((belreren.Controls.Epg.GuideView)(target));
            return;
            case 109:
            this.RecSchedule = ((belreren.Controls.Schedule.RecordingSchedule)(target));
            return;
            case 110:
            this.SubDownloader = ((belreren.Gui.Local.SubDownloader)(target));
            return;
            case 111:
            this.Buffering = ((libthemes.Controls.Loaders.LoadingIndicator)(target));
            return;
            case 112:
            this.LoadingOnTop = ((System.Windows.Controls.Grid)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }

    public partial class LocalPlayer
    {
        private void UpdatePlayerInfo()
        {
            if (_notificationMessage.IsNullOrEmpty())
            {
                NotificationPlayerInfo.Opacity = 0;
                return;
            }

            if (IsUserInfoOpen)
            {
                GetStoryboardResource<Storyboard>("OpacityDown2Storyboard").Begin(NotificationPlayerInfo);
            }
            else
            {
                GetStoryboardResource<Storyboard>("OpacityUp2Storyboard").Begin(NotificationPlayerInfo);
            }

            RaisePropertyChanged(nameof(NotificationMessage));
        }

        private void FillTrackInfo()
        {
            TrackInfoClear();

            var tracks = _player.TrackList;
            if (tracks is { Count: > 0 })
            {
                if (tracks.TryGetValue(TrackType.Video, out var videoTracks) && videoTracks is { Count: > 1 })
                {
                    var currentTrack = _player.VideoTrack;
                    videoTracks.ForEachEnumerable(track =>
                    {
                        var item = new TrackItem(VideoTrackMenu, track.Key, track.Value, currentTrack, TrackType.Video);
                        VideoTrackMenu.Items.Add(item);
                        item.IsChecked = item.Index == currentTrack;
                    });

                    VideoTrackMenu.IsEnabled = true;
                }

                if (tracks.TryGetValue(TrackType.Audio, out var audioTracks) && audioTracks is { Count: > 1 })
                {
                    var currentTrack = _player.AudioTrack;
                    audioTracks.ForEachEnumerable(track =>
                    {
                        var item = new TrackItem(AudioTrackMenu, track.Key, track.Value, currentTrack, TrackType.Audio);
                        AudioTrackMenu.Items.Add(item);
                        item.IsChecked = item.Index == currentTrack;
                    });

                    AudioTrackMenu.IsEnabled = true;
                }

                if (tracks.TryGetValue(TrackType.Subtitle, out var subTracks) && subTracks is { Count: > 1 })
                {
                    var currentTrack = _player.SubtitleTrack;
                    subTracks.ForEachEnumerable(track =>
                    {
                        var item = new TrackItem(SubTrackMenu, track.Key, track.Value, currentTrack, TrackType.Subtitle);
                        SubTrackMenu.Items.Add(item);
                        item.IsChecked = item.Index == currentTrack;
                    });

                    SubTrackMenu.IsEnabled = true;
                }
            }
        }

        private void MediaEnded()
        {
            FullChannelName.Text = StringExtensions.Empty;
            NotificationMessage = _playbackFinishedString;
            MainWindow.Log.Write("Stream ended.");

            ResetPlayer();
        }

        private void MediaRepeatOne()
        {
            ItemSubDownload.IsEnabled = false;
            PlayAsync(CurrentEntry);

            NotificationMessage = _repeatOneString;
        }

        private void MediaRepeatAll()
        {
            ItemSubDownload.IsEnabled = false;
            MoveCurrent(true);

            NotificationMessage = _repeatAllString;
        }

        private void ShowMediaInfo()
        {
            MenuRecording.IsEnabled = true;
            MediaLoadedVisibility = Visibility.Visible;

            if (_epgItemTemp != null)
            {
                EpgNotification = _epgItemTemp;
            }

            NotificationMessage = $"{_playerPlayingString} | {_player.MediaTitle}";
            ItemSubDownload.IsEnabled = true;
            MainWindow.Log.Write($"Stream loaded. MediaTitle:{_player.MediaTitle}, ShowError: False).");
        }

        private void SchedulingOff()
        {
            MainWindow.Log.Write("Setting schedule off...");
            RecordingStop_Click(null, new RoutedEventArgs());
        }

        private void SchedulingOn()
        {
            MainWindow.Log.Write("Setting schedule on...");

            if (MainWindow.ConfigMng.Instance.RecordingLocation.IsNullOrEmpty())
            {
                MainWindow.ConfigMng.Instance.RecordingLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Resources.Name, Resources.RecDir);
            }

            if (MainWindow.ConfigMng.Instance.IsDigitalClock)
            {
                RecordingPulse.Margin = new Thickness(0, 95, 30, 0);
                RecRemaining.Margin = new Thickness(0, 160, 30, 0);
            }
            else
            {
                RecordingPulse.Margin = new Thickness(0, 55, 30, 0);
                RecRemaining.Margin = new Thickness(0, 120, 30, 0);
            }

            RecStart.IsChecked = true;
            _player.StartRecording(MainWindow.ConfigMng.Instance.RecordingLocation.GetCaptureFilePath("SchedulerRec", "mp4"));
            NotificationMessage = LanguageManager.GetLanguageValue("schedulingRecOn");

            try
            {
                RecPath.Fill = GetStoryboardResource<Brush>("RecordingBrush");
            }
            catch
            {
            }

            RecordingPulse.IsActive = true;
            var nextEntry = SchedulerService.GetNextEntry();

            if (RecSchedule.IsEnd && nextEntry != null)
            {
                RecRemaining.Text = nextEntry.ToString();
            }
            else
            {
                RecRemaining.Text = StringExtensions.Empty;
                RecRemaining.Visibility = Visibility.Collapsed;

                _recTimer.Stop();
            }
        }
    }
}
