/*
 * Keeps recording start and stop entries sorted by time, with one shared Timer armed for the
 * earliest entry. Add inserts and re-sorts under a lock on the list, then calls Arm. When the
 * timer fires, Fire takes the head only if it is due, raises SchedulingOn or SchedulingOff on the
 * timer thread and arms again, so entries fire one at a time in time order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using belreren.Language;

namespace belreren.Scheduling
{
    public enum ScheduleAction { Start, Stop }

    public record ScheduleEntry(DateTime Time, ScheduleAction Action)
    {
        /// <summary>What comes next, when, and how long until then.</summary>
        public override string ToString()
        {
            var left = Time - DateTime.Now;
            var text = LanguageManager.GetLanguageValue(Action == ScheduleAction.Start ? "recordingStartsAt" : "recordingStopsAt");
            // Time left stops at zero once the entry is past; an entry 90 seconds ahead shows
            // (00:01:30).
            return $"{text} {Time:HH:mm:ss} ({(left > TimeSpan.Zero ? left : TimeSpan.Zero):hh\\:mm\\:ss})";
        }
    }

    /// <summary>The start and stop entries of a scheduled recording, each fired on its time (on a timer thread).</summary>
    public static class SchedulerService
    {
        private static readonly List<ScheduleEntry> Pending = new List<ScheduleEntry>();
        /// <summary>
        /// Built with no due time, so it stays idle until Arm calls Change.
        /// </summary>
        private static readonly Timer Timer = new Timer(_ => Fire());

        public static event Action SchedulingOn;
        public static event Action SchedulingOff;

        public static void Add(DateTime time, ScheduleAction action)
        {
            lock (Pending)
            {
                Pending.Add(new ScheduleEntry(time, action));
                Pending.Sort((a, b) => a.Time.CompareTo(b.Time));
            }
            Arm();
        }

        public static ScheduleEntry GetNextEntry()
        {
            lock (Pending)
                return Pending.Count > 0 ? Pending[0] : null;
        }

        private static void Arm()
        {
            var next = GetNextEntry();
            // A past entry gives 0 and fires at once. The clamp keeps the wait under about 24.8
            // days; an entry further off makes the timer fire early, find nothing due and re-arm.
            var due = next == null ? Timeout.Infinite : (long)Math.Clamp((next.Time - DateTime.Now).TotalMilliseconds, 0, int.MaxValue);
            Timer.Change(due, Timeout.Infinite);
        }

        private static void Fire()
        {
            ScheduleEntry entry;
            lock (Pending)
            {
                // The time is checked again because an early tick must leave the head in place.
                entry = Pending.Count > 0 && Pending[0].Time <= DateTime.Now ? Pending[0] : null;
                if (entry != null)
                    Pending.RemoveAt(0);
            }
            if (entry != null)
                (entry.Action == ScheduleAction.Start ? SchedulingOn : SchedulingOff)?.Invoke();
            Arm();
        }
    }
}
