/*
 * Converts between WGS84 coordinate forms and tests one polygon edge at a time for point
 * containment. XYZ2BLH turns Earth-centred X, Y, Z metres into latitude and longitude in degrees
 * plus ellipsoidal height. BLH2NEU projects latitude and longitude in degrees onto an ellipsoidal
 * Mercator plane, which GetCoord uses for its spatial lookup. LineCheck is the per-edge step of an
 * even-odd ray-casting test that GetCoord calls for every polygon edge. All three share the static
 * WGS84 ellipsoid constants and keep no other state.
 */
using CSTransform;
using Microsoft.Data.Sqlite;

namespace CoordSysByCoords
{
    /// <summary>
    /// Вычисляет систему координат по координатам
    /// </summary>
    internal partial class CoordSysByCoord
    {
        // ========================= Geodesy ======================================
        private static double WGSa = 6378137.0;
        /// <summary>
        /// Inverse flattening, so the flattening itself is 1/WGSf.
        /// </summary>
        private static double WGSf = 298.257223563;
        /// <summary>
        /// Semi-minor axis b = a(1 - f), about 6356752.314 m.
        /// </summary>
        private static double WGSb = WGSa - WGSa / WGSf;
        /// <summary>
        /// First eccentricity squared (a² - b²)/a², about 0.0066944.
        /// </summary>
        private static double e1sqr = (WGSa * WGSa - WGSb * WGSb) / (WGSa * WGSa);
        /// <summary>
        /// Second eccentricity squared (a² - b²)/b², about 0.0067395; the latitude formula below
        /// needs both.
        /// </summary>
        private static double e2sqr = (WGSa * WGSa - WGSb * WGSb) / (WGSb * WGSb);

        /// <summary> Geodesic Convection from XYZ to Lat Lon Height                 </summary>
        /// <param name="X">       X,Y,Z    Coordinates</param>
        /// <param name="Lat">     Latitude  </param>
        /// <param name="Lon">     Longitude </param>
        /// <param name="Height">  Height    </param>
        private static void XYZ2BLH(double X, double Y, double Z,
                                    ref double Lat, ref double Lon, ref double Height)

            {
            // Only an all-NaN input short-circuits; a single NaN coordinate falls through and
            // spreads NaN into the results.
            if (double.IsNaN(X) && double.IsNaN(Y) && double.IsNaN(Z))
            {
                Lat = double.NaN;
                Lon = double.NaN;
                Height = double.NaN;
                return;
            }
            {
                double r = Math.Sqrt(Math.Pow(X, 2.0) + Math.Pow(Y, 2.0));
                // On the polar axis the latitude formula is degenerate, so the point is snapped to
                // a pole or the centre and the height is measured from the semi-minor axis.
                if (r < 1e-12) // Close to geocentre
                {
                    Height = 0;
                    if (Z == 0.0)
                    {
                        Lat = 0.0;
                    }
                    else if (Z > 0.0)
                    {
                        Lat = 90.0;
                        Height = Z - WGSb;
                    }
                    else
                    {
                        Lat = -90.0;
                        Height = Z + WGSb;
                    }
                    Lon = 0.0;
                    return;
                }
                // Parametric (reduced) latitude, used as the starting estimate for a one-step
                // Bowring-style closed-form latitude.
                double U = Math.Atan2(Z * WGSa, r * WGSb);
                double sU = Math.Sin(U);
                double cU = Math.Cos(U);
                Lat = Math.Atan2(e2sqr * WGSb * Math.Pow(sU, 3.0) + Z, r - e1sqr * WGSa * Math.Pow(cU, 3.0));
                // Atan2 handles X = 0 on its own; this branch pins the result to exactly ±π/2.
                if (X == 0.0)
                {
                    if (Y >= 0)
                    {
                        Lon = Math.PI / 2.0;
                    }
                    else
                    {
                        Lon = -Math.PI / 2.0;
                    }
                }
                else
                {
                    Lon = Math.Atan2(Y, X);
                }
                double N = WGSa / Math.Sqrt(1.0 - e1sqr * Math.Pow(Math.Sin(Lat), 2.0));
                // Height is the distance along the normal beyond the prime-vertical radius of
                // curvature N.
                Height = r / Math.Cos(Lat) - N;
                // Convert to degrees
                Lon = Lon * 180.0 / Math.PI;
                Lat = Lat * 180.0 / Math.PI;
                // Ensure values are sensible
                if (Lat > +90.0)
                {
                    // Clamping to ±90 guards against rounding pushing the latitude just past a
                    // pole.
                    Lat = +90.0;
                    return;
                }
                if (Lat < -90.0)
                {
                    Lat = -90.0;
                }
            }
        }
        private static void BLH2NEU(double Lat, double Lon, double Height,
                                    ref double N, ref double E, ref double U)
        {
            if (double.IsNaN(Lat) && double.IsNaN(Lon) && double.IsNaN(Height))
            {
                N = double.NaN;
                E = double.NaN;
                U = double.NaN;
                return;
            }
            // Degrees to radians.
            Lat *= 2.0 * Math.PI / 360.0;
            Lon *= 2.0 * Math.PI / 360.0;
            U = Height;
            double eccentricity_1 = Math.Sqrt((1d / WGSf) * (2.0 - 1d / WGSf));
            double radiusN = 1.0;
            // With a scale factor of 1, easting is the arc length along the equator, so Lon = 180
            // gives π·a, about 20037508 m.
            E = WGSa * radiusN * Lon;
            double temp = Math.Sin(Lat);
            // This is twice the ellipsoidal Mercator isometric latitude, so N = a·mu/2; Lat = 0
            // gives mu = 0 and N = 0.
            double mu = Math.Log((1 + temp) / (1 - temp) * Math.Pow((1 - eccentricity_1 * temp) / (1 + eccentricity_1 * temp), eccentricity_1));
            N = WGSa * radiusN * mu / 2.0;
        }
        private static void LineCheck(ref bool bFind,double X1, double Y1, double X2, double Y2, double cX, double cY)
        {
            // The edge must straddle the ray's Y; this also rules out horizontal edges, so the
            // division below never divides by zero.
            if ((cY <= Y1) != (cY <= Y2))
            {
                if ((cY > Y1) != (cY > Y2))
                {
                    // Toggles when the crossing point lies to the right of the test point: for
                    // edge (0,0)-(0,10) and point (-1,5), -1 < 0 and the parity flips.
                    if (cX - X1 < (cY - Y1) * (X2 - X1) / (Y2 - Y1))
                    {
                        bFind = !bFind;
                    }
                }
            }
        }
    }
}
