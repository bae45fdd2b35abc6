/*
 * Checks that the static scheduler fires entries at their times through the SchedulingOn and
 * SchedulingOff events and then drops them from the pending list. Entries are added out of time
 * order. GetNextEntry must still return the earliest one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using belreren.Scheduling;
using Xunit;

namespace belreren.Tests
{
    public class SchedulerServiceTests
    {
        [Fact]
        public void EntriesFireInTimeOrderAndLeaveThePendingList()
        {
            var fired = new List<string>();
            var done = new ManualResetEventSlim();
            Action on = () => fired.Add("on");
            // The Stop handler sets done, so the wait below ends once the later entry has fired.
            Action off = () => { fired.Add("off"); done.Set(); };
            SchedulerService.SchedulingOn += on;
            SchedulerService.SchedulingOff += off;
            var start = DateTime.Now.AddMilliseconds(300);

            SchedulerService.Add(start.AddMilliseconds(300), ScheduleAction.Stop);
            SchedulerService.Add(start, ScheduleAction.Start);
            var next = SchedulerService.GetNextEntry();
            Assert.Equal((start, ScheduleAction.Start), (next.Time, next.Action));
            Assert.Contains($"{start:HH:mm:ss}", next.ToString());

            Assert.True(done.Wait(TimeSpan.FromSeconds(5)));
            SchedulerService.SchedulingOn -= on;
            SchedulerService.SchedulingOff -= off;
            Assert.Equal(new[] { "on", "off" }, fired);
            // After both entries have fired, nothing should remain pending.
            Assert.Null(SchedulerService.GetNextEntry());
        }
    }
}
