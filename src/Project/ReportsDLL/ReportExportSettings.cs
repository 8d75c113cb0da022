/*
 * Picks the Stimulsoft export settings object for a file extension or an export format number.
 */
using Stimulsoft.Report.Export;

namespace AuxDataDLL.ReportExportSettings
{
    // Настройки экспорта отчетов по расширению файла или по номеру формата сохранения
    public class ExportSettings
    {
        // Номер формата сохранения - номер формата экспорта, который JReports.GetStiExportFormatByExt дает расширению
        public static StiPageRangeExportSettings GetSettingsByExt(string AExt)
        {
            // Goes through the export format enum, so an extension and its format number always
            // get the same settings.
            return GetSettingsBySaveFormat((int)ReportsDLL.JReports.GetStiExportFormatByExt(AExt));
        }

        public static StiPageRangeExportSettings GetSettingsBySaveFormat(int AExportFormat)
        {
            // Any number other than 1 to 8, including 0, gets text export settings.
            switch (AExportFormat)
            {
                case 1: return new StiCsvExportSettings();
                case 2: return new StiHtmlExportSettings();
                case 3: return new StiPdfExportSettings();
                case 4: return new StiWord2007ExportSettings();
                case 5: return new StiExcel2007ExportSettings();
                case 6: return new StiOdsExportSettings();
                case 7: return new StiOdtExportSettings();
                case 8: return new StiJpegExportSettings();
                default: return new StiTxtExportSettings();
            }
        }
    }
}
