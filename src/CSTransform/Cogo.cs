/*
 * Converts a geographic point into a named coordinate system and asks the shared transformation
 * factory for its scale factors and grid convergence. GetScaleFactorsAll resolves the system
 * through the CoordSysList cache, projects the point, and sends north, east, height and the epoch
 * as ISO 8601 text to the factory. GetScaleFactors formats one chosen value.
 */
namespace CSTransform
{
    class Cogo
    {
        /// <summary>
        /// Переводит координаты в систему координат и получает факторы масштаба
        /// </summary>
        /// <param name="ADatum">код системы координат</param>
        /// <param name="lat">широта</param>
        /// <param name="lon">долгота</param>
        /// <param name="alt">высота</param>
        public static double GetScaleFactorsAll(string ADatum, double lat, double lon, double alt, double st, double dt,
            out double CombinedGroundFactor, out double ElevationFactor, out double GridScaleFactor, out double Convergence)
        {
            // The outputs stay zero when the datum cannot be resolved and -1 is returned.
            CombinedGroundFactor = 0;
            ElevationFactor = 0;
            GridScaleFactor = 0;
            Convergence = 0;
            CoordSys? cs = CoordSysList.GetOrAddCoordSys(ADatum);
            if (cs == null)
                return -1;
            // st is passed by reference, so the factory below gets whatever epoch Forward_T leaves
            // in st.
            cs.Forward_T(lat, lon, alt, ref st, out double north, out double east, out double height, ref dt);
            ReportsDLL.CSTransFactoryCommon factory = CoordSysBasic.GetTransFactory();
            double res = factory.Get_scale_factors_and_convergence(ADatum, TimeFunc.ReportTime.Epoch2ISO8601(st), north, east, height,
                out CombinedGroundFactor, out ElevationFactor, out GridScaleFactor, out Convergence);
            return res;
        }

        /// <summary>
        /// Получает факторы масштаба и округляет их в строку
        /// </summary>
        public static string GetScaleFactors(CSScaleFactor AFactor, string ADatum, double lat, double lon, double alt, double st, double dt, string RoundType = "8")
        {
            double CombinedGroundFactor = 0, ElevationFactor = 0, GridScaleFactor = 0, Convergence = 0;

            double res = GetScaleFactorsAll(ADatum, lat, lon, alt, st, dt,
                out CombinedGroundFactor, out ElevationFactor, out GridScaleFactor, out Convergence);
            // Any nonzero result, including -1 for an unknown datum, becomes the text None.
            if (res != 0)
                return "None";
            // res is 0 here, so a factor with no matching case yields 0.
            switch (AFactor)
            {
                case CSScaleFactor.CombinedGroundFactor:
                    res = CombinedGroundFactor;
                    break;
                case CSScaleFactor.Convergence:
                    res = Convergence;
                    break;
                case CSScaleFactor.ElevationFactor:
                    res = ElevationFactor;
                    break;
                case CSScaleFactor.GridScaleFactor:
                    res = GridScaleFactor;
                    break;
            }
            int RoundNum;
            int RoundInt = 8;

            // Non-numeric or negative RoundType falls back to 8 digits. For example, "3" builds
            // the format 0.000 and turns 1.23456 into 1.235.
            if (int.TryParse(RoundType, out RoundNum))
                if (RoundNum >= 0)
                    RoundInt = RoundNum;
            return res.ToString("0." + new string('0', RoundInt));
        }
    }
}
