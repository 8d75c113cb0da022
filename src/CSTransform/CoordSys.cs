/*
 * Wraps a coordinate-system definition, kept as a datum XML string, around a transformation object
 * from ReportsDLL, and exposes static helpers. The helpers turn latitude, longitude in degrees and
 * height into formatted target coordinates, axis labels, vector components and covariance
 * statistics. Most of them resolve the datum string through CoordSysList.GetOrAddCoordSys, call an
 * instance method, then pass the number and a TRGetStringByTypeFormat built by GetDefault to
 * GetStringByType. An instance must be set up with GetCoorSys, which parses the XML to set Type
 * and the height kind before creating the transformation; Forward and Forward_T return NaN until
 * that succeeds and after Free. Non-ECEF systems get vectors and covariances rotated into a local
 * north-east-up frame, and the label methods name axes to match that frame.
 */
using System;
using ReportsDLL;
using CoordShow;
using System.Xml.Serialization;
using System.Xml;

namespace CSTransform
{
    class CoordSys
    {
        public string      Name = "";
        /// <summary>
        /// Datum XML text; the root element's TARGET_COORDINATE_SYSTEM_ID decides Type, and the
        /// whole string is what the transformation is built from.
        /// </summary>
        public string     Datum = "";
        /// <summary>
        /// Set only by SetTypeByXML from the index of the matching CSTypeID prefix; GEO switches
        /// Forward output to degrees, and any non-ECEF type switches vectors and covariances to the
        /// north-east-up frame.
        /// </summary>
        public CSType      Type;
        /// <summary>
        /// True when the datum has a non-empty TARGET_VERTICAL_SYSTEM_ID; GetHeightType reports
        /// orthometric or ellipsoidal from it.
        /// </summary>
        private bool OrtoHeight = false;
        /// <summary>
        /// Created in GetCoorSys and released by Free; while null, Forward and Forward_T return
        /// false with NaN outputs.
        /// </summary>
        private ReportsDLL.CSTransBaseCommon Transformation = null;

        public static string CoordSystem_Name = "Coordinate System";
        /// <summary>
        /// Starts as the same string as CoordSystem_Name; assigning another string here leaves the
        /// base name unchanged.
        /// </summary>
        public static string CoordSystem_Name_lang = CoordSystem_Name;
        /// <summary>
        /// Each member's integer value indexes TELocStr_Names and TELocStr_Names_lang, so members
        /// and array entries must stay in the same order.
        /// </summary>
        public enum TELocStr
        {
          teEllipsoidal,
          teOrthometric,
          teNorth,
          teEast,
          teLongitude,
          teLatitude,
          teHeight,
          teCov,
          teCor,
          teSigma,
          teN,
          teE,
          teU
        }

        /// <summary>
        /// Thirteen labels, one per TELocStr member, in the same order.
        /// </summary>
        public static string[] TELocStr_Names = new string[] {"Ellipsoidal", "Orthometric", "North", "East", "Longitude", "Latitude", "Height", "Cov", "Cor", "Sigma", "N", "E", "U"};
        /// <summary>
        /// Refers to the same array instance as TELocStr_Names, so editing an element changes both,
        /// while assigning a new array here swaps only the labels that the label methods read.
        /// </summary>
        public static string[] TELocStr_Names_lang = TELocStr_Names;
        public static String GetCSTypeByID(int iID)
        {
            // Any index outside CSTypeFN, such as -1 or 4, maps to Unknown instead of throwing.
            if (iID < 0 || iID >= CSTypeFN.Length)
                return "Unknown";
            else
                return CSTypeFN[iID];
        }

        public static String CSNameByCoord(double lat, double lon, double alt) 
        {
            // Looks up the system covering the given point in the CORS.csbdb database file; no
            // match yields None here and an empty string in CSDatumByCoord.
            CoordSys cs = CoordSysByCoords.CoordSysByCoord.GetCoord(lat, lon, alt, "CORS.csbdb");
            if (cs == null)
                return "None";
            return cs.Name;
        }

        public static String CSDatumByCoord(double lat, double lon, double alt)
        {
            CoordSys cs = CoordSysByCoords.CoordSysByCoord.GetCoord(lat, lon, alt, "CORS.csbdb");
            if (cs == null)
                return "";
            return cs.Datum;
        }

        public static String CSNAD832011UTMNameByCoord(double lon)
        {
            // Picks a system from longitude alone via GetNad832011UTMd; null gives None here and
            // an empty string in the datum variant below.
            CoordSys cs = CoordSysByCoords.CoordSysByCoord.GetNad832011UTMd(lon);
            if (cs == null)
                return "None";
            return cs.Name;
        }

        public static String CSNAD832011UTMDatumByCoord(double lon)
        {
            CoordSys cs = CoordSysByCoords.CoordSysByCoord.GetNad832011UTMd(lon);
            if (cs == null)
                return "";
            return cs.Datum;
        }

        /// <summary>
        /// Display names indexed by CSType value in GetCSTypeByID.
        /// </summary>
        public static String[] CSTypeFN = { "ECEF", "GEO", "GRID", "LOCAL" };
		/// <summary>
		/// Four-character ID prefixes; SetTypeByXML casts the index of the first match to CSType,
		/// so this order must follow that enum. For example CSG_ at index 1 yields (CSType)1.
		/// </summary>
		public static String[] CSTypeID = { "CSE_", "CSG_", "CSP_", "CSL_", "CSV_" };

        public static String GetDefCSDatumByID(String AResName)
		{
            // Resolves the named resource to a base system and returns its datum XML, or an empty
            // string when none is found.
            CoordSys cs = CoordSysBasic.GetBaseCoordSysFromResource(AResName);

            if (cs == null)
                return "";
            else
                return cs.Datum;
		}

        /// <summary>
        /// Returns the chosen axis unformatted through double.ToString. A call with exactly these
        /// five arguments binds to this overload rather than the one below, because C# prefers the
        /// candidate that needs no default arguments.
        /// </summary>
        public static String ForwardS(CSAxis Axis, String ADatum, double lat, double lon, double alt)
        {
            
            // Finds a cached system by its datum string or creates one; null means it could not be
            // built.
            CoordSys cs = CoordSysList.GetOrAddCoordSys(ADatum);

            if (cs == null)
                return "None";

            double X_, Y_, Z_;
            // Forward converts the degree inputs to radians and GEO results back to degrees, so A
            // is in degrees for GEO horizontal axes and otherwise in the library's linear units.
            cs.Forward(lat, lon, alt, out X_, out Y_, out Z_);

            // X is the default and only Y or Z replace it, so any other axis value yields X.
            double A = X_;
            if (Axis == CSAxis.Y)
                A = Y_;
            if (Axis == CSAxis.Z)
                A = Z_;

            return A.ToString();
        }

        /// <summary>
        /// Formatted variant: an empty datum yields an empty string before any lookup, and
        /// GetDefault makes GEO X and Y print as angles with 5 decimals and everything else as
        /// meters with 3, unless overridden.
        /// </summary>
        public static String ForwardS(CSAxis Axis, String ADatum, double lat, double lon, double alt, 
                                      string UnitType = "-1", string AngleType = "-1", string LengthRound = "-1", string AngleRound = "-1")
        {

            if (ADatum == "") return "";
            CoordSys cs = CoordSysList.GetOrAddCoordSys(ADatum);

            if (cs == null)
                return "None";

            double X_, Y_, Z_;
            cs.Forward(lat, lon, alt, out X_, out Y_, out Z_);

            double A = X_;
            if (Axis == CSAxis.Y)
                A = Y_;
            if (Axis == CSAxis.Z)
                A = Z_;

            // ZnakType stays -1, so the sign style comes from the axis: north/south for X,
            // west/east for Y.
            return CoordShow.TRGetStringByTypeFormat.GetStringByType(A, GetDefault(cs, Axis, UnitType, AngleType, LengthRound, AngleRound, "-1"));
        }

        /// <summary>
        /// Raw time-dependent variant returning NaN when the datum cannot be resolved. st and dt
        /// are value copies here, so changes made by Forward_T do not reach the caller. A
        /// seven-argument call binds here rather than to the string overload.
        /// </summary>
        public static Double ForwardS_T(CSAxis Axis, String ADatum, double lat, double lon, double alt, double st, double dt)
        {
            CoordSys cs = CoordSysList.GetOrAddCoordSys(ADatum);

            if (cs == null)
                return Double.NaN;

            double X_, Y_, Z_;
            cs.Forward_T(lat, lon, alt, ref st, out X_, out Y_, out Z_, ref dt);

            double A = X_;
            if (Axis == CSAxis.Y)
                A = Y_;
            if (Axis == CSAxis.Z)
                A = Z_;

            return A;
        }

        public static String ForwardS_T(CSAxis Axis, String ADatum, double lat, double lon, double alt, double st, double dt,
                                        string UnitType = "-1", string AngleType = "-1", string LengthRound = "-1", string AngleRound = "-1")
        {
            CoordSys cs = CoordSysList.GetOrAddCoordSys(ADatum);

            if (cs == null)
                return "None";

            double X_, Y_, Z_;
            cs.Forward_T(lat, lon, alt, ref st, out X_, out Y_, out Z_, ref dt);

            double A = X_;
            if (Axis == CSAxis.Y)
                A = Y_;
            if (Axis == CSAxis.Z)
                A = Z_;

            // NaN from a missing transformation becomes None rather than a formatted NaN.
            if (Double.IsNaN(A))
                return "None";

            return CoordShow.TRGetStringByTypeFormat.GetStringByType(A, GetDefault(cs, Axis,  UnitType, AngleType, LengthRound, AngleRound, "-1"));
        }

        /// <summary>
        /// Formats an already computed value; RoundType is applied as the length rounding, and
        /// angle rounding stays at its default.
        /// </summary>
        public static String GetStringValueByType(CSAxis Axis, String ADatum, double Val, string UnitType = "-1", string AngleType = "-1", string RoundType = "-1")
        {
            if (Double.IsNaN(Val))
                return "None";
            // With no datum, formatting uses GetDefault with a null system, where every non-Z axis
            // is treated as an angle.
            if (ADatum != "")
            {
                CoordSys cs = CoordSysList.GetOrAddCoordSys(ADatum);

                // An unresolvable datum gives None even when Val itself is valid.
                if (cs == null)
                    return "None";

                return CoordShow.TRGetStringByTypeFormat.GetStringByType(Val, GetDefault(cs, Axis, UnitType, AngleType, RoundType));
            }
            return CoordShow.TRGetStringByTypeFormat.GetStringByType(Val, GetDefault(null, Axis, UnitType, AngleType, RoundType));
        }

        /// <summary>
        /// Builds a column label: ECEF keeps X, Y, Z with the unit, GEO uses latitude and longitude
        /// without a unit and height with one, GRID and LOCAL use north, east and height with the
        /// unit. For example a GEO system with the default unit gives Latitude for X and Height
        /// plus the meter short name for Z.
        /// </summary>
        public static String GetAxisNameS(CSAxis Axis, String ADatum, string UnitType = "-1")
        {
            CoordSys cs = CoordSysList.GetOrAddCoordSys(ADatum);

            if (cs == null)
                return "None";

            // Only UnitShowAndGet is read from this format, so the unit suffix follows the same
            // UnitType override as the values.
            TRGetStringByTypeFormat format = GetDefault(cs, Axis, UnitType);

            String St = CoordShow.TRGetStringByTypeFormat.TEUnitType_ShortNames_lang[(int)format.UnitShowAndGet];
            String Dop = "X, " + St;
            if(Axis == CSAxis.Y) 
                Dop = "Y, " + St;
            if (Axis == CSAxis.Z)
                Dop = "Z, " + St; 
            // ECEF and any type not listed fall through the switch and keep the X, Y, Z labels set
            // above.
            switch (cs.Type) 
            {
                case CSType.GEO:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teLatitude];
                    if (Axis == CSAxis.Y) Dop = TELocStr_Names_lang[(int)TELocStr.teLongitude];
                    if (Axis == CSAxis.Z) Dop = TELocStr_Names_lang[(int)TELocStr.teHeight]+", " + St;
                    break;
                case CSType.LOCAL:
                case CSType.GRID:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teNorth] +", " +St;
                    if (Axis == CSAxis.Y) Dop = TELocStr_Names_lang[(int)TELocStr.teEast] + ", " + St;
                    if (Axis == CSAxis.Z) Dop = TELocStr_Names_lang[(int)TELocStr.teHeight] + ", " + St;
                    break;
            }
            return Dop;
        }

        /// <summary>
        /// Labels vector components: any non-ECEF system is named north, east, height because
        /// GetVector rotates such vectors into the local frame, while ECEF keeps X, Y, Z.
        /// </summary>
        public static String GetVAxisNameS(CSAxis Axis, String ADatum, string UnitType = "-1")
        {
            CoordSys cs = CoordSysList.GetOrAddCoordSys(ADatum);

            if (cs == null)
                return "None";

            TRGetStringByTypeFormat format = GetDefault(cs, Axis, UnitType);

            String St = CoordShow.TRGetStringByTypeFormat.TEUnitType_ShortNames_lang[(int)format.UnitShowAndGet];
            String Dop = "X, " + St;
            if (Axis == CSAxis.Y)
                Dop = "Y, " + St;
            if (Axis == CSAxis.Z)
                Dop = "Z, " + St;
            if (cs.Type != CSType.ECEF)
            {
                Dop = TELocStr_Names_lang[(int)TELocStr.teNorth] + ", " + St;
                if (Axis == CSAxis.Y) Dop = TELocStr_Names_lang[(int)TELocStr.teEast] + ", " + St;
                if (Axis == CSAxis.Z) Dop = TELocStr_Names_lang[(int)TELocStr.teHeight] + ", " + St;
            }
            return Dop;
        }

        /// <summary>
        /// Returns Orthometric or Ellipsoidal from the datum's vertical system ID, or None for an
        /// unresolved datum.
        /// </summary>
        public static String GetHeightTypeS(String ADatum)
        {
            CoordSys cs = CoordSysList.GetOrAddCoordSys(ADatum);

            if (cs == null)
                return "None";
            return cs.GetHeightType();
        }

        /// <summary>
        /// Formats one component from GetVector. The format is built for the Z axis with an empty
        /// AngleType, so every component prints as a length in meters with 3 decimals unless
        /// UnitType or RoundType override it.
        /// </summary>
        public static String GetVectorS(CSAxis Axis, String ADatum, double lat, double lon, double dX, double dY, double dZ, 
                                        string UnitType = "-1", string RoundType = "-1")
        {
            if (ADatum == "") return "";
            CoordSys cs = CoordSysList.GetOrAddCoordSys(ADatum);

            if (cs == null)
                return "None";

            return CoordShow.TRGetStringByTypeFormat.GetStringByType(cs.GetVector(Axis, lat, lon, dX, dY, dZ), GetDefault(cs, CSAxis.Z, UnitType, "", RoundType));
            
        }

        /// <summary>
        /// Same lookup and length-style formatting as GetVectorS, applied to the covariance, sigma
        /// or correlation value that ErrorType selects.
        /// </summary>
        public static String GetSigmaOrCorelS(CSError ErrorType, String ADatum, double lat, double lon,
                                              double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ,
                                              string UnitType = "-1", string RoundType = "-1")
        {
            if (ADatum == "") return "";
            CoordSys cs = CoordSysList.GetOrAddCoordSys(ADatum);

            if (cs == null)
                return "None";

            return CoordShow.TRGetStringByTypeFormat.GetStringByType(cs.GetCovCorSigma(ErrorType, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ), GetDefault(cs, CSAxis.Z, UnitType, "", RoundType));

        }

        /// <summary>
        /// Axis only picks the format: non-Z axes print as angles with 5 decimals, as suits
        /// azimuths and elevation angles, and Z prints as a length with 3, as suits distance.
        /// ZnakType 2 replaces the axis-based sign style.
        /// </summary>
        public static String GetVectorGeo(CSVectGeoData vgdType, double lat1, double lon1, double h1, 
                                          double lat2, double lon2, double h2, CSAxis Axis,
                                          string UnitType = "-1", string AngleType = "-1", string RoundType = "-1")
        {
            return CoordShow.TRGetStringByTypeFormat.GetStringByType(GetDataVectorOnGeo(vgdType, lat1, lon1, h1, lat2, lon2, h2), GetDefault(null, Axis, UnitType, AngleType, RoundType, "-1", "2"));
        }

        /// <summary>
        /// Builds a label for a covariance statistic. The first switch gives ECEF names such as Cov
        /// XY with the unit; the second replaces them with N, E, U names for other systems,
        /// matching the index order CovToEnu produces. Correlation labels carry no unit, and an
        /// ErrorType not listed leaves an empty string.
        /// </summary>
        public static String GetErrorNameS(CSError ErrorType, String ADatum, string UnitType = "-1")
        {
            CoordSys cs = CoordSysList.GetOrAddCoordSys(ADatum);

            if (cs == null)
                return "None";

            TRGetStringByTypeFormat format = GetDefault(cs, CSAxis.Z, UnitType);

            String St = CoordShow.TRGetStringByTypeFormat.TEUnitType_ShortNames_lang[(int)format.UnitShowAndGet];
            String Dop = "";
            switch (ErrorType)
            {
                case CSError.CovX:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teCov]+" X, "+St;
                    break;
                case CSError.CovY:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teCov]+" Y, "+St;
                    break;
                case CSError.CovZ:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teCov]+" Z, "+St;
                    break;
                case CSError.CovXY:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teCov]+" XY, "+St;
                    break;
                case CSError.CovXZ:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teCov]+" XZ, "+St;
                    break;
                case CSError.CovYZ:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teCov]+" YZ, "+St;
                    break;
                case CSError.SigmaX:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teSigma]+" X, "+St;
                    break;
                case CSError.SigmaY:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teSigma]+" Y, "+St;
                    break;
                case CSError.SigmaZ:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teSigma] +" Z, "+St;
                    break;
                case CSError.CorXY:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teCor]+" XY";
                    break;
                case CSError.CorXZ:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teCor]+" XZ";
                    break;
                case CSError.CorYZ:
                    Dop = TELocStr_Names_lang[(int)TELocStr.teCor]+" YZ";
                    break;
            }

            if (cs.Type != CSType.ECEF) 
            {
                switch (ErrorType) 
                {
                    case CSError.CovX:
                        Dop = TELocStr_Names_lang[(int)TELocStr.teCov] + ' ' + TELocStr_Names_lang[(int)TELocStr.teN] + ", " + St;
                        break;
                    case CSError.CovY:
                        Dop = TELocStr_Names_lang[(int)TELocStr.teCov] + ' ' + TELocStr_Names_lang[(int)TELocStr.teE] + ", " + St;
                        break;
                    case CSError.CovZ:
                        Dop = TELocStr_Names_lang[(int)TELocStr.teCov] + ' ' + TELocStr_Names_lang[(int)TELocStr.teU] + ", " + St;
                        break;
                    case CSError.CovXY:
                        Dop = TELocStr_Names_lang[(int)TELocStr.teCov] + ' ' + TELocStr_Names_lang[(int)TELocStr.teN] + TELocStr_Names_lang[(int)TELocStr.teE] + ", " + St;
                        break;
                    case CSError.CovXZ:
                        Dop = TELocStr_Names_lang[(int)TELocStr.teCov] + ' ' + TELocStr_Names_lang[(int)TELocStr.teN] + TELocStr_Names_lang[(int)TELocStr.teU] + ", " + St;
                        break;
                    case CSError.CovYZ:
                        Dop = TELocStr_Names_lang[(int)TELocStr.teCov] + ' ' + TELocStr_Names_lang[(int)TELocStr.teE] + TELocStr_Names_lang[(int)TELocStr.teU] + ", " + St;
                        break;
                    case CSError.SigmaX:
                        Dop = TELocStr_Names_lang[(int)TELocStr.teSigma] + ' ' + TELocStr_Names_lang[(int)TELocStr.teN] + ", " + St;
                        break;
                    case CSError.SigmaY:
                        Dop = TELocStr_Names_lang[(int)TELocStr.teSigma] + ' ' + TELocStr_Names_lang[(int)TELocStr.teE] + ", " + St;
                        break;
                    case CSError.SigmaZ:
                        Dop = TELocStr_Names_lang[(int)TELocStr.teSigma] + ' ' + TELocStr_Names_lang[(int)TELocStr.teU] + ", " + St;
                        break;
                    case CSError.CorXY:
                        Dop = TELocStr_Names_lang[(int)TELocStr.teCor] + ' ' + TELocStr_Names_lang[(int)TELocStr.teN] + TELocStr_Names_lang[(int)TELocStr.teE];
                        break;
                    case CSError.CorXZ:
                        Dop = TELocStr_Names_lang[(int)TELocStr.teCor] + ' ' + TELocStr_Names_lang[(int)TELocStr.teN] + TELocStr_Names_lang[(int)TELocStr.teU];
                        break;
                    case CSError.CorYZ:
                        Dop = TELocStr_Names_lang[(int)TELocStr.teCor] + ' ' + TELocStr_Names_lang[(int)TELocStr.teE] + TELocStr_Names_lang[(int)TELocStr.teU];
                        break;                                                                       
                }
            }

            return Dop;
        }
        
        ///////////////////////////////////////////////////////////////////
        /// <summary>Инициализация системы координат средствами объекта CSTransLib</summary>
        /// <param name="AName">Имя системы координат</param>
        /// <param name="ADatum">Датум системы, как строка xml</param>
        /// <returns>bool</returns>
        public bool GetCoorSys(string AName, string ADatum)
        {
            // Name and Datum are stored first because SetTypeByXML reads Datum from the field.
            Name = AName;
            Datum = ADatum;
  
            // On false the transformation is never created, so Forward returns NaN; the loaders in
            // CoordSysJCS free such objects.
            if(!SetTypeByXML()) return false;
			// Built from the same datum XML through the shared factory; IsCreated reports whether
			// construction succeeded.
			Transformation = new CSTransBaseCommon(CoordSysBasic.GetTransFactory(), Datum);
			return Transformation.IsCreated();

        }

        ///////////////////////////////////////////////////////////////////
        public void Free() 
        {
            // Releases the library object and clears the field, so a second call does nothing and
            // later Forward calls return NaN.
            if (Transformation != null)
                Transformation.Free();

            Transformation = null;
        }

        ///////////////////////////////////////////////////////////////////
        /// <summary>Метод прямого преобразования в CS-систему, работает со всеми типами систем - реальный вызов в библиотеке CSTransLib</summary>
        /// <param name="lat">double - геодезическая широта в градусах</param>
        /// <param name="lon">double - долгота в градусах</param>
        /// <param name="alt">double - высота в метрах</param>
        /// <param name="fX">double(out parameter) - устанавливает координату Х или N CS-системы</param>
        /// <param name="fY">double(out parameter) - устанавливает координату Y или E CS-системы</param>
        /// <param name="fZ">double(out parameter) - устанавливает координату Z или высоту CS-системы</param>
        /// <returns>bool - результат операции</returns>
        public bool Forward(double lat, double lon, double alt, out double fX, out double fY, out double fZ)
        {
            // Without a transformation every output is NaN and the result is false.
            if (Transformation == null)
            {
                fX = Double.NaN;
                fY = Double.NaN;
                fZ = Double.NaN;
                return false;
            }
            // The library takes latitude and longitude in radians and height as given; for example
            // lat 45 becomes about 0.785398.
            bool Res = Transformation.forward(lat * Math.PI / 180.0, lon * Math.PI / 180.0, alt, out fX, out fY, out fZ);
            // Only GEO outputs are angles, so only X and Y are converted back to degrees; Z and
            // all GRID, LOCAL and ECEF outputs stay as returned.
            if (Type == CSType.GEO)
            {
                fX *= 180.0 / Math.PI;
                fY *= 180.0 / Math.PI;
            }
            return Res;
        }

        ///////////////////////////////////////////////////////////////////
        /// <summary> Метод прямого преобразования в CS-систему (динамический), работает со всеми типами систем - реальный вызов в библиотеке CSTransLib</summary>
        /// <param name="lat">double - геодезическая широта в градусах</param>
        /// <param name="lon">double - долгота в градусах</param>
        /// <param name="alt">double - высота в метрах</param>
        /// <param name="st">double - начальное время - значение может меняться!</param>
        /// <param name="fX">double(out parameter) - устанавливает координату Х или N CS-системы</param>
        /// <param name="fY">double(out parameter) - устанавливает координату Y или E CS-системы</param>
        /// <param name="fZ">double(out parameter) - устанавливает координату Z или высоту CS-системы</param>
        /// <param name="dt">double - конечное время - значение может меняться!</param>
        /// <returns>bool - результат операции</returns>
        public bool Forward_T(double lat, double lon, double alt, ref double st, out double fX, out double fY, out double fZ, ref double dt)
        {
            // Same guard as Forward: NaN outputs and false.
            if (Transformation == null)
            {
                fX = Double.NaN;
                fY = Double.NaN;
                fZ = Double.NaN;
                return false;
            }
            // dt is passed on as an out argument, so the callee assigns it and the caller's dt
            // holds the library's value afterwards; st is passed by ref and may also be rewritten.
            bool Res = Transformation.forward_t(lat * Math.PI / 180.0, lon * Math.PI / 180.0, alt, ref st, out fX, out fY, out fZ, out dt);
            // As in Forward, only GEO X and Y are converted from radians to degrees.
            if (Type == CSType.GEO)
            {
                fX *= 180.0 / Math.PI;
                fY *= 180.0 / Math.PI;
            }
            return Res;
        }

        /// <summary>Установка поля Type по строке датума</summary>
        /// <returns>bool - успешность операции</returns>
        private bool SetTypeByXML()
        {
            System.Xml.XmlDocument XmlDoc = new System.Xml.XmlDocument();
            // Datum must be well-formed XML; LoadXml throws on anything else.
            XmlDoc.LoadXml(Datum);

            System.Xml.XmlElement Element = XmlDoc.DocumentElement;

            if (Element == null)
                return false;

            // Type comes from the target system ID attribute of the root element; a missing
            // attribute or value stops setup with false.
            System.Xml.XmlNode AttrName = Element.Attributes.GetNamedItem("TARGET_COORDINATE_SYSTEM_ID");

            if (AttrName == null)
                return false;

            if (AttrName.Value == null)
                return false;

            // The first four characters form the prefix; for example CSG_WGS_84 gives CSG_.
            string CSTypeCS = AttrName.Value.Substring(0, 4);
            int i = 0;

            // Linear search leaves i at the index of the matching prefix.
            for (; i < CSTypeID.Length; i++)
            {
                if (CSTypeCS == CSTypeID[i])
                    break;
            }

            Type = (CSType)i;
            
            // A present, non-empty vertical system ID marks heights as orthometric; an absent or
            // empty one means ellipsoidal.
            AttrName = Element.Attributes.GetNamedItem("TARGET_VERTICAL_SYSTEM_ID");

            if (AttrName != null && AttrName.Value != "")
                OrtoHeight = true;
            else
                OrtoHeight = false;

            return true;

        }


        /// <summary>
        /// Builds the display format: meters, degrees-minutes-seconds, plus/minus sign, plain float
        /// with 3 decimals, no color. It then adjusts by system and axis and finally applies the
        /// string overrides.
        /// </summary>
        public static CoordShow.TRGetStringByTypeFormat GetDefault(CoordSys ACS, CSAxis Axis, 
                                                                   string UnitType = "-1", string AngleType = "-1", string LengthRound = "-1",
                                                                   string AngleRound = "-1", string ZnakType = "-1")
        {
            CoordShow.TRGetStringByTypeFormat Res = new CoordShow.TRGetStringByTypeFormat();
            
            Res.UseColor = false;
            Res.UnitShowAndGet = CoordShow.TEUnitType.utMeter;
            Res.DegMinSec = CoordShow.TEAngleType.angltDegMinSec;
            Res.DegZnak = CoordShow.TEZnakType.ztPM;
            Res.AVT = CoordShow.TEValueType.vtFloat;
            Res.FloatRound = 3;

            // Horizontal axes of GEO systems are angles shown with 5 decimals; with no system,
            // every non-Z axis is treated as an angle.
            if (ACS != null)
            {
                if (ACS.Type == CSType.GEO && Axis != CSAxis.Z)
                {
                    Res.AVT = CoordShow.TEValueType.vtDeg;
                    Res.FloatRound = 5;
                }
            }
            else
            {
                if (Axis != CSAxis.Z)
                {
                    Res.AVT = CoordShow.TEValueType.vtDeg;
                    Res.FloatRound = 5;
                }

            }

            // X gets north/south sign letters and Y west/east; Z keeps the plus/minus default.
            switch (Axis)
            {
                case CSAxis.X:
                    Res.DegZnak = CoordShow.TEZnakType.ztNS;
                    break;
                case CSAxis.Y:
                    Res.DegZnak = CoordShow.TEZnakType.ztWE;
                    break;
            }

            // Each override is an integer string; -1, any negative number or unparseable text
            // leaves the current value, and a non-negative value is cast straight to the enum.
            int ZT;
            if (int.TryParse(ZnakType, out ZT))
            {
                if (ZT >= 0)
                    Res.DegZnak = (CoordShow.TEZnakType)ZT;
            }

            int Unit;
            if (int.TryParse(UnitType, out Unit))
            {
                if (Unit >= 0)
                    Res.UnitShowAndGet = (CoordShow.TEUnitType)Unit;
            }

            int Angle;
            if (int.TryParse(AngleType, out Angle))
            {
                if (Angle >= 0)
                    Res.DegMinSec = (CoordShow.TEAngleType)Angle;
            }

            // LengthRound replaces FloatRound for any axis, including angle axes where no
            // AngleRound applies.
            int LenRound;
            if (int.TryParse(LengthRound, out LenRound))
            {
                if (LenRound >= 0)
                    Res.FloatRound = LenRound;
            }

            int AngRound;
            // AngleRound applies only to GEO horizontal axes and runs after LengthRound, so it
            // wins: GEO, axis X, LengthRound 4, AngleRound 6 gives 6 decimals. With a null system
            // it is ignored even for angle axes.
            if (ACS != null && ACS.Type == CSType.GEO && Axis != CSAxis.Z)
            {
                if (int.TryParse(AngleRound, out AngRound))
                {
                    if (AngRound >= 0)
                        Res.FloatRound = AngRound;
                }
            }

            return Res;

        }

        public string GetHeightType()
        {
            if (OrtoHeight)
                return TELocStr_Names_lang[(int)TELocStr.teOrthometric];
            else
                return TELocStr_Names_lang[(int)TELocStr.teEllipsoidal];
        }

        /// <summary>
        /// Writes the transpose of a 3x3 matrix into XT; X and XT must be different arrays, because
        /// entries are read after others are overwritten.
        /// </summary>
        private void Transpon(double[,] X, ref double[,] XT)
        {
            for (int j = 0; j < 3; j++)
                for (int i = 0; i < 3; i++)
                    XT[i, j] = X[j, i];
        }


        /// <summary>
        /// Computes c = a·b for 3x3 matrices: bt is b transposed, so a[i,k]·bt[j,k] equals
        /// a[i,k]·b[k,j]. c must be a separate array from a and b, since its entries are reset
        /// while the sum is built.
        /// </summary>
        private void MultiplyMatrixes2(double[,] a, double[,] b, ref double[,] c, double Epsilon)
        {
            double[,] bt = new double[3, 3];
            Transpon(b, ref bt);

            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    c[i, j] = 0;
                    for (int k = 0; k < 3; k++)
                        c[i, j] = c[i, j] + a[i, k] * bt[j, k];
                }
        }

        ///////////////////////////////////////////////////////////////////
        /// <summary>Метод передачи вектора в ENU-систему (4 параматера - широта, долгота, та и иная координаты)</summary>
        /// <param name="fLat">double - широта в градусах</param>
        /// <param name="fLon">double - долгота в градусах</param>
        /// <param name="dXYZ">double[] - массив из3 элементов - X,Y,Z - в метрах</param>
        /// <param name="dNEU">double[] - массив из 3 элементов, заполняется значениями E,N,U - в метрах</param>
        public static void Vector2ENU(double fLat, double fLon, double[] dXYZ, double[] dNEU)
        {
            // T's columns are the east, north and up unit vectors in ECEF axes, and each output is
            // the dot product of one column with the ECEF difference. For lat 0, lon 0: E = dY, N
            // = dZ, U = dX.
            double[,] T = new double[3, 3];

            try
            {
                fLat *= (Math.PI / 180.0);
                fLon *= (Math.PI / 180.0);

                double CosLambda = Math.Cos(fLon);
                double CosPhi = Math.Cos(fLat);
                double SinLambda = Math.Sin(fLon);
                double SinPhi = Math.Sin(fLat);


                T[0, 0] = -SinLambda;
                T[0, 1] = -(SinPhi * CosLambda);
                T[0, 2] = CosPhi * CosLambda;
                T[1, 0] = CosLambda;
                T[1, 1] = -(SinPhi * SinLambda);
                T[1, 2] = CosPhi * SinLambda;
                T[2, 0] = 0;
                T[2, 1] = CosPhi;
                T[2, 2] = SinPhi;

                
                // The result order is E, N, U, although the array is named dNEU.
                dNEU[0] = T[0, 0] * dXYZ[0] + T[1, 0] * dXYZ[1] + T[2, 0] * dXYZ[2];
                dNEU[1] = T[0, 1] * dXYZ[0] + T[1, 1] * dXYZ[1] + T[2, 1] * dXYZ[2];
                dNEU[2] = T[0, 2] * dXYZ[0] + T[1, 2] * dXYZ[1] + T[2, 2] * dXYZ[2];

            }
            catch
            {
                // Any exception during the calculation leaves a zero vector instead of
                // propagating.
                dNEU[0] = 0;
                dNEU[1] = 0;
                dNEU[2] = 0;
            }
        }

        ///////////////////////////////////////////////////////////////////
        /// <summary>Метод передачи вектора в ENU-систему (6 параматеров - широта, долгота, и разности по "x,y,z")</summary>
        /// <param name="fLat">double - широта в градусах</param>
        /// <param name="fLon">double - долгота в градусах</param>
        /// <param name="dX">double - смещение по направлению "X" в метрах</param>
        /// <param name="dY">double - смещение по направлению "Y" в метрах</param>
        /// <param name="dZ">double - смещение по направлению "Z" в метрах</param>
        /// <param name="fEasting">double(out параметр) - смещение по направлению "E" в метрах</param>
        /// <param name="fNorthing">double(out параметр) - смещение по направлению "N" в метрах</param>
        /// <param name="fAlt">double(out параметр) - смещение по направлению "U" в метрах</param>
        private void Vector2ENU(double fLat, double fLon, double dX, double dY, double dZ,
                                     out double fEasting, out double fNorthing, out double fAlt)
        {
            // Wraps the array version; the out order follows its E, N, U result.
            double[] dXYZ = new double[] { dX, dY, dZ };
            double[] dNEU = new double[3];
            Vector2ENU(fLat, fLon, dXYZ, dNEU);

            fEasting = dNEU[0];
            fNorthing = dNEU[1];
            fAlt = dNEU[2];
        }

        ///////////////////////////////////////////////////////////////////
        /// <summary>Метод передачи вектора в CS-систему</summary>
        /// <param name="axis">CSAxis - ось по которой будет определен вектор</param>
        /// <param name="lat">double - геодезическая широта в градусах</param>
        /// <param name="lon">double - долгота в градусах</param>
        /// <param name="dX">double - смещение по направлению "X" в метрах</param>
        /// <param name="dY">double - смещение по направлению "Y" в метрах</param>
        /// <param name="dZ">double - смещение по направлению "Z" в метрах</param>
        /// <returns>double - вектор в CS системе по axis</returns>
        public double GetVector(CSAxis axis, double lat, double lon, double dX, double dY, double dZ)
        {

            // For ECEF the rotation is skipped, and dNEU is preset to {dY, dX, dZ}, so the picks
            // below return dX for X, dY for Y and dZ for Z unchanged.
            double[] dXYZ = new double[3] { dX, dY, dZ };
            double[] dNEU = new double[3] { dY, dX, dZ };

            if (Type != CSType.ECEF)
                Vector2ENU(lat, lon, dXYZ, dNEU);

            double Res = 0.0;
            // X maps to north (index 1), Y to east (index 0) and Z to up, matching the North,
            // East, Height labels of GetVAxisNameS.
            switch (axis)
            {
                case CSAxis.X:
                    Res = dNEU[1];
                    break;
                case CSAxis.Y:
                    Res = dNEU[0];
                    break;
                case CSAxis.Z:
                    Res = dNEU[2];
                    break;
            }
            // NaN, for example from NaN inputs, is returned as 0.
            if (Double.IsNaN(Res))
                Res = 0.0;
            return Res;
        }

        ///////////////////////////////////////////////////////////////////
        /// <summary>Метод передачи ковариационной матрицы в ENU-систему</summary>
        /// <param name="Covariation">double[,] - ковариационная матрица 3x3, заменяется результатом</param>
        /// <param name="lat">double - геодезическая широта в градусах</param>
        /// <param name="lon">double - долгота в градусах</param>
        private void CovToEnu(ref double[,] Covariation, double lat, double lon)
        {
            // H's rows are the north, east and up unit vectors in ECEF axes, so the row order N,
            // E, U sets the index order of the rotated matrix.
            double CosPhi = Math.Cos(lat * Math.PI / 180.0);
            double CosLambda = Math.Cos(lon * Math.PI / 180.0);
            double SinPhi = Math.Sin(lat * Math.PI / 180.0);
            double SinLambda = Math.Sin(lon * Math.PI / 180.0);
            double[,] H = new double[,] { { -SinPhi * CosLambda, -SinPhi * SinLambda, CosPhi },
                                          { -SinLambda, CosLambda, 0.0 },
                                          { CosLambda * CosPhi, SinLambda * CosPhi, SinPhi } };

            double[,] Tmp1 = new double[3, 3];
            // The rotation is H·C·Hᵀ: Tmp1 = H·C is taken before Covariation is overwritten, then
            // Tmp1·Hᵀ is written back into Covariation.
            MultiplyMatrixes2(H, Covariation, ref Tmp1, 1e-9);

            double[,] Tmp2 = new double[3, 3];
            Transpon(H, ref Tmp2);
            MultiplyMatrixes2(Tmp1, Tmp2, ref Covariation, 1e-9);
        }//окончание метода CovToEnu

        /// <summary>
        /// Builds the symmetric 3x3 covariance from its six unique entries and rotates it to N, E,
        /// U for non-ECEF systems. It then picks an entry, a sigma as the square root of a
        /// diagonal, or a correlation as covariance over both sigmas. Example, ECEF with cvXX 4,
        /// cvYY 9, cvXY 3: SigmaX is 2 and CorXY is 3/2/3 = 0.5.
        /// </summary>
        public double GetCovCorSigma(CSError ErrorType, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ)
        {
            double[,] Cov = new double[,] { { cvXX, cvXY, cvXZ },
                                            { cvXY, cvYY, cvYZ },
                                            { cvXZ, cvYZ, cvZZ } };
            if (Type != CSType.ECEF)
                CovToEnu(ref Cov, lat, lon);

            double Res = 0.0;
            switch (ErrorType)
            {
                case CSError.CovX:
                    Res = Cov[0, 0];
                    break;
                case CSError.CovY:
                    Res = Cov[1, 1];
                    break;
                case CSError.CovZ:
                    Res = Cov[2, 2];
                    break;
                case CSError.CovXY:
                    Res = Cov[0, 1];
                    break;
                case CSError.CovXZ:
                    Res = Cov[0, 2];
                    break;
                case CSError.CovYZ:
                    Res = Cov[1, 2];
                    break;
                case CSError.SigmaX:
                    Res = Math.Sqrt(Cov[0, 0]);
                    break;
                case CSError.SigmaY:
                    Res = Math.Sqrt(Cov[1, 1]);
                    break;
                case CSError.SigmaZ:
                    Res = Math.Sqrt(Cov[2, 2]);
                    break;
                case CSError.CorXY:
                    Res = Cov[0,1] / Math.Sqrt(Cov[0,0]) / Math.Sqrt(Cov[1,1]);
                    break;
                case CSError.CorXZ:
                    Res = Cov[0,2] / Math.Sqrt(Cov[0,0]) / Math.Sqrt(Cov[2,2]);
                    break;
                case CSError.CorYZ:
                    Res = Cov[1,2] / Math.Sqrt(Cov[1,1]) / Math.Sqrt(Cov[2,2]);
                    break;
            }
            // NaN, such as 0/0 from zero variances or the root of a negative value, is returned as
            // 0.
            if (Double.IsNaN(Res))
                Res = 0.0;
            return Res;

        }

        ///////////////////////////////////////////////////////////////////
        /// <summary>Метод рассчета угла между геоцентрическим радиус-вектором и вектором</summary>
        /// <param name="a">double - а - параметр эллипсоида</param>
        /// <param name="f">double - f - параметр эллипсоида</param>
        /// <param name="lat1">double - геодезическая широта 1-й точки вектора в градусах</param>
        /// <param name="lon1">double - долгота 1-й точки вектора в градусах</param>
        /// <param name="h1">double - высота 1-й точки вектора в метрах</param>
        /// <param name="lat2">double - геодезическая широта 2-й точки вектора в градусах</param>
        /// <param name="lon2">double - долгота 2-й точки вектора в градусах</param>
        /// <param name="h2">double - высота 2-й точки вектора в метрах</param>
        /// <param name="ps12">double - ps12 - геодезическое расстояние между 1-й и второй точками вектора в метрах</param>
        /// <returns>double - угол места в градусах</returns>
        private static double GetVecGeoElevAngle(double a, double f, double lat1, double lon1, double h1, double lat2, double lon2, double h2, double ps12)
        {
            // When the geodesic distance is under 0.02 m the line is treated as vertical: +90 if
            // the second point is higher, otherwise -90, including for equal heights.
            if (ps12 < 0.02)
            {
                if (h2 > h1)
                    return 90;
                else
                    return -90;
            }

            double phi1 = lat1 * Math.PI / 180.0;
            double lambda1 = lon1 * Math.PI / 180.0;
            double phi2 = lat2 * Math.PI / 180.0;
            double lambda2 = lon2 * Math.PI / 180.0;
            double CosPhi1 = Math.Cos(phi1);
            double SinPhi1 = Math.Sin(phi1);
            double CosPhi2 = Math.Cos(phi2);
            double SinPhi2 = Math.Sin(phi2);

            // ecc2 is the first eccentricity squared from the flattening; n1 and n2 are the prime
            // vertical radii at each latitude.
            double ecc2 = 2 * f - Math.Pow(f, 2);
            double n1 = a / Math.Sqrt(1 - ecc2 * Math.Pow(SinPhi1, 2));
            double n2 = a / Math.Sqrt(1 - ecc2 * Math.Pow(SinPhi2, 2));
            // zero_z is the dot product of the two points' ellipsoid normals; zero_z1 then becomes
            // the component of the point-to-point ECEF difference along the first point's up
            // direction.
            double zero_z = SinPhi1 * SinPhi2 + CosPhi1 * CosPhi2 * Math.Cos(lambda2 - lambda1);
            double zero_z1 = (n2 + h2) * zero_z - (n1 + h1) - ecc2 * (n2 * SinPhi2 - n1 * SinPhi1) * SinPhi1;
            // dX, dY, dZ are the ECEF difference from the geodetic-to-Cartesian formulas; dividing
            // by its length turns the up component into the cosine of the zenith angle.
            double dX = (n2 + h2) * CosPhi2 * Math.Cos(lambda2) - (n1 + h1) * CosPhi1 * Math.Cos(lambda1);
            double dY = (n2 + h2) * CosPhi2 * Math.Sin(lambda2) - (n1 + h1) * CosPhi1 * Math.Sin(lambda1);
            double dZ = (n2 * (1 - ecc2) + h2) * SinPhi2 - (n1 * (1 - ecc2) + h1) * SinPhi1;
            zero_z1 = zero_z1 / Math.Sqrt(dX * dX + dY * dY + dZ * dZ);
            // A zero cosine means a horizontal line; returning it directly gives the same value as
            // the acos path, 90 - 90 = 0.
            if (zero_z1 == 0.0)
                return zero_z1;
            // Zenith angle to elevation: a cosine of 0.5 gives a zenith of 60 degrees and an
            // elevation of 30.
            zero_z1 = Math.Acos(zero_z1);
            zero_z1 = zero_z1 * 180 / Math.PI;
            zero_z1 = 90.0 - zero_z1;

            return zero_z1;
        }

        ///////////////////////////////////////////////////////////////////
        /// <summary>Метод расчета геодезической характеристики(вектора) по заданным координатам (с вызовом библиотеки CSTransLib) </summary>
        /// <param name="vgdType">CSVectGeoData - что надо посчитать - эллипсоидальное расстояние, азимут, угол места</param>
        /// <param name="lat1">double - геодезическая широта 1-й точки вектора в градусах</param>
        /// <param name="lon1">double - долгота 1-й точки вектора в градусах</param>
        /// <param name="h1">double - высота 1-й точки вектора в метрах</param>
        /// <param name="lat2">double - геодезическая широта 2-й точки вектора в градусах</param>
        /// <param name="lon2">double - долгота 2-й точки вектора в градусах</param>
        /// <param name="h2">double - высота 2-й точки вектора в метрах</param>
        public static double GetDataVectorOnGeo(CSVectGeoData vgdType, double lat1, double lon1, double h1, double lat2, double lon2, double h2)
        {
            // Solves the inverse geodesic problem once through the factory with an inline
            // identity-transform datum XML, then returns the distance, one of the two azimuths or
            // an elevation angle, as vgdType requests.
            double dist = 0.0, azimuth1 = 0.0, azimuth2 = 0.0;
            string ECEF_GEO = "<TRANSFORM_LIST SOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" SOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\" SOURCE_COORDINATE_SYSTEM_ZN=\"\" SOURCE_VERTICAL_SYSTEM_ID=\"\" SOURCE_VERTICAL_SYSTEM_ZN=\"\" TARGET_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" TARGET_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\" TARGET_COORDINATE_SYSTEM_ZN=\"\" TARGET_VERTICAL_SYSTEM_ID=\"\" TARGET_VERTICAL_SYSTEM_ZN=\"\" SOUTH_BOUND_LAT=\"-1.5707963267949\" NORTH_BOUND_LAT=\"1.5707963267949\" WEST_BOUND_LON=\"-3.14159265358979\" EAST_BOUND_LON=\"3.14159265358979\" EPOCH=\"2015\" LANGUAGE_ID=\"en-US\" GENERATOR=\"CSTRANSLIB 2.6.8.10218\">\r\n  <TRANSFORM NAME=\"Identical Transformation\" SOUTH_BOUND_LAT=\"-1.5707963267949\" NORTH_BOUND_LAT=\"1.5707963267949\" WEST_BOUND_LON=\"-3.14159265358979\" EAST_BOUND_LON=\"3.14159265358979\" selected=\"true\">\r\n    <MDL_IDENTICAL />\r\n  </TRANSFORM>\r\n</TRANSFORM_LIST>";

            // The ellipsoid a and f are used only by the elevation-angle formula, not read from
            // the datum string.
            double a = 6378137, f = 1/298.257223563;

            CoordSysBasic.GetTransFactory().geod_inverse(ECEF_GEO, lat1, lon1, h1, lat2, lon2, h2, out dist, out azimuth1, out azimuth2);

            double VectorResult = 0.0;
            switch (vgdType)
            {
                case CSVectGeoData.EllipsoidalDist:
                    VectorResult = dist;
                    break;
                // Azimuth_B takes azimuth2 and Azimuth_F takes azimuth1 from the same solution.
                case CSVectGeoData.Azimuth_B:
                    VectorResult = azimuth2;
                    break;
                case CSVectGeoData.Azimuth_F:
                    VectorResult = azimuth1;
                    break;
                // The backward elevation swaps the points so the angle is measured at the second
                // point; both cases reuse the same distance.
                case CSVectGeoData.ElevAngle_B:
                    VectorResult = GetVecGeoElevAngle( a, f, lat2, lon2, h2, lat1, lon1, h1, dist);
                    break;
                case CSVectGeoData.ElevAngle_F:
                    VectorResult = GetVecGeoElevAngle( a, f, lat1, lon1, h1, lat2, lon2, h2, dist);
                    break;
            }
            return VectorResult;
        }


    }//окончание класса CoordSys

}//окончание неймспейса CSTransform
