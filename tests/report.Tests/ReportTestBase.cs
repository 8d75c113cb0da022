/*
 * Gives each test its own temporary folder for templates, data, exports and the log. It also puts
 * back the static defaults the tests change: the coordinate system list, favourites, time type and
 * view, unit and angle type. Because this state and Console.Out are shared, the assembly attribute
 * turns off parallel test runs. RunConsole captures what the program prints and gives back its
 * exit code.
 */
using CoordShow;
using CSTransform;
using ReportsDLL;
using TimeFunc;
using Xunit;
using static ReportsDLL.ReportAdds;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReportTests;

// A temporary folder for templates, data and exports, and the report defaults as a fresh program has them
public abstract class ReportTestBase : IDisposable
{
    protected const string PointsJson = "{\"Points\": [{\"Name\": \"P1\", \"Lat\": 45.0, \"Lon\": -93.0, \"Height\": 250.5, \"Time\": \"2024-03-01T12:00:00Z\"}]}";
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a fresh folder.
    /// </summary>
    protected readonly string Dir = Directory.CreateTempSubdirectory("report").FullName;

    protected ReportTestBase()
    {
        // The log goes into the test folder, so AnExceptionIsPrintedAndLogged reads only this
        // test's entries.
        JReports.LogFileName = Path.Combine(Dir, "log", "reports_exception.log");
        CoordSysList.Free();
        CoordSysList.FavoritesValueSelected = "";
        ReportTime.DefaultType = TETimeType.ttUTC;
        ReportTime.DefaultViewType = TETimeViewType.tetvtDateTime;
        TRGetStringByTypeFormat.DefaultUnitType = TEUnitType.utMeter;
        TRGetStringByTypeFormat.DefaultAngleType = TEAngleType.angltDegMinSec;
    }

    protected string Write(string name, string text)
    {
        string path = Path.Combine(Dir, name);
        File.WriteAllText(path, text);
        return path;
    }

    // The template rendered on the JSON and exported by JReports.Report
    protected string Report(string template, string json = PointsJson, TRReportDefaultVars? defaults = null)
    {
        string export = Path.Combine(Dir, "out.txt");
        // The report must return 0 before the export is read.
        Assert.Equal(0, JReports.Report(Write("t.mrt", template), Write("d.json", json), export, defaults ?? new TRReportDefaultVars("")));
        return File.ReadAllText(export);
    }

    // The program's command line: its exit code and what it printed
    protected static (int Code, string Output) RunConsole(params string[] args)
    {
        TextWriter stdout = Console.Out;
        StringWriter output = new StringWriter();
        // Output is captured only for this call; finally puts back the previous writer.
        Console.SetOut(output);
        try
        {
            return (MSConsoleMain.ConsoleMain(new JReports(), args), output.ToString());
        }
        finally
        {
            Console.SetOut(stdout);
            // Sets the process exit code back to 0 so that a code set during the run does not end
            // up as the test run's exit code.
            Environment.ExitCode = 0;
        }
    }

    public void Dispose()
    {
        // Deletes the folder and everything in it after each test.
        Directory.Delete(Dir, true);
    }
}
