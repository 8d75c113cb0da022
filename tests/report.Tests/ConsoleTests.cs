/*
 * Runs the program's command line through RunConsole and JReports.Report on templates and JSON
 * written into the test folder, then checks exit codes, printed text and exported files. Every
 * test uses the same shared static state that ReportTestBase resets. The JSON argument and the
 * export argument are lists split on ';' and are paired by position. A switch such as /D or /R can
 * stand in the export place. Report defaults come either from a JSON file or from numbers that
 * follow a file name that does not exist.
 */
using Newtonsoft.Json;
using ReportsDLL;
using Stimulsoft.Base;
using Xunit;
using static ReportsDLL.ReportAdds;

namespace ReportTests;

public class ConsoleTests : ReportTestBase
{
    /// <summary>
    /// The first line shows the name of the CoordSys variable, which comes out as WGS84 when no
    /// defaults are given; the second line repeats for each row of the Points table.
    /// </summary>
    private const string Template = "Points of {GetNameCoordSys(CoordSys)}\n{Points.Name} {Points.Lat}\n";

    [Fact]
    public void TooFewArgumentsPrintUsageAndFail()
    {
        // With only two arguments the program prints its usage text and returns a non-zero code;
        // the /TEST call below with six arguments fails as well, while the passing /TEST calls at
        // the end of the file give seven.
        var (code, output) = RunConsole("t.mrt", "d.json");
        Assert.NotEqual(0, code);
        Assert.Contains("report /NGS <json", output);
        Assert.NotEqual(0, RunConsole("/TEST", "t.mrt", "d.json", "x.jcs", "2", "en-US").Code);
    }

    [Fact]
    public void EachJsonFileGoesToItsExport()
    {
        string template = Write("t.mrt", Template);
        // The two JSON paths pair with a.txt and b.csv in order, so each export holds only the
        // points of its own file.
        string jsons = Write("a.json", "{\"Points\": [{\"Name\": \"A1\", \"Lat\": 1.5}, {\"Name\": \"A2\", \"Lat\": 2}]}") + ";" + Write("b.json", "{\"Points\": [{\"Name\": \"B1\", \"Lat\": 3}]}");
        string exports = Path.Combine(Dir, "a.txt") + ";" + Path.Combine(Dir, "b.csv");

        var (code, _) = RunConsole(template, jsons, exports);

        Assert.Equal(0, code);
        // Lat 2 prints as "2" and not "2.0": the JSON converter keeps it as an integer value,
        // while 1.5 stays a double.
        Assert.Equal("Points of WGS84\nA1 1.5\nA2 2\n", File.ReadAllText(Path.Combine(Dir, "a.txt")));
        Assert.Equal("Points of WGS84\nB1 3\n", File.ReadAllText(Path.Combine(Dir, "b.csv")));
        // The export format is chosen from the file extension, so ".xlsx" maps to Excel2007.
        Assert.Equal(Stimulsoft.Report.StiExportFormat.Excel2007, JReports.GetStiExportFormatByExt(".xlsx"));
        // Running a report registers the DejaVuSans font from Templates/ttf under the program
        // folder.
        Assert.Contains(Path.Combine(AppContext.BaseDirectory, "Templates", "ttf", "DejaVuSans.ttf"), StiFontCollection.FontFiles);
    }

    [Fact]
    public void DataOnlyRendersNothingAndViewPrints()
    {
        string template = Write("t.mrt", Template), json = Write("d.json", PointsJson);

        // /D returns 0 without printing anything, while /R writes the rendered text to the
        // console.
        Assert.Equal((0, ""), RunConsole(template, json, "/D"));
        Assert.Equal((0, "Points of WGS84\nP1 45\n"), RunConsole(template, json, "/R"));
    }

    [Fact]
    public void MissingTemplateAndUnequalListsGiveTheirCodes()
    {
        string json = Write("d.json", PointsJson);
        // A template that does not exist gives exit code 3; two JSON files with a single export
        // gives exit code 4.
        Assert.Equal(3, RunConsole(Path.Combine(Dir, "none.mrt"), json, "/R").Code);
        Assert.Equal(4, RunConsole(Write("t.mrt", Template), json + ";" + json, Path.Combine(Dir, "a.txt")).Code);
    }

    [Fact]
    public void AnExceptionIsPrintedAndLogged()
    {
        // A JSON path that does not exist makes the run fail, and its path appears both in the
        // console output and in the log file that the base constructor placed in the test folder.
        var (code, output) = RunConsole(Write("t.mrt", Template), Path.Combine(Dir, "none.json"), "/R");

        Assert.NotEqual(0, code);
        Assert.Contains("none.json", output);
        Assert.Contains("none.json", File.ReadAllText(JReports.LogFileName));
    }

    [Fact]
    public void DefaultsComeFromAFileOrFromArguments()
    {
        // The six variables print in this order: UnitType, TimeType, AngleType, AngleRound,
        // LengthRound, ProjectEpoch.
        string template = Write("t.mrt", "{UnitType} {TimeType} {AngleType} {AngleRound} {LengthRound} {ProjectEpoch}\n"), json = Write("d.json", PointsJson);
        // Members left out of the constructor keep its defaults; the serialized object is then
        // passed as the fourth argument.
        TRReportDefaultVars defaults = new TRReportDefaultVars("", AUnit: 4, ATime: 0, AAngleRound: 2, APrjEpoch: 2020.5);
        string file = Write("defaults.json", JsonConvert.SerializeObject(defaults));

        Assert.Equal((0, "4 0 2 2 4 2020.5\n"), RunConsole(template, json, "/R", file));
        // When the named file is missing, the numbers after it fill UnitType, TimeType, AngleType,
        // AngleRound and LengthRound in turn, and ProjectEpoch prints as 0.
        Assert.Equal((0, "9 2 0 3 1 0\n"), RunConsole(template, json, "/R", "none.jcs", "9", "2", "0", "3", "1"));
        // "x" is not a number, and UnitType comes out as 9 just as in the previous call; only
        // TimeType changes, to 1.
        Assert.Equal((0, "9 1 0 3 1 0\n"), RunConsole(template, json, "/R", "none.jcs", "x", "1"));
    }

    [Fact]
    public void SubReportRendersAfterTheReport()
    {
        TRReportDefaultVars defaults = new TRReportDefaultVars("") { SubReport = Write("sub.mrt", "Sub {Items.Name}\n"), SubReportJSON = Write("sub.json", "{\"Items\": [{\"Name\": \"S1\"}]}") };

        // The sub report renders from its own JSON after the main report, with a blank line
        // between them.
        Assert.Equal("Points of WGS84\nP1 45\n\nSub S1\n", Report(Template, defaults: defaults));
        string exports = Path.Combine(Dir, "a.txt") + ";" + Path.Combine(Dir, "b.txt");
        // With two JSON and export pairs, the sub report also follows the second export.
        Assert.Equal(0, JReports.Report(Write("t.mrt", Template), Write("a.json", PointsJson) + ";" + Write("b.json", PointsJson), exports, defaults));
        Assert.Equal("Points of WGS84\nP1 45\n\nSub S1\n", File.ReadAllText(Path.Combine(Dir, "b.txt")));
    }

    [Fact]
    public void TestExportWritesTextOrShowsTheReport()
    {
        string template = Write("t.mrt", Template), json = Write("d.json", PointsJson), export = Path.Combine(Dir, "test.txt");

        // /TEST takes its arguments in the order template, JSON, coordinate-system file, mode,
        // culture, export; mode 2 writes the export file.
        Assert.Equal(0, RunConsole("/TEST", template, json, "none.jcs", "2", "en-US", export).Code);
        Assert.Equal("Points of WGS84\nP1 45\n", File.ReadAllText(export));
        // Mode 1 returns the same text on the console.
        Assert.Equal((0, "Points of WGS84\nP1 45\n"), RunConsole("/TEST", template, json, "none.jcs", "1", "en-US", export));
    }
}
