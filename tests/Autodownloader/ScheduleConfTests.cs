/*
 * Checks ScheduleConf's next-point calculation for daily, weekly and monthly plans. It also checks
 * that a secure device's credentials survive AutodownloaderConfiguration's save, load, defaulting
 * and Clone, run in that order.
 */
using System;
using System.IO;
using Melvitia.AutodownloaderConf;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.DateTimeUtils;
using Xunit;

namespace Melvitia.Tests.Autodownloader
{
    public class ScheduleConfTests
    {
        [Fact]
        public void NextPointOfDailyWeeklyAndMonthlyPlans()
        {
            // 2026-12-16 is a Wednesday
            var now = new DateTime(2026, 12, 16, 10, 0, 0);

            var daily = new ScheduleConf { OnceDayTimeOfDay = new DateTime(1, 1, 1, 6, 30, 0) };
            // No OnceDayDays is set and a point is still found: 10:00 is past 06:30, so the next
            // point falls on the following day.
            Assert.True(daily.GetNearestPointDT(now, out DateTime next));
            Assert.Equal(new DateTime(2026, 12, 17, 6, 30, 0), next);

            var weekly = new ScheduleConf { OnceDayDays = DayOfWeekFlaggedEnum.Monday, OnceDayTimeOfDay = new DateTime(1, 1, 1, 8, 0, 0) };
            // From a Wednesday, the next Monday is five days on.
            Assert.True(weekly.GetNearestPointDT(now, out next));
            Assert.Equal(new DateTime(2026, 12, 21, 8, 0, 0), next);

            var monthly = new ScheduleConf { Kind = ScheduleKind.OnceAMonth, OnceMonthChoice = OnceMonthChoice.OtherDay, OnceMonthDay = 5, OnceMonthTimeOfDay = new DateTime(1, 1, 1, 7, 0, 0) };
            // Day 5 has already passed this month, so the point moves to the 5th of the next
            // month, across the year's end.
            Assert.True(monthly.GetNearestPointDT(now, out next));
            Assert.Equal(new DateTime(2027, 1, 5, 7, 0, 0), next);

            var none = new ScheduleConf { OnceDayDays = DayOfWeekFlaggedEnum.None };
            // With no day chosen there is no point, and false is returned.
            Assert.False(none.GetNearestPointDT(now, out next));
        }

        [Fact]
        public void SecureDeviceKeepsItsCredentialsThroughFileAndClone()
        {
            var conf = new AutodownloaderConfiguration();
            conf.DeviceConfs.Add(new DeviceConf(new MultiLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = 10001 } })
            {
                IsSecure = true, UserName = "admin", Password = new byte[] { 1, 2, 3 }
            });
            string file = Path.GetTempFileName();
            try
            {
                AutodownloaderConfiguration.SaveConf(conf, file);
                // The loaded copy gets its defaults before Clone, so the assertions cover values
                // that went through the file, the defaulting and the copy.
                AutodownloaderConfiguration loaded = AutodownloaderConfiguration.LoadConf(file);
                loaded.SetAllNotAssignedToDefault();
                DeviceConf dc = loaded.Clone().DeviceConfs[0];

                Assert.True(dc.IsSecure);
                Assert.Equal("admin", dc.UserName);
                Assert.Equal(new byte[] { 1, 2, 3 }, dc.Password);
                Assert.Equal(10001, ((ConnectionIdentTCPIP)dc.DevIdent.ConnIdent).Port);
                Assert.NotNull(loaded.AdvacedConf.ExportToCSVConf);
            }
            finally
            {
                File.Delete(file);
            }
            // Once the file is deleted, LoadConf returns null rather than throwing.
            Assert.Null(AutodownloaderConfiguration.LoadConf(file));
        }
    }
}
