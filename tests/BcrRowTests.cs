using System;
using System.Globalization;
using Xunit;

namespace VisionCommon.Tests
{
    public class BcrRowTests
    {
        // BcrResultItemManager.GetBcrResultItem itself calls CoordUnitValueConverter (a WPF value
        // converter) and cannot run under Mono; its time column comes from here.
        [Fact]
        public void TimeStampIsTheCurrentTimeToTheMillisecond()
        {
            var subSys = new SubSysInfo(new UnitInfo(eUnitId.Unit1, "U1"), eSubSysId.SubSys1, "S1");
            DateTime before = DateTime.Now.AddMilliseconds(-1);

            string stamp = ItemManagerBase.GetTimeStamp(subSys, new PatternResult());

            DateTime time = DateTime.ParseExact(stamp, "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            Assert.InRange(time, before, DateTime.Now);
        }
    }
}
