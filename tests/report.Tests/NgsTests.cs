/*
 * Runs the /NGS and /NGSECS report modes on two points and checks the exported text lines by
 * index. It also checks the position look-up in CoordSys, which finds a system only inside a zone,
 * and the transform lists that CoordSysBasic composes from IDs against the built-in ones. /NGSECS
 * takes a coordinate-system file whose selected system replaces WGS84.
 */
using CSTransform;
using Xunit;

namespace ReportTests;

public class NgsTests : ReportTestBase
{
    private const string Points = "{\"Points\": [{\"Name\": \"MINN\", \"Lat\": 44.98, \"Lon\": -93.27, \"Height\": 250.0, \"Time\": \"2024-03-01T12:00:00Z\"},"
        + " {\"Name\": \"PARIS\", \"Lat\": 48.85, \"Lon\": 2.35, \"Height\": 80.0, \"Time\": \"2024-03-01T14:00:00Z\"}]}";

    /// <summary>
    /// A coordinate-system document with one ECEF system, named Project ECEF, whose transform is
    /// marked selected.
    /// </summary>
    private const string Jcs = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Document id=""JCS"" version=""1"">
  <CoordinateSystems>
    <Folder>
      <name>Geocentric</name>
      <CoordSys guid=""1"">
        <name>Project ECEF</name>
        <type>ECEF</type>
        <datum><TRANSFORM_LIST TARGET_COORDINATE_SYSTEM_ID=""CSE_WGS_84""><TRANSFORM selected=""true""><MDL_GEODETIC PAR_SEMI_MAJOR_AXIS=""6378137"" PAR_FLATTENING=""0.00335281066474748"" forward=""false""/></TRANSFORM></TRANSFORM_LIST></datum>
      </CoordSys>
    </Folder>
  </CoordinateSystems>
</Document>";

    private string[] Lines(string export) => File.ReadAllLines(export);

    [Fact]
    public void NgsReportFindsTheSystemByPosition()
    {
        string export = Path.Combine(Dir, "ngs.txt");
        // /NGS takes the JSON file and then the export path.
        Assert.Equal(0, RunConsole("/NGS", Write("ngs.json", Points), export).Code);

        string[] lines = Lines(export);
        Assert.Equal("NGS REPORT", lines[0]);
        // Times are printed as UTC.
        Assert.StartsWith("MINN  2024-03-01 12:00:00", lines[2]);
        // The system found for the point's position and its northing follow the name; PARIS has no
        // system and prints "None" padded with spaces.
        Assert.StartsWith("MINN  NAD83(2011) / UTM zone 15N  4980763.2", lines[5]);
        Assert.Equal("PARIS  None      ", lines[6]);
        // A UTM zone taken from the longitude alone exists for both points.
        Assert.StartsWith("MINN  UTM (Zone 15)  N 4980763.2", lines[8]);
        Assert.StartsWith("PARIS  UTM (Zone 31)  N 5410984.", lines[9]);
        Assert.Equal("In WGS84:", lines[10]);
        // 44.98° is 44° plus 0.98 · 60 = 58.8 minutes, that is 58' 48".
        Assert.StartsWith("MINN  Latitude N 44° 58' 48.00000\"", lines[11]);
    }

    [Fact]
    public void NgsReportWithACoordinateSystemListAnswersTheSelectedSystem()
    {
        string export = Path.Combine(Dir, "ngs.txt");
        // The coordinate-system file comes as the fourth argument.
        Assert.Equal(0, RunConsole("/NGSECS", Write("ngs.json", Points), export, Write("sys.jcs", Jcs)).Code);

        string[] lines = Lines(export);
        Assert.Equal("Time:  UTC, coordinate system:  Project ECEF(ECEF)", lines[1]);
        Assert.StartsWith("PARIS  Project ECEF  4201526.2", lines[6]);
        Assert.Equal("In Project ECEF:", lines[10]);
        // West of Greenwich the ECEF X is negative.
        Assert.StartsWith("MINN  X, m -25", lines[11]);
    }

    [Fact]
    public void APointOutsideEveryZoneHasNoSystem()
    {
        Assert.Equal("None", CoordSys.CSNameByCoord(-33.9, 18.4, 0));
        Assert.Equal("", CoordSys.CSDatumByCoord(-33.9, 18.4, 0));
        // 39.74, −104.99 lies in zone 13: (−104.99 + 180) / 6 = 12.5.
        Assert.Equal("NAD83(2011) / UTM zone 13N", CoordSys.CSNameByCoord(39.74, -104.99, 1600));
        Assert.Contains("ZNA_UTM_ZONE_13", CoordSys.CSDatumByCoord(39.74, -104.99, 1600));
        // Each look-up closes the database, found or not
        for (int i = 0; i < 5; i++)
            CoordSys.CSNameByCoord(-33.9, 18.4, 0);
        // Counts the process's open handles that point at CORS.csbdb through /proc/self/fd, which
        // exists only on Linux; at most one may remain after the repeated look-ups.
        Assert.InRange(Directory.GetFiles("/proc/self/fd").Count(fd => new FileInfo(fd).LinkTarget?.EndsWith("CORS.csbdb") == true), 0, 1);
    }

    [Fact]
    public void ComposedListsRunAsTheBuiltInOnes()
    {
        foreach (var (id, zone, builtIn) in new[] { ("CSE_ITRF2014", "", "ITRF2014ECEF"), ("CSP_WGS_84", "ZNA_WORLD_MERCATOR_BETWEEN_80DEG_S_AND_84DEG_N", "WGS84GRID"),
            ("CSG_NAD83_2011", "", "NAD83_2011_GEO"), ("CSE_NAD83_2011", "", "NAD83_2011_ECEF"), ("CSG_WGS_84", "", "WGS84BLH") })
        {
            // Each list is composed for epoch 2010 and compared with its built-in list on every
            // axis at 2020, to six decimals.
            string list = CoordSysBasic.GetTransList(id, zone, "", "", "", 2010), expected = CoordSys.GetDefCSDatumByID(builtIn);
            foreach (CSAxis axis in Enum.GetValues<CSAxis>())
                Assert.Equal(CoordSys.ForwardS_T(axis, expected, 40, -100, 300, 2020, 2020), CoordSys.ForwardS_T(axis, list, 40, -100, 300, 2020, 2020), 6);
        }
        // A vertical system ID, or a zone the code does not know, gives an empty list.
        Assert.Equal("", CoordSysBasic.GetTransList("CSG_NAD83_2011", "", "CSV_NAVD88", "", ""));
        Assert.Equal("", CoordSysBasic.GetTransList("CSP_NAD83_2011", "ZNA_NO_ZONE", "", "", ""));
    }
}
