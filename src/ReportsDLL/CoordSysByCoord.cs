/*
 * Resolves a coordinate system for a latitude/longitude point. It first uses the selected
 * favourite, then a static cache of earlier answers. Failing both, it projects the point with
 * BLH2NEU and looks up candidate polygons by bounding box in an SQLite R-tree. LineCheck's parity
 * test then finds the containing polygon, whose linked zone record gives the datum string, and
 * that result is cached. GetNad832011UTMd shares the same cache before falling back to a UTM zone
 * computed from longitude.
 */
using CSTransform;
using System.Data.Common;

namespace CoordSysByCoords
{
    /// <summary>
    /// Вычисляет систему координат по координатам
    /// </summary>
    internal partial class CoordSysByCoord
    {
        /// <summary>
        /// Список найденных систем координат по координатам
        /// </summary>
        private static List<CoordSysByCoordRow> ExistCSByCoord = new();
        /// <summary>
        /// Get CoordSys by X Lat, Y Lon, Z Alt
        /// </summary>
        public static CoordSys GetCoord(double Lat, double Lon, double Alt, string AFileDB = "CORS.csbdb")
        {
            string ADatum;
            CoordSys CoordSysCurrent;

            ADatum = CoordSysList.FavoritesValueSelected;

            // The cache is consulted only when no favourite is selected.
            if (ADatum == "")
            {
                ADatum = FindExistCSByCoord(Lat, Lon, Alt);
            }
            if (ADatum != "")
            {
                return CoordSysList.GetOrAddCoordSys(ADatum, "");
            }
            string dbFile = Path.Combine(ReportsDLL.FilePathUtility.GetTemplateFolder(), AFileDB);
            // Если основной файл не существует, попробуем запасные варианты
            if (!File.Exists(dbFile))
            {
                // Falls back to another template location when the file is not in the template
                // folder.
                dbFile = ReportsDLL.JReports.GetTemplateReportFileName(AFileDB);
            }
            double X = 0;
            double Y = 0;
            double Z = 0;
            // X receives the projected northing and Y the easting; X is NaN when Lat is NaN.
            BLH2NEU(Lat, Lon, Alt, ref X, ref Y, ref Z);
            if (double.IsNaN(X)) return null;

            // The R-tree narrows the candidates to polygons whose bounding box holds the point;
            // ordering by Id and Ord returns each polygon's vertices consecutively and in ring
            // order.
            string sql = "SELECT * FROM MyCounters WHERE Id in " +
                "(SELECT Id FROM MyRTreeTable WHERE" +
                " (@X BETWEEN minX and maxX) AND (@Y BETWEEN minY and maxY))" +
                " ORDER BY Id,Ord";
            using ReportsDLL.SqliteDataBaseConnection sqliteDataBaseConnection = new(dbFile);
            using DbDataReader reader = sqliteDataBaseConnection.CreateSqliteDataBaseCommand(sql)
                .SetParameter("@X", X).SetParameter("@Y", Y).GetDataReader();

            double Xp = 0;
            double Yp = 0;
            double Xc = 0;
            double Yc = 0;
            double X1 = 0;
            double Y1 = 0;
            int SId;
            int CurrId = -1;
            bool bFind = false;
            // True when the loop already closed and matched a polygon, so the closing edge must
            // not be tested twice.
            bool bAllEqual = false;

            foreach (DbDataRecord record in reader)
            {
                // Первый SId
                SId = Convert.ToInt32(record["Id"].ToString());
                // A new Id means the previous polygon's vertices have all been read.
                if (CurrId != SId)
                {

                    // Проверяем последнюю точку - первую
                    if (CurrId != -1)
                    {
                        // Closes the previous ring with the edge from its last vertex back to its
                        // first; an odd crossing count means the point is inside.
                        LineCheck(ref bFind, X1, Y1, Xp, Yp, X, Y);
                        if (bFind)
                        {
                            bAllEqual = true;
                            break;
                        }
                    }
                    CurrId = SId;
                    Xp = Convert.ToDouble(record["X"].ToString());
                    Yp = Convert.ToDouble(record["Y"].ToString());
                    // Xp/Yp keep the first vertex for closing the ring, while X1/Y1 track the
                    // previous vertex.
                    X1 = Xp;
                    Y1 = Yp;
                }
                else
                {
                    Xc = Convert.ToDouble(record["X"].ToString());
                    Yc = Convert.ToDouble(record["Y"].ToString());
                    LineCheck(ref bFind, X1, Y1, Xc, Yc, X, Y);
                    X1 = Xc;
                    Y1 = Yc;
                }
            }
            // Проверяем последнюю точку - первую
            if (!bAllEqual)
            {
                // Closes the last polygon read; with no rows, every value is still zero, the
                // zero-length edge never toggles, and the result is null.
                LineCheck(ref bFind, X1, Y1, Xp, Yp, X, Y);
            }
            // A polygon left with an even count resets nothing, but its parity is already false,
            // so bFind reflects only the containing polygon.
            if (!bFind) return null;

            CoordSysCurrent = null;
            string sql_s = "SELECT I.* FROM (MyObjectsData AS D INNER JOIN CSIDS AS I ON D.FIPSZONE=I.FIPS) " +
                "INNER JOIN MyObjects AS O ON D.Id=O.Id WHERE O.CId=@CId";
            using DbDataReader reader_s = sqliteDataBaseConnection.CreateSqliteDataBaseCommand(sql_s)
                .SetParameter("@CId", CurrId).GetDataReader();
            // The first zone row that yields a non-empty datum and a coordinate system wins.
            foreach (DbDataRecord record in reader_s)
            {
                ADatum = CoordSysBasic.GetTransList(record["CSID"].ToString(), record["CSZN"].ToString(), record["VCSID"].ToString(), record["VCSZN"].ToString(),
                    record["GID"].ToString(), 2010.0);
                if (ADatum == "") break;
                CoordSysCurrent = CoordSysList.GetOrAddCoordSys(ADatum, record["Name"].ToString());
                if (CoordSysCurrent != null)
                {
                    CoordSysByCoordRow Have;
                    // The cache is keyed by latitude and longitude only; altitude is ignored.
                    Have.X = Lat;
                    Have.Y = Lon;
                    Have.Datum = ADatum;
                    ExistCSByCoord.Add(Have);
                    break;
                }
            }
            sqliteDataBaseConnection.Close();
            return CoordSysCurrent;
        }
        /// <summary> Get UTM zone Nad83 (2011) by longitude                         </summary>
        /// <param name="Lon">     Longitude</param>
        /// <returns> Nad83(2011)UTM Sys</returns>
        public static CoordSys GetNad832011UTMd(double Lon)
        {
            if (double.IsNaN(Lon)) return null;

            string ADatum = FindExistCSByCoord(0, Lon, 0);
            if (ADatum != "")
            {
                return CoordSysList.GetOrAddCoordSys(ADatum, "");
            }

            // ========================= Find Zone ====================================
            return CoordSysBasic.GetNad832011UTMCoordSys(Convert.ToInt32(Math.Truncate((Lon + 180.0) / 6.0)) + 1);
        }
        private static string FindExistCSByCoord(double Lat, double Lon, double Alt)
        {
            foreach (CoordSysByCoordRow Have in ExistCSByCoord)
            {
                // Matches within 1e-10 degrees, and the first match in insertion order is
                // returned.
                if ((Math.Abs(Have.X - Lat) < 1e-10) &&
                    (Math.Abs(Have.Y - Lon) < 1e-10))
                {
                    return Have.Datum;
                }
            }
            return "";
        }
        /// <summary>
        /// Найденная система координат для точки
        /// </summary>
        private struct CoordSysByCoordRow
        {
            /// <summary>
            /// Holds the latitude the datum was found for.
            /// </summary>
            public double X;
            /// <summary>
            /// Holds the longitude.
            /// </summary>
            public double Y;
            public string Datum;
        }
    }
}
