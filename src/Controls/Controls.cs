using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using belreren.Language;
using belreren.Scheduling;

namespace belreren.Controls.Clock
{
    /// <summary>Hours, Minutes and Seconds shown as a clock.</summary>
    public class DigitalClock : TextBlock
    {
        private int _hours, _minutes, _seconds;

        public int Hours { get => _hours; set { _hours = value; Show(); } }
        public int Minutes { get => _minutes; set { _minutes = value; Show(); } }
        public int Seconds { get => _seconds; set { _seconds = value; Show(); } }

        private void Show() => Text = $"{_hours:00}:{_minutes:00}:{_seconds:00}";
    }
}

namespace belreren.Controls.Notification
{
    /// <summary>Shows the bound NotificationMessage.</summary>
    public class PlayerNotifications : ContentControl
    {
    }

    /// <summary>The keyboard shortcuts the player handles.</summary>
    public class KeyboardControl : TextBlock
    {
        public KeyboardControl() => Text = LanguageManager.GetLanguageValue("keyboardShortcuts");
    }
}

namespace belreren.Controls.Epg
{
    /// <summary>The current channel's programmes, set by the page.</summary>
    public class GuideChannelView : ItemsControl
    {
    }

    /// <summary>Each EPG channel's programme now, set by the page.</summary>
    public class TimeTableView : ItemsControl
    {
    }

    /// <summary>Shows the bound EpgNotification.</summary>
    public class GuideView : ContentControl
    {
    }
}

namespace belreren.Controls.Schedule
{
    /// <summary>Start time and optional end time of a recording; its button adds the entries to SchedulerService.</summary>
    public class RecordingSchedule : StackPanel
    {
        private readonly TextBox _start = new TextBox { Text = DateTime.Now.AddMinutes(5).ToString("HH:mm") };
        private readonly TextBox _end = new TextBox { Text = DateTime.Now.AddMinutes(65).ToString("HH:mm") };
        private readonly CheckBox _isEnd = new CheckBox { Content = LanguageManager.GetLanguageValue("recordingEnd") };

        public RecordingSchedule()
        {
            var add = new Button { Content = LanguageManager.GetLanguageValue("recordingSchedule") };
            add.Click += Add_Click;
            foreach (var child in new UIElement[] { new TextBlock { Text = LanguageManager.GetLanguageValue("recordingStart") }, _start, _isEnd, _end, add })
                Children.Add(child);
        }

        public bool IsEnd => _isEnd.IsChecked == true;

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            if (!TimeSpan.TryParse(_start.Text, out var start) || !TimeSpan.TryParse(_end.Text, out var end) && IsEnd)
                return;
            var startTime = DateTime.Today + start;
            if (startTime <= DateTime.Now)
                startTime = startTime.AddDays(1);
            SchedulerService.Add(startTime, ScheduleAction.Start);
            if (IsEnd)
            {
                var stopTime = DateTime.Today + end;
                while (stopTime <= startTime)
                    stopTime = stopTime.AddDays(1);
                SchedulerService.Add(stopTime, ScheduleAction.Stop);
            }
            Visibility = Visibility.Collapsed;
        }
    }
}

namespace libthemes.Controls.Loaders
{
    /// <summary>IsActive shows a pulsing mark.</summary>
    public class LoadingIndicator : Border
    {
        public LoadingIndicator()
        {
            Width = Height = 16;
            CornerRadius = new CornerRadius(8);
            Background = Brushes.Red;
            Visibility = Visibility.Collapsed;
        }

        public bool IsActive
        {
            get => Visibility == Visibility.Visible;
            set
            {
                Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                BeginAnimation(OpacityProperty, value
                    ? new DoubleAnimation(1, 0.2, TimeSpan.FromSeconds(0.8)) { AutoReverse = true, RepeatBehavior = RepeatBehavior.Forever }
                    : null);
            }
        }
    }
}
