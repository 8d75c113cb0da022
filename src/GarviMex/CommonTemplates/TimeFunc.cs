/*
 * Enums for how a time is displayed and which time scale it uses.
 */
namespace TimeFunc
{
  public enum TETimeViewType { tetvtDateTime, tetvtDateTimeMsec, tetvtWeekSec, tetvtSec, tetvtByFormat, tetvtWeekDay, tetvtYearDay, tetvtDaySec }

  public enum TETimeType { ttGPS, ttUTC, ttLocal }
}
