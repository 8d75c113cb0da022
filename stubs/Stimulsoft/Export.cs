// Stand-in for Stimulsoft Reports (Stimulsoft.Report.Export): only the members that report calls.
using System.Text;

namespace Stimulsoft.Report.Export
{
    /// <summary>
    /// Has no members here, unlike Stimulsoft, whose version carries the page range to export.
    /// </summary>
    public class StiPageRangeExportSettings { }

    public class StiTxtExportSettings : StiPageRangeExportSettings
    {
        public bool KillSpaceLines { get; set; } = true;
        public bool CutLongLines { get; set; } = true;
        public bool PutFeedPageCode { get; set; } = true;
        public Encoding Encoding { get; set; }
    }

    public class StiCsvExportSettings : StiPageRangeExportSettings { }
    public class StiHtmlExportSettings : StiPageRangeExportSettings { }
    public class StiPdfExportSettings : StiPageRangeExportSettings { }
    public class StiWord2007ExportSettings : StiPageRangeExportSettings { }
    public class StiExcel2007ExportSettings : StiPageRangeExportSettings { }
    public class StiOdsExportSettings : StiPageRangeExportSettings { }
    public class StiOdtExportSettings : StiPageRangeExportSettings { }
    public class StiJpegExportSettings : StiPageRangeExportSettings { }
}
