/*
 * Declares IJReports, a console entry point plus report builders that take template and file-name
 * strings and default variables and return an int.
 */
using CoordShow;
using static ReportsDLL.ReportAdds;
using static CoordShow.TRGetStringByTypeFormat;
using ProTimeAffinityEnum = ReportsDLL.ProTimeAffinityEnum;


namespace ReportsDLL {
  /// <summary>
  /// ERROR is -1, so the following members are 0, 1 and 2, and COUNT equals 3, the number of valid
  /// values.
  /// </summary>
  public enum ProTimeAffinityEnum {
    PRO_TIME_AFFINITY_ERROR = -1,
    PRO_TIME_AFFINITY_INDEPENDENT,
    PRO_TIME_AFFINITY_DEPENDENT,
    PRO_TIME_AFFINITY_ACTIVE,
    PRO_TIME_AFFINITY_COUNT
  }  
  public interface IJReports  {
    void ConsoleMain(string[] args);
    int TestExport(string smrt, string sjson, string AJCS, int reptype, string lang, string ExpFN);
    int Report(string ATempl, string AJSONFNs, string AExpFNs, TRReportDefaultVars ADV);
    int NGSReport(string AJSONFNs, string AExpFNs, ReportAdds.TRReportDefaultVars ADV);
    int NGSReportECS(string AJSONFNs, string AExpFNs, ReportAdds.TRReportDefaultVars ADV);
  }
}
