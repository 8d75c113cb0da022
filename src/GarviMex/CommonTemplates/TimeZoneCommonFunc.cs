/*
 * Keeps the zone that ReportTime uses for local time: SetTimeZone resets it to UTC, then takes a
 * fixed offset for one of the listed codes, otherwise a system zone with that id, and keeps UTC
 * when neither matches.
 */
using System;

namespace TimeFunc
{
    // Временная зона для местного времени отчетов
    public class TimeZoneCommonFunc
    {
        public static TimeZoneInfo Zone = TimeZoneInfo.Utc;

        // Коды ISO из описания TRReportDefaultVars.TimeZone
        private static readonly string[] Codes = { "UTC", "CEST", "EST", "EDT" };
        /// <summary>
        /// Hour offsets matched to Codes by position; the zones built from them have no
        /// daylight-saving rules.
        /// </summary>
        private static readonly int[] CodeHours = { 0, 2, -5, -4 };

        public static void SetTimeZone(string ATimeZone)
        {
            Zone = TimeZoneInfo.Utc;
            int code = Array.IndexOf(Codes, ATimeZone);
            if (code >= 0)
                Zone = TimeZoneInfo.CreateCustomTimeZone(ATimeZone, TimeSpan.FromHours(CodeHours[code]), ATimeZone, ATimeZone);
            else if (!string.IsNullOrEmpty(ATimeZone) && TimeZoneInfo.TryFindSystemTimeZoneById(ATimeZone, out TimeZoneInfo zone))
                Zone = zone;
        }
    }
}
