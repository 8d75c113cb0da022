/*
 * Turns a UTC timestamp from the database into report text as GPS, UTC or local time in one of
 * several views, and also formats durations and decimal-year epochs. Convert first picks the time
 * scale, adding leap seconds for GPS or converting through TimeZoneCommonFunc.Zone for local time,
 * and then picks the view. Both choices arrive as numeric string keys that GetKey parses, falling
 * back to the defaults. The *_lang fields start as the English texts and are replaced by
 * Localization, after which FillKeyAndValues copies them into the Key and Values arrays, so
 * localization has to run first.
 */
using System;
using System.Globalization;
using System.Linq;
using CoordShow;

namespace TimeFunc
{
    // Время отчетов: типы времени, виды отображения и форматы
    public class ReportTime
    {
        public static string typeName = "Time type";
        /// <summary>
        /// Convert casts the chosen key straight to TETimeType, so the key offered for a name
        /// selects that time type only when it equals the enum value.
        /// </summary>
        public static string[] types_Names = { "GPS", "UTC", "Local" };
        public static string typeName_lang = typeName;
        /// <summary>
        /// Starts as the very same array object as types_Names, so the English texts stay intact
        /// only because localization replaces the whole field and never its elements; the same
        /// holds for the other *_lang arrays.
        /// </summary>
        public static string[] types_Names_lang = types_Names;
        public static string[] types_Key = null;
        public static string[] types_Values = null;
        public static TETimeType DefaultType = TETimeType.ttUTC;

        public static string viewTypeName = "Time view type";
        public static string[] viewTypes_Names = { "Date and time", "Date and time with milliseconds", "GPS week and seconds", "Seconds",
            "By format", "Day of week", "Day of year", "Seconds of day" };
        public static string viewTypeName_lang = viewTypeName;
        public static string[] viewTypes_Names_lang = viewTypes_Names;
        public static string[] viewTypes_Key = null;
        public static string[] viewTypes_Values = null;
        public static TETimeViewType DefaultViewType = TETimeViewType.tetvtDateTime;

        public static string formatName = "Time format";
        public static string formatName_lang = formatName;
        public static string[] formats = { "yyyy-MM-dd HH:mm:ss", "G", "g", "d", "D", "T", "t", "s", "u" };
        /// <summary>
        /// Static initializers run in textual order, so formats must stay declared above this line,
        /// or type initialization fails on a null array.
        /// </summary>
        public static string DefaultFormatString = formats[0];

        // Начало шкалы GPS и даты, с которых GPS опережает UTC на очередную секунду
        private static readonly DateTime GPSEpoch = new DateTime(1980, 1, 6, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Each date is when GPS time moved one more second ahead of UTC. Convert counts the dates
        /// not later than the time, so their order does not matter, but a new leap second needs a
        /// new entry; all 18 are passed from 2017 on, giving +18 s.
        /// </summary>
        private static readonly DateTime[] LeapSeconds = {
            new DateTime(1981, 7, 1), new DateTime(1982, 7, 1), new DateTime(1983, 7, 1), new DateTime(1985, 7, 1),
            new DateTime(1988, 1, 1), new DateTime(1990, 1, 1), new DateTime(1991, 1, 1), new DateTime(1992, 7, 1),
            new DateTime(1993, 7, 1), new DateTime(1994, 7, 1), new DateTime(1996, 1, 1), new DateTime(1997, 7, 1),
            new DateTime(1999, 1, 1), new DateTime(2006, 1, 1), new DateTime(2009, 1, 1), new DateTime(2012, 7, 1),
            new DateTime(2015, 7, 1), new DateTime(2017, 1, 1) };

        /// <summary>
        /// Takes the *_lang arrays as they are at call time and keeps those references, so it must
        /// run after setLocalization; a later change of language leaves Values on the old texts
        /// until this runs again.
        /// </summary>
        public static void FillKeyAndValues()
        {
            types_Key = TRGetStringByTypeFormat.GetNumberOfArray(types_Names_lang);
            types_Values = types_Names_lang;
            viewTypes_Key = TRGetStringByTypeFormat.GetNumberOfArray(viewTypes_Names_lang);
            viewTypes_Values = viewTypes_Names_lang;
        }

        public static string[] GetFormatsSamples(CultureInfo culture)
        {
            // One sample per entry of formats, in the same order, so each can be shown beside its
            // format; "yyyy-MM-dd HH:mm:ss" gives 2024-03-01 13:45:30.
            DateTime sample = new DateTime(2024, 3, 1, 13, 45, 30, 250);
            return formats.Select(f => sample.ToString(f, culture)).ToArray();
        }

        // Ключ переменной отчета ("0", "1", ...); пустой или "-1" - по умолчанию
        private static int GetKey(string sKey, int ADefault)
        {
            // Null, non-numeric text, "-1" or any other negative number gives the default; a
            // number beyond the enum still passes and then lands in the default branch of the
            // switch that casts it.
            return int.TryParse(sKey, out int key) && key >= 0 ? key : ADefault;
        }

        // Время базы данных (UTC) как время GPS, UTC или местное и его отображение
        public static string Convert(DateTime value, string sType, string sViewType, string sFormat)
        {
            // Marks the value as UTC without shifting it, whatever its Kind; ConvertTimeFromUtc
            // would throw for a value of Local kind.
            DateTime utc = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            DateTime time = utc;
            switch ((TETimeType)GetKey(sType, (int)DefaultType))
            {
                case TETimeType.ttGPS:
                    // One second per leap date reached: 2020-01-01 00:00:00 UTC passes all 18
                    // dates and becomes 00:00:18 GPS.
                    time = utc.AddSeconds(LeapSeconds.Count(d => d <= utc));
                    break;
                case TETimeType.ttLocal:
                    // Uses whatever zone SetTimeZone last set, which is UTC until then.
                    time = TimeZoneInfo.ConvertTimeFromUtc(utc, TimeZoneCommonFunc.Zone);
                    break;
            }
            // Measured from the time chosen above, so week and seconds are GPS ones only when the
            // type is GPS; for UTC or local time they are shifted by the leap seconds or the zone
            // offset.
            TimeSpan fromGPS = time - GPSEpoch;
            switch ((TETimeViewType)GetKey(sViewType, (int)DefaultViewType))
            {
                case TETimeViewType.tetvtDateTimeMsec:
                    return time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                case TETimeViewType.tetvtWeekSec:
                    // Whole weeks, then seconds into the week: 1980-01-20 12:00 is 14.5 days after
                    // the epoch, so week 2 and 43200 seconds. Before the epoch both parts come out
                    // negative.
                    return ((int)(fromGPS.TotalDays / 7)).ToString() + " " + (fromGPS.TotalSeconds % (7 * 86400)).ToString("0.###", CultureInfo.InvariantCulture);
                case TETimeViewType.tetvtSec:
                    return fromGPS.TotalSeconds.ToString("0.###", CultureInfo.InvariantCulture);
                case TETimeViewType.tetvtByFormat:
                    // Unlike the views with fixed output, this uses the current thread culture,
                    // and an invalid format string throws FormatException.
                    return time.ToString(string.IsNullOrEmpty(sFormat) ? DefaultFormatString : sFormat);
                case TETimeViewType.tetvtWeekDay:
                    return time.ToString("dddd");
                case TETimeViewType.tetvtYearDay:
                    return time.DayOfYear.ToString();
                case TETimeViewType.tetvtDaySec:
                    return time.TimeOfDay.TotalSeconds.ToString("0.###", CultureInfo.InvariantCulture);
                default:
                    return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
        }

        // Промежуток времени, хранимый как DateTime
        public static string ConvertTimeSpan(DateTime value, string sViewType, string sFormat)
        {
            // The ticks since DateTime.MinValue are read as the duration, so 0001-01-02 03:00 is 1
            // day 3 hours and the default view prints 1.03:00:00.
            TimeSpan span = new TimeSpan(value.Ticks);
            switch ((TETimeViewType)GetKey(sViewType, (int)DefaultViewType))
            {
                case TETimeViewType.tetvtSec:
                // For a duration, seconds of day are the total seconds, not reduced to a single
                // day.
                case TETimeViewType.tetvtDaySec:
                    return span.TotalSeconds.ToString("0.###", CultureInfo.InvariantCulture);
                case TETimeViewType.tetvtByFormat:
                    // Formats the DateTime itself, so the default HH:mm:ss drops whole days: 1 day
                    // 3 hours prints 03:00:00.
                    return value.ToString(string.IsNullOrEmpty(sFormat) ? "HH:mm:ss" : sFormat);
                case TETimeViewType.tetvtDateTimeMsec:
                    return span.ToString(@"d\.hh\:mm\:ss\.fff");
                default:
                    return span.ToString(@"d\.hh\:mm\:ss");
            }
        }

        // Эпоха в десятичных годах как строка ISO 8601 UTC
        public static string Epoch2ISO8601(double epoch)
        {
            // Zero and negative epochs give an empty string.
            if (epoch < 1)
                return "";
            int year = (int)Math.Floor(epoch);
            DateTime start = new DateTime(year, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The fraction is scaled by that year's own length, 366 days in a leap year: 2024.5 is
            // 183 days after 1 January, so 2024-07-02T00:00:00.000Z.
            return start.AddTicks((long)((start.AddYears(1) - start).Ticks * (epoch - year))).ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
        }
    }
}
