/*
 * Checks the ReportFunc coordinate functions against numbers this class works out itself from
 * closed formulas: geodetic to ECEF, ellipsoidal Mercator, a meridian-arc series for transverse
 * Mercator, and seven-parameter Helmert shifts. Transform lists are XML strings, either taken from
 * GetDefCSDatumByID or written inline. In the unit key, "8" gives metres and "4" gives feet, as
 * the /0.3048 comparisons show. Results come back either as formatted strings, read with Parse, or
 * as doubles from the _D variants.
 */
using System.Globalization;
using ReportsDLL;
using Xunit;

namespace ReportTests;

// Values worked out here from the textbook formulas, apart from PROJ and the code
public class GeodesyTests : ReportTestBase
{
    /// <summary>
    /// WGS84 semi-major axis in metres and flattening, with the first eccentricity squared derived
    /// as e² = f(2 − f).
    /// </summary>
    private const double A = 6378137, F = 1 / 298.257223563, E2 = F * (2 - F);

    /// <summary>
    /// Geodetic degrees and a height in metres give ECEF metres through the prime vertical radius N
    /// = A / √(1 − e² sin²φ); for example, at latitude 0 and longitude 0 this gives X = A + h, Y =
    /// 0, Z = 0.
    /// </summary>
    private static double[] Ecef(double lat, double lon, double h)
    {
        double phi = lat * Math.PI / 180, lam = lon * Math.PI / 180, n = A / Math.Sqrt(1 - E2 * Math.Pow(Math.Sin(phi), 2));
        return new[] { (n + h) * Math.Cos(phi) * Math.Cos(lam), (n + h) * Math.Cos(phi) * Math.Sin(lam), (n * (1 - E2) + h) * Math.Sin(phi) };
    }

    // EPSG 7807, ITRF2008 to NAD83(2011), coordinate frame rotation at epoch t
    private static double[] Nad83(double[] x, double t)
    {
        // mas converts milliarcseconds to radians, and dt is the number of years since 1997, the
        // epoch at which the rates are zero.
        double mas = Math.PI / 180 / 3600000, dt = t - 1997;
        // The translations are in metres, each with its rate per year; the rotations below are in
        // mas and the scale is in ppb.
        double[] tr = { 0.99343 + 0.00079 * dt, -1.90331 - 0.00060 * dt, -0.52655 - 0.00134 * dt };
        double rx = (25.91467 + 0.06667 * dt) * mas, ry = (9.42645 - 0.75744 * dt) * mas, rz = (11.59935 - 0.05133 * dt) * mas;
        double s = 1 + (1.71504 - 0.10201 * dt) * 1e-9;
        // Applies the small-angle rotation matrix together with the scale to the input, then adds
        // the translation.
        return new[] { tr[0] + s * (x[0] + rz * x[1] - ry * x[2]), tr[1] + s * (-rz * x[0] + x[1] + rx * x[2]), tr[2] + s * (ry * x[0] - rx * x[1] + x[2]) };
    }

    /// <summary>
    /// Parses with the invariant culture so that the '.' in the returned strings is read the same
    /// way under any test culture.
    /// </summary>
    private static double Parse(string s) => double.Parse(s, CultureInfo.InvariantCulture);

    [Fact]
    public void CoordConvertersGiveEcefGridAndNad83()
    {
        string ecef = ReportFunc.GetDefCSDatumByID("WGS84ECEF"), grid = ReportFunc.GetDefCSDatumByID("WGS84GRID"), nad83 = ReportFunc.GetDefCSDatumByID("NAD83_2011_ECEF");
        double[] x = Ecef(45, -93, 250.5);
        // X and Y with unit key "8" match the ECEF metres to three decimals; Z with key "4" is in
        // feet, so the metres are divided by 0.3048.
        Assert.Equal(x[0], Parse(ReportFunc.CoordConverterX(ecef, 45, -93, 250.5, "8")), 3);
        Assert.Equal(x[1], Parse(ReportFunc.CoordConverterY(ecef, 45, -93, 250.5, "8")), 3);
        Assert.Equal(x[2] / 0.3048, Parse(ReportFunc.CoordConverterZ(ecef, 45, -93, 250.5, "4")), 3);

        double phi = Math.PI / 4, e = Math.Sqrt(E2);
        // Ellipsoidal Mercator northing at 45°: A·ln(tan(π/4 + φ/2)·((1 − e sinφ)/(1 + e
        // sinφ))^(e/2)).
        double north = A * Math.Log(Math.Tan(Math.PI / 4 + phi / 2) * Math.Pow((1 - e * Math.Sin(phi)) / (1 + e * Math.Sin(phi)), e / 2));
        // For the grid, X is the northing and Y is the easting, A·λ with λ = −93° in radians.
        Assert.Equal(north, ReportFunc.CoordConverterX_T_D(grid, 45, -93, 0, 0, 0), 3);
        Assert.Equal(A * -93 * Math.PI / 180, ReportFunc.CoordConverterY_T_D(grid, 45, -93, 0, 0, 0), 3);

        // NAD83(2011) at the model's own epoch (0) and at 2020
        double[] n1997 = Nad83(x, 1997), n2020 = Nad83(x, 2020);
        // An epoch of 0 gives the same result as the formula at 1997.
        Assert.Equal(n1997[0], ReportFunc.CoordConverterX_T_D(nad83, 45, -93, 250.5, 0, 0), 3);
        Assert.Equal(n2020[1], ReportFunc.CoordConverterY_T_D(nad83, 45, -93, 250.5, 2020, 2020), 3);
        // The string variant with unit key "8" rounds to three decimals, hence the "0.000" format.
        Assert.Equal(n2020[2].ToString("0.000", CultureInfo.InvariantCulture), ReportFunc.CoordConverterZ_T(nad83, 45, -93, 250.5, 2020, 2020, "8"));
        // For the geographic list, X is the latitude written with hemisphere and degrees, minutes
        // and seconds.
        Assert.Equal("N 45° 00' 00.00000\"", ReportFunc.CoordConverterX(ReportFunc.GetDefCSDatumByID("WGS84BLH"), 45, -93, 250.5, "8"));
        // Called from a template with its extra arguments, the 250.5 m height in feet comes out as
        // 250.5 / 0.3048 = 821.85 to two decimals.
        Assert.Equal("821.85\n", Report("{CoordConverterZ(GetDefCSDatumByID(\"WGS84BLH\"), 45, -93, 250.5, \"4\", \"-1\", \"2\", \"5\")}\n"));
    }

    [Fact]
    public void ItrfListsRunTheirHelmertBothWays()
    {
        // ITRF2014 at 2010: position vector T (1.6, 1.9, 2.4) mm, D -0.02 ppb, run backwards (inside a JOINT_ADAPTER for ECEF)
        double[] x = Ecef(45, -93, 250.5);
        // At 2010 the expected Z is the ECEF Z less the 2.4 mm translation, plus 0.02 ppb of Z.
        Assert.Equal(x[2] - 0.0024 + 2e-11 * x[2], ReportFunc.CoordConverterZ_T_D(ReportFunc.GetDefCSDatumByID("ITRF2014ECEF"), 45, -93, 250.5, 2010, 2010), 4);
        // Ten years past 2010 add 0.1 mm per year to Z and take off 0.03 ppb per year times Z.
        Assert.Equal(x[2] - 0.0024 + 2e-11 * x[2] + 0.0001 * 10 - 3e-11 * 10 * x[2], ReportFunc.CoordConverterZ_T_D(ReportFunc.GetDefCSDatumByID("ITRF2014ECEF"), 45, -93, 250.5, 2020, 2020), 4);
        double c = Math.Cos(Math.PI / 4), lam = -93 * Math.PI / 180;
        // For the geographic list, the height change is the translation projected on the up normal
        // (cosφ cosλ, cosφ sinλ, sinφ), where sin 45° = cos 45° = c, plus the scale term taken on
        // a radius of A.
        double dh = -(0.0016 * c * Math.Cos(lam) + 0.0019 * c * Math.Sin(lam) + 0.0024 * c) + 2e-11 * A;
        Assert.Equal(250.5 + dh, ReportFunc.CoordConverterZ_T_D(ReportFunc.GetDefCSDatumByID("ITRF2014BLH"), 45, -93, 250.5, 2010, 2010), 5);
    }

    [Fact]
    public void TransverseMercatorAndUtmZones()
    {
        // On the central meridian: easting 500000, northing k0 times the meridian arc
        double n = F / (2 - F), phi = Math.PI / 4;
        double arc = A / (1 + n) * ((1 + n * n / 4 + Math.Pow(n, 4) / 64) * phi - 1.5 * (n - Math.Pow(n, 3) / 8) * Math.Sin(2 * phi)
            + 15.0 / 16 * (n * n - Math.Pow(n, 4) / 4) * Math.Sin(4 * phi) - 35.0 / 48 * Math.Pow(n, 3) * Math.Sin(6 * phi));
        // The longitude of origin is −93° written in radians, so the point at −93 lies on the
        // central meridian.
        string tm = "<TRANSFORM_LIST TARGET_COORDINATE_SYSTEM_ID=\"CSP_X\"><TRANSFORM><MPR_TRANSVERSE_MERCATOR PAR_FALSE_EASTING=\"500000\" PAR_FALSE_NORTHING=\"0\" PAR_FLATTENING=\"0.00335281066474748\" PAR_LATITUDE_OF_NATURAL_ORIGIN=\"0\" PAR_LONGITUDE_OF_NATURAL_ORIGIN=\"-1.6231562043547265\" PAR_SCALE_FACTOR_AT_NATURAL_ORIGIN=\"0.9996\" PAR_SEMI_MAJOR_AXIS=\"6378137\"/></TRANSFORM></TRANSFORM_LIST>";
        // X is the northing, k0 = 0.9996 times the arc, checked to 2 decimals; Y is the easting,
        // which on the central meridian equals the false easting.
        Assert.Equal(0.9996 * arc, ReportFunc.CoordConverterX_T_D(tm, 45, -93, 0, 0, 0), 2);
        Assert.Equal(500000, ReportFunc.CoordConverterY_T_D(tm, 45, -93, 0, 0, 0), 3);

        // The zone is floor((lon + 180) / 6) + 1: −93 gives 87 / 6 = 14.5, so zone 15, and 2.35
        // gives 182.35 / 6 = 30.4, so zone 31.
        Assert.Equal("UTM (Zone 15)", ReportFunc.GetNameNad832011UTMByCoord(-93));
        string utm = ReportFunc.GetDatumNad832011UTMByCoord(-93);
        Assert.Contains("ZNA_UTM_ZONE_15", utm);
        // The NAD83(2011) UTM northing is only required to lie within 3 m of the bare transverse
        // Mercator value.
        Assert.InRange(Parse(ReportFunc.CoordConverterX(utm, 45, -93, 0, "8")) - 0.9996 * arc, -3, 3);
        Assert.Equal("UTM (Zone 31)", ReportFunc.GetNameNad832011UTMByCoord(2.35));
    }

    [Fact]
    public void AListThatCannotRunGivesNone()
    {
        string unknown = "<TRANSFORM_LIST TARGET_COORDINATE_SYSTEM_ID=\"CSG_X\"><TRANSFORM><MDL_UNKNOWN/></TRANSFORM></TRANSFORM_LIST>";
        string otherFrame = "<TRANSFORM_LIST TARGET_COORDINATE_SYSTEM_ID=\"CSE_X\"><TRANSFORM><MDL_HTDP PAR_REFERENCE_FRAME_SOURCE=\"15\" PAR_REFERENCE_FRAME_TARGET=\"7\"/></TRANSFORM></TRANSFORM_LIST>";
        // A list with a model the code does not know converts to "None" and has an empty name.
        Assert.Equal("None", ReportFunc.CoordConverterX(unknown, 45, -93, 0, "8"));
        Assert.Equal("", ReportFunc.GetNameCoordSys(unknown));
        // An HTDP step between these reference frames also gives "None".
        Assert.Equal("None", ReportFunc.CoordConverterY_T(otherFrame, 45, -93, 0, 0, 0, "8"));
        // An empty list gives "" and not "None".
        Assert.Equal("", ReportFunc.CoordConverterZ("", 45, -93, 0, "8"));
    }

    [Fact]
    public void CoordinateSystemFacts()
    {
        // A system looked up before a report is in its list, with its name
        ReportFunc.GetTypeCoordSys(ReportFunc.GetDefCSDatumByID("WGS84ECEF"));
        // The system looked up above shows its name followed by its type in parentheses.
        Assert.Equal("WGS84(ECEF)(ECEF)\n", Report("{GetVarKeyName(this, \"CoordSys\", CoordSys)}\n"));
        // Defaults: the CoordSys name WGS84 and type GEO; the grid system has type 2, and
        // AngleType key "3" is named Radian.
        Assert.Equal("WGS84 GEO 2 Radian\n", Report("{GetNameCoordSys(CoordSys)} {GetTypeNameCoordSys(CoordSys)} {GetTypeCoordSys(GetDefCSDatumByID(\"WGS84GRID\"))} {GetVarKeyName(this, \"AngleType\", \"3\")}\n"));
        string ecef = ReportFunc.GetDefCSDatumByID("WGS84ECEF"), blh = ReportFunc.GetDefCSDatumByID("NAD83_2011_GEO");
        Assert.Equal("WGS84(ECEF)", ReportFunc.GetNameCoordSys(ecef));
        Assert.Equal(0, ReportFunc.GetTypeCoordSys(ecef));
        Assert.Equal("GEO", ReportFunc.GetTypeNameCoordSys(blh));
        // ECEF has type 0, and a list with no transforms gives −1; an unknown ID gives an empty
        // list.
        Assert.Equal(-1, ReportFunc.GetTypeCoordSys("<TRANSFORM_LIST/>"));
        Assert.Equal("", ReportFunc.GetDefCSDatumByID("NOSUCH"));
        Assert.Equal("Ellipsoidal", ReportFunc.GetHeightTypeCoordSys(blh));
        // Height type is Ellipsoidal while TARGET_VERTICAL_SYSTEM_ID is empty and Orthometric once
        // it holds an ID.
        Assert.Equal("Orthometric", ReportFunc.GetHeightTypeCoordSys(blh.Replace("TARGET_VERTICAL_SYSTEM_ID=\"\"", "TARGET_VERTICAL_SYSTEM_ID=\"VS\"")));
        // The geoid file name is read from PAR_GEOID_MODEL_FILE even in a bare element.
        Assert.Equal("g2012.bin", ReportFunc.GetGeoidFileNameCoordSys("<MDL_GEOID PAR_GEOID_MODEL_FILE=\"g2012.bin\"/>"));
    }

    [Fact]
    public void FormattingAndNames()
    {
        string geo = ReportFunc.GetDefCSDatumByID("WGS84BLH"), ecef = ReportFunc.GetDefCSDatumByID("WGS84ECEF");
        // A negative latitude gets "S"; on Y, a negative longitude gets "W", and angle key "0"
        // with 2 decimals prints decimal degrees.
        Assert.Equal("S 45° 30' 00.00000\"", ReportFunc.GetStringValueByType_X(geo, -45.5, "8"));
        Assert.Equal("W 45.50°", ReportFunc.GetStringValueByType_Y(geo, -45.5, "8", "0", "2"));
        // 3.048 m in feet is 10.000.
        Assert.Equal("10.000", ReportFunc.GetStringValueByType_Z(geo, 3.048, "4"));
        // An empty list still formats X as a latitude; angle key "1" with one decimal gives
        // degrees and decimal minutes.
        Assert.Equal("S 45° 30.0'", ReportFunc.GetStringValueByType_X("", -45.5, "8", "1", "1"));
        Assert.Equal("f", ReportFunc.GetUnitTypeShortName("4"));
        Assert.Equal("lk", ReportFunc.GetUnitTypeShortName("10"));
        // An unknown unit key gives no short name.
        Assert.Equal("", ReportFunc.GetUnitTypeShortName("-1"));
        // GetELon adds 360 to a west longitude (−90 → 270), and GetWLon takes 360 from an east one
        // (90 → −270).
        Assert.Equal(270, ReportFunc.GetELon(-90));
        Assert.Equal(-270, ReportFunc.GetWLon(90));
        Assert.Equal("Latitude", ReportFunc.GetAxisNameCoordSysX(geo, "8"));
        Assert.Equal("Height, f", ReportFunc.GetAxisNameCoordSysZ(geo, "4"));
        Assert.Equal("Y, m", ReportFunc.GetAxisNameCoordSysY(ecef, "8"));
        Assert.Equal("East, m", ReportFunc.GetVectorAxisNameCoordSysY(geo, "8"));
        Assert.Equal("X, m", ReportFunc.GetVectorAxisNameCoordSysX(ecef, "8"));
        Assert.Equal("North, m", ReportFunc.GetAxisNameCoordSysX(ReportFunc.GetDefCSDatumByID("WGS84GRID"), "8"));
    }

    [Fact]
    public void ErrorsAndVectorsTurnToNorthEastUp()
    {
        // At latitude 0, longitude 0: north is Z, east is Y, up is X
        string geo = ReportFunc.GetDefCSDatumByID("WGS84BLH"), ecef = ReportFunc.GetDefCSDatumByID("WGS84ECEF");
        // The arguments are variances 4, 9, 16 for X, Y, Z and covariances 0, 0, 6 for XY, XZ, YZ;
        // north is Z, so σN = √16 = 4, and east is Y, so σE = 3.
        Assert.Equal("4.000", ReportFunc.GetSigmaX(geo, 0, 0, 4, 9, 16, 0, 0, 6, "8"));
        Assert.Equal("3.000", ReportFunc.GetSigmaY(geo, 0, 0, 4, 9, 16, 0, 0, 6, "8"));
        // Up is X, so σU = √4 = 2, with two decimals.
        Assert.Equal("2.00", ReportFunc.GetSigmaZ(geo, 0, 0, 4, 9, 16, 0, 0, 6, "8", "2"));
        // For ECEF no rotation is applied: σX = √4 = 2.
        Assert.Equal("2.000", ReportFunc.GetSigmaX(ecef, 0, 0, 4, 9, 16, 0, 0, 6, "8"));
        // Cor NE = cov(Z, Y) / (4·3) = 6 / 12 = 0.5, while Cor NU uses cov(Z, X) = 0.
        Assert.Equal("0.500", ReportFunc.GetCorXY(geo, 0, 0, 4, 9, 16, 0, 0, 6));
        Assert.Equal("0.0", ReportFunc.GetCorXZ(geo, 0, 0, 4, 9, 16, 0, 0, 6, "1"));
        // For ECEF, Cor YZ = 6 / (3·4) = 0.5.
        Assert.Equal("0.500", ReportFunc.GetCorYZ(ecef, 0, 0, 4, 9, 16, 0, 0, 6));
        // The vector (1, 2, 3) turns into north 3, east 2 and up 1; unit key "7" shows the 1 m up
        // as 100.0.
        Assert.Equal("3.000", ReportFunc.GetVectorX(geo, 0, 0, 1, 2, 3, "8"));
        Assert.Equal("2.000", ReportFunc.GetVectorY(geo, 0, 0, 1, 2, 3, "8"));
        Assert.Equal("100.0", ReportFunc.GetVectorZ(geo, 0, 0, 1, 2, 3, "7", "1"));
        // For ECEF the vector components stay as given.
        Assert.Equal("1.000", ReportFunc.GetVectorX(ecef, 0, 0, 1, 2, 3, "8"));
        Assert.Equal("Sigma N, m", ReportFunc.GetErrorNameSigmaX(geo, "8"));
        Assert.Equal("Cor EU", ReportFunc.GetErrorNameCorYZ(geo, "8"));
        Assert.Equal("Sigma Z, f", ReportFunc.GetErrorNameSigmaZ(ecef, "4"));
        Assert.Equal("Cor XY", ReportFunc.GetErrorNameCorXY(ecef, "8"));
    }

    [Fact]
    public void ScaleFactorsOfAUtmPoint()
    {
        // Zone 15 (central meridian 93 W) at 45 N, 2 degrees east of it
        string utm = ReportFunc.GetDatumNad832011UTMByCoord(-93);
        // l = Δλ·cosφ with Δλ = 2° in radians; eta2 = e′²·cos²φ, where cos²45° = 0.5.
        double phi = Math.PI / 4, l = 2 * Math.PI / 180 * Math.Cos(phi), eta2 = E2 / (1 - E2) * 0.5;
        // Series for the point scale factor; gamma is the convergence in degrees, because Δλ
        // enters as 2.
        double k = 0.9996 * (1 + l * l / 2 * (1 + eta2) + Math.Pow(l, 4) / 24 * (5 - 4 * Math.Tan(phi) * Math.Tan(phi)));
        double gamma = 2 * Math.Sin(phi) * (1 + l * l / 3 * (1 + 3 * eta2));
        // h is the height that the UTM list returns for the point.
        double h = ReportFunc.CoordConverterZ_T_D(utm, 45, -91, 500, 0, 0);
        // r is the Gaussian mean radius A√(1 − e²) / (1 − e² sin²φ), with sin²45° = 0.5.
        double r = A * Math.Sqrt(1 - E2) / (1 - E2 * 0.5);

        // On the central meridian the scale factor is k0 itself.
        Assert.Equal(0.9996, Parse(ReportFunc.GetGridScaleFactor(utm, 45, -93, 500, 0, 0, "8")), 6);
        Assert.Equal(k, Parse(ReportFunc.GetGridScaleFactor(utm, 45, -91, 500, 0, 0, "8")), 1e-6);
        Assert.Equal(gamma, Parse(ReportFunc.GetConvergence(utm, 45, -91, 500, 0, 0, "8")), 4);
        // West of the central meridian the convergence changes sign.
        Assert.Equal(-gamma, Parse(ReportFunc.GetConvergence(utm, 45, -95, 500, 0, 0, "8")), 4);
        // The elevation factor is r / (r + h); the combined factor is the scale factor times the
        // elevation factor.
        Assert.Equal(r / (r + h), Parse(ReportFunc.GetElevationFactor(utm, 45, -91, 500, 2020, 2020, "8")), 7);
        Assert.Equal(k * r / (r + h), Parse(ReportFunc.GetCombinedGroundFactor(utm, 45, -91, 500, 2020, 2020, "8")), 1e-6);
        // A geographic list has no grid and gives "None", and so does an empty list.
        Assert.Equal("None", ReportFunc.GetGridScaleFactor(ReportFunc.GetDefCSDatumByID("NAD83_2011_GEO"), 45, -91, 500, 0, 0, "8"));
        Assert.Equal("None", ReportFunc.GetConvergence("", 45, -91, 500, 0, 0, "8"));
    }

    [Fact]
    public void GeodesicDistanceAzimuthsAndElevation()
    {
        // One degree of longitude along the equator is A·π/180 = 111319.4908 m, and one degree of
        // latitude from the equator is the meridian arc of 110574.389 m.
        Assert.Equal("111319.4908", ReportFunc.GetEllipsoidalDist(0, 0, 0, 0, 1, 0, "8", "4"));
        Assert.Equal("110574.389", ReportFunc.GetEllipsoidalDist(0, 0, 0, 1, 0, 0, "8", "3"));
        // Due east gives 90°; due north gives 0 in degrees, minutes and seconds with angle key
        // "-1".
        Assert.Equal("90.00000°", ReportFunc.GetAzimuth_F(0, 0, 0, 0, 1, 0, "0"));
        Assert.Equal("0° 00' 00.00000\"", ReportFunc.GetAzimuth_F(0, 0, 0, 1, 0, 0, "-1"));
        Assert.Equal("90.00000°", ReportFunc.GetAzimuth_B(0, 0, 0, 0, 1, 0, "0"));
        // Over one degree of the equator the chord dips half a degree below the horizon
        Assert.Equal("- 0.50000°", ReportFunc.GetElevAngle_F(0, 0, 0, 0, 1, 0, "0"));
        Assert.Equal("- 0.50000°", ReportFunc.GetElevAngle_B(0, 0, 0, 0, 1, 0, "0"));
        // 50 m up over 100 m: the rise over the slant distance, less the tilt of the normal
        Assert.Equal("26.55989°", ReportFunc.GetElevAngle_F(45, -93, 100, 45.0009, -93, 150, "0"));
        // Straight up
        Assert.Equal("90.00000°", ReportFunc.GetElevAngle_F(45, -93, 100, 45, -93, 101, "0"));
    }
}
