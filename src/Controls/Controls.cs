/*
 * Small page controls: a clock text that redraws whenever one of its time fields changes, a fixed
 * key-help text, and empty EPG and notification containers. It also holds a panel that turns typed
 * start and end times into SchedulerService start and stop entries.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using belreren.Scheduling;

namespace belreren.Controls.Clock
{
    public class DigitalClock : TextBlock
    {
        /// <summary>
        /// Each setter redraws at once, with 00 padding, so 7 shows as 07.
        /// </summary>
        private int _hours, _minutes, _seconds;

        public int Hours { get => _hours; set { _hours = value; Show(); } }
        public int Minutes { get => _minutes; set { _minutes = value; Show(); } }
        public int Seconds { get => _seconds; set { _seconds = value; Show(); } }

        private void Show() => Text = $"{_hours:00}:{_minutes:00}:{_seconds:00}";
    }
}

namespace belreren.Controls.Notification
{
    public class PlayerNotifications : ContentControl
    {
    }

    public class KeyboardControl : TextBlock
    {
        /// <summary>
        /// The text describes the shortcuts handled by LocalPlayer's key handler.
        /// </summary>
        public KeyboardControl() => Text = "Space: play/pause\nF: fullscreen, Esc: leave it\nLeft/Right: seek 10 s\nUp/Down: volume\nM: mute\nEnter: open the selected row";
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

    public class GuideView : ContentControl
    {
    }
}

namespace belreren.Controls.Schedule
{
    /// <summary>Start time and optional end time of a recording; its button adds the entries to SchedulerService.</summary>
    public class RecordingSchedule : StackPanel
    {
        /// <summary>
        /// Defaults are computed once, when the panel is built: start five minutes and end
        /// sixty-five minutes after that moment.
        /// </summary>
        private readonly TextBox _start = new TextBox { Text = DateTime.Now.AddMinutes(5).ToString("HH:mm") };
        private readonly TextBox _end = new TextBox { Text = DateTime.Now.AddMinutes(65).ToString("HH:mm") };
        /// <summary>
        /// The end time is used only when this box is checked.
        /// </summary>
        private readonly CheckBox _isEnd = new CheckBox { Content = "End (HH:mm)" };

        public RecordingSchedule()
        {
            var add = new Button { Content = "Schedule" };
            add.Click += Add_Click;
            foreach (var child in new UIElement[] { new TextBlock { Text = "Start (HH:mm)" }, _start, _isEnd, _end, add })
                Children.Add(child);
        }

        public bool IsEnd => _isEnd.IsChecked == true;

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // && binds tighter than ||, so the click is ignored when the start fails to parse, or
            // when the end fails while End is checked. With End unchecked, any end text is let
            // through.
            if (!TimeSpan.TryParse(_start.Text, out var start) || !TimeSpan.TryParse(_end.Text, out var end) && IsEnd)
                return;
            // Times are taken as today's; a start that is not after now moves to tomorrow.
            var startTime = DateTime.Today + start;
            if (startTime <= DateTime.Now)
                startTime = startTime.AddDays(1);
            SchedulerService.Add(startTime, ScheduleAction.Start);
            if (IsEnd)
            {
                var stopTime = DateTime.Today + end;
                // The stop moves forward a day at a time until it is after the start. Example at
                // 23:58: start 23:30 becomes tomorrow 23:30; end 00:30 moves to tomorrow 00:30,
                // which is still earlier, then to the day after.
                while (stopTime <= startTime)
                    stopTime = stopTime.AddDays(1);
                SchedulerService.Add(stopTime, ScheduleAction.Stop);
            }
            // The panel hides itself only after scheduling; on bad input it stays open.
            Visibility = Visibility.Collapsed;
        }
    }
}
