/*
 * Writes a German language file into the Localization folder under the program folder, applies it
 * to a report before loading a template, then renders the report. The checks cover the culture set
 * on the report, a variable alias, and the latitude axis name in the rendered text.
 * LocalizationFunc.Free then brings back the built-in English texts in CoordSys. The folder is
 * deleted in finally so that later tests do not pick up the file.
 */
using CSTransform;
using LocalizationJR;
using Stimulsoft.Report;
using Xunit;
using static ReportsDLL.ReportAdds;

namespace ReportTests;

public class LocalizationTests : ReportTestBase
{
    [Fact]
    public void LanguageFileReplacesTextsUntilFree()
    {
        string folder = Path.Combine(AppContext.BaseDirectory, "Localization");
        Directory.CreateDirectory(folder);
        // TELocStr_Names is read by position: its sixth entry "Breite" takes the place of the
        // latitude name.
        File.WriteAllText(Path.Combine(folder, "de-DE.json"), "{\"CoordSystem_Name\": \"Koordinatensystem\", \"TELocStr_Names\": "
            + "[\"Ellipsoidisch\", \"Orthometrisch\", \"Nord\", \"Ost\", \"Länge\", \"Breite\", \"Höhe\", \"Kov\", \"Kor\", \"Sigma\", \"N\", \"O\", \"H\"]}");
        string template = Write("t.mrt", "{GetAxisNameCoordSysX(CoordSys, UnitType)}");
        try
        {
            StiReport report = new StiReport();
            // The localization is set before Load and before the variables and functions are
            // added, which is the order the assertions rely on.
            Localization.setLocalization(report, "de-DE");
            report.Load(template);
            AddDefaultVars(report, new TRReportDefaultVars(""), false);
            AddDefaultFunc();
            report.Render(false);

            Assert.Equal("de-DE", report.GlobalizationManager.Culture.Name);
            Assert.Equal("Koordinatensystem", report.Dictionary.Variables["CoordSys"].Alias);
            Assert.Equal("Breite", report.RenderedText);

            // After Free, the static texts are English again.
            LocalizationFunc.Free();
            Assert.Equal("Coordinate System", CoordSys.CoordSystem_Name_lang);
            Assert.Equal("Latitude", CoordSys.TELocStr_Names_lang[(int)CoordSys.TELocStr.teLatitude]);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
