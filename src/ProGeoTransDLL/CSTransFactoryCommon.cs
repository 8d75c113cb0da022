/*
 * Owns the native transformation context opened on a geodata folder, and builds everything else
 * from that context. Transformation lists come back as UTF-8 text, createTransBase hands out
 * per-transformation handles that CSTransBaseCommon uses, and the geodesic helpers take an XML
 * description and read its target ellipsoid. Each native object that a method allocates, apart
 * from the factory handle and the handles createTransBase returns, is freed before that method
 * returns. Free releases the context itself, so it has to come after every transformation made
 * from it has been freed.
 */
using System;
using System.IO;

namespace ReportsDLL
{
    using static ProGeoTrans;
    using static FilePathUtility;

    using System.Linq;
    using System.Xml.Serialization;


    internal class CSTransFactoryCommon
    {
        private ProGeoTransPtr TransFactory;

        /// <summary>
        /// Trims one trailing path delimiter (the platform's directory separator
        /// or alternative directory separator) from the provided string.
        /// This prevents issues with double delimiters at the end of paths.
        ///
        /// Example: "Data/GeoData/" becomes "Data/GeoData"
        /// </summary>
        /// <param name="path">The string path to process</param>
        /// <returns>The path with a trailing delimiter removed</returns>
        public static string TrimTrailingPathDelimiter(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            char lastChar = path[path.Length - 1];
            if (lastChar == Path.DirectorySeparatorChar ||
                lastChar == Path.AltDirectorySeparatorChar)
            {
                // Only one delimiter is removed: "GeoData//" becomes "GeoData/".
                return path.Substring(0, path.Length - 1);
            }

            return path;
        }

        /// <summary>
        /// Sets TransFactory.Handle for CSTransFactoryCommon.
        /// </summary>
        public CSTransFactoryCommon(string geodatapath)
        {
            TransFactory.Handle = pro_geo_trans_init(TrimTrailingPathDelimiter(geodatapath));
        }

        public string? fetchTransList(
                  string? sourceCoordinateSystemID, string? sourceCoordinateSystemZN,
                  string? sourceVerticalSystemID, string? sourceVerticalSystemZN, string? sourceGeoidID,
                  string? targetCoordinateSystemID, string? targetCoordinateSystemZN,
                  string? targetVerticalSystemID, string? targetVerticalSystemZN, string? targetGeoidID,
                  string? languageID, double epoch)
        {
            // A null native pointer comes back as null, and null arguments reach native code as
            // null pointers.
            return PtrToStringUTF8(pro_geo_trans_fetch_trans_list(TransFactory.Handle,
                      sourceCoordinateSystemID, sourceCoordinateSystemZN,
                      sourceVerticalSystemID, sourceVerticalSystemZN, sourceGeoidID,
                      targetCoordinateSystemID, targetCoordinateSystemZN,
                      targetVerticalSystemID, targetVerticalSystemZN, targetGeoidID,
                      languageID, epoch));
        }
        public void Free()
        {
            pro_geo_trans_free(TransFactory.Handle);
        }
        /// <summary>
        /// The caller owns the returned handle and releases it with pro_geo_trans_base_free, as
        /// CSTransBaseCommon.Free and Get_scale_factors_and_convergence do.
        /// </summary>
        public IntPtr createTransBase(string initString)
        {
            return pro_geo_trans_base_init(TransFactory.Handle, initString);
        }
        public void geod_inverse(string xml, double lat1, double lon1, double h1,
            double lat2, double lon2, double h2, out double ps12, out double pazi1, out double pazi2)
        {
            // Because the outputs start at zero, failing to read the datum info or its ellipsoid
            // returns zeros rather than an error.
            ps12 = 0;
            pazi1 = 0;
            pazi2 = 0;

            IntPtr di = pro_geo_datum_info_init(xml);
            if (di == IntPtr.Zero)
            {
                return;
            }

            // The target ellipsoid is used, and the two handles are freed in reverse order of
            // creation.
            IntPtr el = pro_geo_datum_info_ellipsoid(di, ProEndPointEnum.PRO_TARGET);
            if (el == IntPtr.Zero)
            {
                pro_geo_datum_info_free(di);
                return;
            }

            pro_geodesic_inverse(el, lat1, lon1, lat2, lon2,
                        out ps12, out pazi1, out pazi2);

            pro_ellipsoid_free(el);
            pro_geo_datum_info_free(di);
        }

        public double Get_scale_factors_and_convergence(string xml, string wgs_epoch,
            double x, double y, double z,
            out double pCombinedGroundFactor, out double pElevationFactor,
            out double pGridScaleFactor, out double pConvergence)
        {
            pCombinedGroundFactor = 0.0;
            pElevationFactor = 0.0;
            pGridScaleFactor = 0.0;
            pConvergence = 0.0;
            // Returns -1 with all factors left at 0 unless the XML names a target coordinate
            // system whose id starts with CSP_.
            if (!xml.Contains("TARGET_COORDINATE_SYSTEM_ID=\"CSP_"))
                return -1.0;

            // Геодезические точки сетки: сама точка и шаги на step метров по северу и востоку
            const double step = 10.0;
            // The rows are the centre, then x−5 and x+5, then y−5 and y+5, so each pair is step =
            // 10 grid units apart and centred on the input point.
            double[,] grid = { { x, y }, { x - step / 2, y }, { x + step / 2, y }, { x, y - step / 2 }, { x, y + step / 2 } };
            double[] lat = new double[5], lon = new double[5];
            IntPtr tb = createTransBase(xml);
            for (int i = 0; i < 5; i++)
            {
                double t = 0.0;
                // Every point goes through the inverse transform with time 0. Any nonzero status
                // frees the handle and returns -1.
                if (pro_geo_trans_base_inverse(tb, grid[i, 0], grid[i, 1], z, ref t, out lat[i], out lon[i], out _, out _) != 0)
                {
                    pro_geo_trans_base_free(tb);
                    return -1.0;
                }
                // The inverse outputs are converted from radians because pro_geodesic_inverse is
                // fed degrees.
                lat[i] *= 180.0 / Math.PI;
                lon[i] *= 180.0 / Math.PI;
            }
            pro_geo_trans_base_free(tb);

            IntPtr di = pro_geo_datum_info_init(xml);
            IntPtr el = pro_geo_datum_info_ellipsoid(di, ProEndPointEnum.PRO_TARGET);
            // Масштаб: расстояние по сетке к геодезическому; сближение: азимут северного направления сетки
            pro_geodesic_inverse(el, lat[3], lon[3], lat[4], lon[4], out double s12, out _, out _);
            // The forward azimuth at the x−5 end of the x−5 to x+5 geodesic is returned unchanged
            // as pConvergence.
            pro_geodesic_inverse(el, lat[1], lon[1], lat[2], lon[2], out _, out double azi, out _);
            // Радиусы кривизны меридиана M и первого вертикала N по дугам в 2d градусов
            const double d = 1e-4;
            pro_geodesic_inverse(el, lat[0] - d, lon[0], lat[0] + d, lon[0], out double sM, out _, out _);
            pro_geodesic_inverse(el, lat[0], lon[0] - d, lat[0], lon[0] + d, out double sN, out _, out _);
            pro_ellipsoid_free(el);
            pro_geo_datum_info_free(di);

            // arc is the 2d-degree span in radians, about 3.49e-6. sM/arc approximates M, and
            // sN/(arc·cos φ) approximates N, because a parallel arc is N·cos φ·Δλ. R is the
            // geometric mean of M and N.
            double arc = 2 * d * Math.PI / 180.0;
            double R = Math.Sqrt(sM / arc * sN / (arc * Math.Cos(lat[0] * Math.PI / 180.0)));
            // This is grid distance over ground distance: a geodesic s12 of 9.996 m across the 10
            // grid units gives 10 / 9.996 ≈ 1.0004.
            pGridScaleFactor = step / s12;
            pConvergence = azi;
            // With R = 6,371,000 m and z = 100 m this gives 6,371,000 / 6,371,100 ≈ 0.9999843,
            // while z = 0 gives exactly 1. The combined factor is then about 1.0004 × 0.9999843.
            pElevationFactor = R / (R + z);
            pCombinedGroundFactor = pGridScaleFactor * pElevationFactor;
            // 0 means success and -1 failure; the output factors carry meaning only when 0 is
            // returned.
            return 0.0;
        }
    }
}
