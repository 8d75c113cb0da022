/*
 * Checks DateTimeConverter and TimeSpanConverter for each time-type key and view-type key, using
 * SetTimeZone for local time. It also checks that an empty key or "-1" falls back to the
 * ReportTime defaults, and that a report gets its time variables from TRReportDefaultVars.
 */
using ReportsDLL;
using TimeFunc;
using Xunit;
using static ReportsDLL.ReportAdds;

namespace ReportTests;

public class TimeTests : ReportTestBase
{
    [Fact]
    public void DateTimeConverterShowsEachTimeType()
    {
        TimeZoneCommonFunc.SetTimeZone("EST");
        // Time key "0" is GPS, 18 s ahead of UTC in 2024; in late 2016 the lead is 17 s, so
        // 23:59:42 becomes 23:59:59.
        Assert.Equal("2024-03-01 12:00:18", ReportFunc.DateTimeConverter("2024-03-01T12:00:00Z", "0", "0", ""));
        Assert.Equal("2016-12-31 23:59:59", ReportFunc.DateTimeConverter("2016-12-31T23:59:42Z", "0", "0", ""));
        Assert.Equal("2024-03-01 12:00:00", ReportFunc.DateTimeConverter("2024-03-01T12:00:00Z", "1", "0", ""));
        // Key "2" is local time: EST is UTC − 5, so 07:00.
        Assert.Equal("2024-03-01 07:00:00", ReportFunc.DateTimeConverter("2024-03-01T12:00:00Z", "2", "0", ""));
        TimeZoneCommonFunc.SetTimeZone("Europe/Berlin");
        // Berlin in summer is UTC + 2, and an unknown zone leaves UTC.
        Assert.Equal("2024-07-01 14:00:00", ReportFunc.DateTimeConverter("2024-07-01T12:00:00Z", "2", "0", ""));
        TimeZoneCommonFunc.SetTimeZone("Nowhere/Unknown");
        Assert.Equal("2024-07-01 12:00:00", ReportFunc.DateTimeConverter("2024-07-01T12:00:00Z", "2", "0", ""));
    }

    [Fact]
    public void DateTimeConverterShowsViewTypes()
    {
        DateTime time = new DateTime(2024, 3, 1, 12, 0, 0, 250, DateTimeKind.Utc);
        // View "1" adds milliseconds.
        Assert.Equal("2024-03-01 12:00:18.250", ReportFunc.DateTimeConverter(time, "0", "1", ""));
        // View "2" gives GPS week and seconds of week: 475218.25 = 5 · 86400 + 43200 + 18 + 0.25.
        Assert.Equal("2303 475218.25", ReportFunc.DateTimeConverter(time, "0", "2", ""));
        // View "4" uses the given format.
        Assert.Equal("24/03", ReportFunc.DateTimeConverter(time, "1", "4", "yy/MM"));
        // View "6" is the day of year: 31 + 29 + 1 = 61 in the leap year 2024.
        Assert.Equal("61", ReportFunc.DateTimeConverter(time, "1", "6", ""));
        // View "7" gives seconds of day, 43200.25.
        Assert.Equal("43200.25", ReportFunc.DateTimeConverter(time, "1", "7", ""));
        Assert.Equal("0.00:01:30", ReportFunc.TimeSpanConverter("0001-01-01T00:01:30", "0", ""));
        // Span key "3" gives seconds.
        Assert.Equal("90.5", ReportFunc.TimeSpanConverter(new DateTime(TimeSpan.FromSeconds(90.5).Ticks), "3", ""));
        // 2020 has 366 days, so half of it is 183 days after 1 January, which is 2 July.
        Assert.Equal("2020-07-02T00:00:00.000Z", ReportTime.Epoch2ISO8601(2020.5));
    }

    [Fact]
    public void EmptyOrMinusOneKeyTakesTheDefault()
    {
        ReportTime.DefaultType = TETimeType.ttGPS;
        ReportTime.DefaultViewType = TETimeViewType.tetvtYearDay;
        // Time key "-1" and view key "" take the defaults GPS and YearDay, which gives 61.
        Assert.Equal("61", ReportFunc.DateTimeConverter("2024-03-01T12:00:00Z", "-1", "", ""));
        Assert.Equal(ReportFunc.DateTimeConverter("2024-03-01T12:00:00Z", "0", "6", ""), ReportFunc.DateTimeConverter("2024-03-01T12:00:00Z", "", "-1", ""));
    }

    [Fact]
    public void ReportGetsTimeVariables()
    {
        string template = "{TimeType} {GetVarKeyName(this, \"TimeType\", TimeType)} {ViewTimeType} [{TimeFormat}] {DateTimeConverter(Points.Time, TimeType, ViewTimeType, TimeFormat)}\n";

        // Without defaults, TimeType is 1 (UTC), the view is 0 and the format is yyyy-MM-dd
        // HH:mm:ss.
        Assert.Equal("1  UTC 0 [yyyy-MM-dd HH:mm:ss] 2024-03-01 12:00:00\n", Report(template));
        Assert.Equal("0  GPS 4 [yyyy-MM-dd HH:mm:ss] 2024-03-01 12:00:18\n", Report(template, defaults: new TRReportDefaultVars("", ATime: 0, AViewTime: 4)));
    }
}
