/*
 * Fields for the named elements of the player page, shared by its members. They cover the grids
 * for live, VOD, series and favorite rows, the video host, the track and device menus, and the
 * sliders. They also cover the page's own clock, EPG, schedule and subtitle controls.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using belreren.Controls.Clock;
using belreren.Controls.Epg;
using belreren.Controls.Notification;
using belreren.Controls.Schedule;
using belreren.Gui.Local;
using libthemes.Controls.Loaders;

namespace belreren.Pages.VideoPlayer
{
    // The named elements of LocalPlayer.xaml, as the markup compiler would declare them.
    public partial class LocalPlayer
    {
        /// <summary>
        /// The page itself; the preview mouse-down handler gives it keyboard focus.
        /// </summary>
        internal LocalPlayer PlayerPage;
        internal Grid ContainerGrid, TopBar, BackGrid, RightPanel, BottomBar, GridResizeGrip, LoadingOnTop;
        /// <summary>
        /// Its window handle is passed to MpvPlayer.
        /// </summary>
        internal libmpv.Host.VideoView Videoview;
        internal ContextMenu LocalPlayerMenu;
        /// <summary>
        /// The three track menus are emptied and disabled on each reset; AudioDeviceMenu gets one
        /// item per player audio device.
        /// </summary>
        internal MenuItem ItemCopyToClipboard, AspectMenu, MenuRecording, RecStart, AudioTrackMenu, AudioDeviceMenu, VideoTrackMenu, SubTrackMenu, ItemSubDownload;
        internal Image LogoImg;
        internal TextBlock FullChannelName, AccBlock, AccNameBlock, RecRemaining;
        internal Button EpgButton, HideSideBar, ReloadAccountButton, BackLiveCategory, BackVodCategory, BackSeriesCategory, MuteButton, PreviousButton,
            TogglePlay, NextButton, StopButton, TimeTableButton, RepeatButton, RecButton, EqualizerButton, AlwaysTopIcon, FullscreenButton;
        internal Border BorderShowList;
        internal System.Windows.Shapes.Path PathShowList, ReloadPathAcc, RepeatPath, RecPath;
        internal TabItem LiveTabItem, VodTabItem, SeriesTabItem, FavoriteTabItem;
        /// <summary>
        /// Each grid gets one text column, added in the constructor.
        /// </summary>
        internal DataGrid LiveDataGrid, VodDataGrid, SeriesDataGrid, FavoriteDataGrid;
        /// <summary>
        /// Indicators switched on and off through IsActive.
        /// </summary>
        internal LoadingIndicator RecordingPulse, Buffering;
        /// <summary>
        /// VideoSlider's value over its Maximum gives the seek position.
        /// </summary>
        internal Slider VideoSlider, VolumeSlider, ContrastSlider, BrightnessSlider, SaturationSlider, HueSlider;
        internal StackPanel PlayStackPanel;
        internal Popup EqualizerPopup;
        internal DigitalClock DigClock;
        internal PlayerNotifications NotificationPlayerInfo;
        internal KeyboardControl KeyboardControlInfo;
        internal GuideChannelView EpgViewInfo;
        internal TimeTableView EpgTimeTableView;
        internal GuideView NotificationsEpgInfo;
        /// <summary>
        /// Both panels are shown and hidden through Toggle.
        /// </summary>
        internal RecordingSchedule RecSchedule;
        internal SubDownloader SubDownloader;
        private bool _contentLoaded;
    }
}
