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
        public IntPtr createTransBase(string initString)
        {
            return pro_geo_trans_base_init(TransFactory.Handle, initString);
        }
        public void geod_inverse(string xml, double lat1, double lon1, double h1,
            double lat2, double lon2, double h2, out double ps12, out double pazi1, out double pazi2)
        {
            ps12 = 0;
            pazi1 = 0;
            pazi2 = 0;

            IntPtr di = pro_geo_datum_info_init(xml);
            if (di == IntPtr.Zero)
            {
                return;
            }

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
            return 0.0;
        }
    }
}
