/*
 * Exposes coordinate-system, time and formatting helpers as static functions that Stimulsoft
 * report expressions can call. It also records their metadata in the static StiFunctions
 * dictionary so they appear together in the designer's function list. Most regions pair thin
 * wrappers with an Add method: each wrapper forwards its arguments to CSTransform, TimeFunc or
 * CoordShow and adds a fixed axis, error or factor selector, and the Add method describes those
 * wrappers by name, group, return type and parameter lists. The Add methods only record metadata;
 * the wrappers do the work when a report expression runs them. Several Add methods remove a name
 * before adding it, so the entry added afterwards is the one left under that name. Overloads
 * without format arguments pass the string "-1" in their place, and registration describes only
 * one parameter list per function name.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;

namespace ReportsDLL
{
    /// <summary>
    /// Holds only static methods and no fields, so no state is kept here between calls. The class
    /// type is what every registration hands to StiFunctions.AddFunction as the type that contains
    /// the named method.
    /// </summary>
    public class ReportFunc
    {
        #region Format Functions Adder
        /// <summary>
        /// Registers each name in FuncNames as a string-returning function in Group, with the
        /// description and result description found at the same index. Every name shares the same
        /// ParamTypes, ParamNames and ParamDescriptions. FuncDecs and FuncResDecs must be at least
        /// as long as FuncNames, or the loop throws IndexOutOfRangeException; an empty FuncNames
        /// registers nothing. For example, names X, Y and Z with one eight-entry parameter list
        /// give three entries that each show the same eight parameters. Because the return type is
        /// fixed to string, the double-returning functions are registered with direct AddFunction
        /// calls instead.
        /// </summary>
        public static void AddFrmtFunc(string Group, string[] FuncNames, string[] FuncDecs, string[] FuncResDecs, Type[] ParamTypes, string[] ParamNames, string[] ParamDescriptions, int NoFrmt)
        {
            // One pass per function name; the parameter arrays are not indexed by i, so all names
            // in one call must share a signature.
            for (int i = 0; i < FuncNames.Length; i++)
            {
                // Removing the name first leaves the entry added on the next line as the one kept
                // under that name, even when an adder runs more than once.
                StiFunctions.RemoveFunction(FuncNames[i]);
                // Every registration in this class uses the same category string, so these
                // functions sit together in the designer's function tree and are split further by
                // Group.
                StiFunctions.AddFunction("SOLVIVIAFuncions", Group, FuncNames[i], FuncDecs[i], typeof(ReportsDLL.ReportFunc), typeof(string), FuncResDecs[i], ParamTypes, ParamNames, ParamDescriptions);
            }
        }
        #endregion

        #region GetVarKeyName
        /// <summary>
        /// Finds Var in the Keys array of the dialog settings of the report variable named VarName,
        /// then returns the entry at the same position in the Values array. The two arrays are
        /// therefore treated as parallel. For example, with Keys {"A", "B"} and Values {"first",
        /// "second"}, a Var of "B" gives index 1 and the method returns "second". Array.IndexOf
        /// compares exactly and case-sensitively, and when keys repeat, the first match wins.
        /// </summary>
        public static string GetVarKeyName(StiReport reportD, string VarName, string Var)
        {
            // IndexOf gives -1 when Var is not among the keys, and the check below turns that into
            // an empty result.
            int Index = Array.IndexOf(reportD.Dictionary.Variables[VarName].DialogInfo.Keys, Var);
            if (Index > -1)
            {
                // The variable is looked up by name a second time here, with the same VarName as
                // in the search above.
                return reportD.Dictionary.Variables[VarName].DialogInfo.Values[Index].ToString();
            }
            // An empty string rather than null is returned on a miss, so a caller that
            // concatenates the result adds nothing.
            return "";
        }
        /// <summary>
        /// Registers GetVarKeyName with an empty group name and three parameters: the report
        /// object, the variable name and the variable value. The same method also registers
        /// TimeSpanConverter in the TimeFunction group with a DateTime, view type and format
        /// parameter list. AddDateTimeConverter registers that function too, with a different
        /// function description.
        /// </summary>
        public static void AddGetVarKeyName()
        {
            string[] vParamNames = { "Report", "VarName", "Var" };
            Type[] vParamTypes = { typeof(StiReport), typeof(string), typeof(string) };
            string[] vParamDescriptions = { "Object of report(this)", "Name variable in report(\"CoordSys\")", "Variable in report(CoordSys)" };
            StiFunctions.AddFunction("SOLVIVIAFuncions", "", "GetVarKeyName", "Get key of variable", typeof(ReportsDLL.ReportFunc), typeof(string), "return key string", vParamTypes, vParamNames, vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions", "TimeFunction", "TimeSpanConverter", "Convert time database to region format", typeof(ReportsDLL.ReportFunc), typeof(string), "Converted timespan string", new Type[] { typeof(DateTime), typeof(string), typeof(string) }, new string[] { "Time", "ViewType", "Format" }, new string[] { "Database time in ISO8601 UTC format", "Time view type", "All supported standard date and time format specifiers" });
        }
        #endregion

        #region Time Functions
        /// <summary>
        /// Parses a text timestamp and forwards it, with the type, view type and format strings, to
        /// TimeFunc.ReportTime.Convert. Every uppercase S is removed before parsing, wherever it
        /// occurs in the text. RoundtripKind keeps the kind that the text implies: a trailing Z
        /// gives a UTC value, and an explicit offset gives a local one. A null format provider
        /// makes parsing follow the current culture. Text that cannot be parsed throws
        /// FormatException before any conversion runs.
        /// </summary>
        public static string DateTimeConverter(string value, string sType, string sViewType, string sFormat)
        {
            // Replace runs before Parse, so the parser sees the text with every uppercase S
            // already gone.
            return TimeFunc.ReportTime.Convert(DateTime.Parse(value.Replace("S", ""), null, System.Globalization.DateTimeStyles.RoundtripKind), sType, sViewType, sFormat);
        }
        /// <summary>
        /// Overload for values that already arrive as DateTime; no parsing or character removal
        /// happens on this path.
        /// </summary>
        public static string DateTimeConverter(DateTime value, string sType, string sViewType, string sFormat)
        {
            return TimeFunc.ReportTime.Convert(value, sType, sViewType, sFormat);
        }
        /// <summary>
        /// Parses the text the same way as the string DateTimeConverter, then hands the value to
        /// ConvertTimeSpan with only the view type and format, because this path takes no type
        /// argument.
        /// </summary>
        public static string TimeSpanConverter(string value, string sViewType, string sFormat)
        {
            return TimeFunc.ReportTime.ConvertTimeSpan(DateTime.Parse(value.Replace("S", ""), null, System.Globalization.DateTimeStyles.RoundtripKind), sViewType, sFormat);
        }
        /// <summary>
        /// Overload for DateTime input; it forwards the value as it is, with no parsing.
        /// </summary>
        public static string TimeSpanConverter(DateTime value, string sViewType, string sFormat)
        {
            return TimeFunc.ReportTime.ConvertTimeSpan(value, sViewType, sFormat);
        }
        /// <summary>
        /// Registers DateTimeConverter with four parameters. It then builds the TimeSpanConverter
        /// lists from the same arrays by taking positions 0, 2 and 3 and dropping the Type entry at
        /// position 1. Both registrations describe a DateTime first parameter, which matches the
        /// DateTime overloads. Editing these arrays therefore changes both entries, and inserting
        /// an entry shifts which ones TimeSpanConverter picks up.
        /// </summary>
        public static void AddDateTimeConverter()
        {
            string[] vParamNames = { "Time", "Type", "ViewType", "Format" };
            Type[] vParamTypes = { typeof(DateTime), typeof(string), typeof(string), typeof(string) };
            // The second description lists the type values GPS, UTC and LOCAL that the designer
            // shows for the Type argument.
            string[] vParamDescriptions = { "Database time in ISO8601 UTC format", "Time type: GPS, UTC, LOCAL", "Time view type", "All supported standard date and time format specifiers" };
            StiFunctions.AddFunction("SOLVIVIAFuncions", "TimeFunction", "DateTimeConverter", "Convert time database to region format", typeof(ReportsDLL.ReportFunc), typeof(string), "Converted time string", vParamTypes, vParamNames, vParamDescriptions);
            // The three new arrays pick the same positions from each source array, so names, types
            // and descriptions stay aligned.
            StiFunctions.AddFunction("SOLVIVIAFuncions", "TimeFunction", "TimeSpanConverter", "Convert timespan database to region format", typeof(ReportsDLL.ReportFunc), typeof(string), "Converted timespan string", new Type[] { vParamTypes[0], vParamTypes[2], vParamTypes[3] }, new string[] { vParamNames[0], vParamNames[2], vParamNames[3] }, new string[] { vParamDescriptions[0], vParamDescriptions[2], vParamDescriptions[3] });
        }
        #endregion

        #region Coordinate systems
        /// <summary>
        /// Returns the X axis of the converted coordinate as formatted text. This shorter overload
        /// passes "-1" for the angle type, length rounding and angle rounding, so it gives what the
        /// longer overload gives when those three arguments are "-1". The Y and Z variants below
        /// differ only in the CSAxis selector.
        /// </summary>
        public static string CoordConverterX(string Datum, double Lat, double Lon, double Alt, string UnitType)
        {
            return CSTransform.CoordSys.ForwardS(CSTransform.CSAxis.X, Datum, Lat, Lon, Alt, UnitType, "-1", "-1", "-1");
        }
        /// <summary>
        /// Passes every format argument through unchanged. This is the parameter list that
        /// AddCoordConverter describes.
        /// </summary>
        public static string CoordConverterX(string Datum, double Lat, double Lon, double Alt, string UnitType, string AngleType, string LengthRound, string AngleRound)
        {
            return CSTransform.CoordSys.ForwardS(CSTransform.CSAxis.X, Datum, Lat, Lon, Alt, UnitType, AngleType, LengthRound, AngleRound);
        }
        /// <summary>
        /// Same as the short CoordConverterX except for CSAxis.Y, so for one input the three axis
        /// calls share every argument but the axis.
        /// </summary>
        public static string CoordConverterY(string Datum, double Lat, double Lon, double Alt, string UnitType)
        {
            return CSTransform.CoordSys.ForwardS(CSTransform.CSAxis.Y, Datum, Lat, Lon, Alt, UnitType, "-1", "-1", "-1");
        }
        public static string CoordConverterY(string Datum, double Lat, double Lon, double Alt, string UnitType, string AngleType, string LengthRound, string AngleRound)
        {
            return CSTransform.CoordSys.ForwardS(CSTransform.CSAxis.Y, Datum, Lat, Lon, Alt, UnitType, AngleType, LengthRound, AngleRound);
        }
        /// <summary>
        /// Z-axis counterpart; the inputs and the "-1" format values are the same as in the X and Y
        /// short overloads.
        /// </summary>
        public static string CoordConverterZ(string Datum, double Lat, double Lon, double Alt, string UnitType)
        {
            return CSTransform.CoordSys.ForwardS(CSTransform.CSAxis.Z, Datum, Lat, Lon, Alt, UnitType, "-1", "-1", "-1");
        }
        public static string CoordConverterZ(string Datum, double Lat, double Lon, double Alt, string UnitType, string AngleType, string LengthRound, string AngleRound)
        {
            return CSTransform.CoordSys.ForwardS(CSTransform.CSAxis.Z, Datum, Lat, Lon, Alt, UnitType, AngleType, LengthRound, AngleRound);
        }
        /// <summary>
        /// Describes CoordConverterX, Y and Z with one eight-entry parameter list that matches the
        /// longer overloads. In order, the list holds the coordinate system text, latitude,
        /// longitude, height, unit type, angle type and the two rounding values. The names,
        /// descriptions and result descriptions are parallel three-entry arrays, so each index
        /// pairs one function with its texts. The parameter arrays list entries in the order of the
        /// method signature.
        /// </summary>
        public static void AddCoordConverter()
        {
            AddFrmtFunc("Coordinate Systems"
                , new string[] { "CoordConverterX", "CoordConverterY", "CoordConverterZ" }
                , new string[] { "Convert coordinate by epoch and return axis X", "Convert coordinate by epoch and return axis Y", "Convert coordinate by epoch and return axis Z" }
                , new string[] { "Formated string coordinate X", "Formated string coordinate Y", "Formated string coordinate Z" }
                , new Type[] { typeof(string), typeof(double), typeof(double), typeof(double), typeof(string), typeof(string), typeof(string), typeof(string) }
                , new string[] { "CoordSys", "Lat", "Lon", "Alt", "UnitType", "AngleType", "LengthRound", "AngleRound" }
                , new string[] { "Xml script coordinate system", "Latitude coordinate in decimal degrees", "Logitude coordinate in decimal degrees", "Height coordinate in meters", "Unit type", "Angle show format", "Round Length float value", "Round Angle float value" }
                , 3
            );
        }

        /// <summary>
        /// Gets the coordinate system for the Datum text through
        /// CSTransform.CoordSysList.GetOrAddCoordSys, with an empty second argument. It returns the
        /// Name, or an empty string when the lookup gives null. GetTypeCoordSys and
        /// GetTypeNameCoordSys make the same call, so a report that shows all three runs the lookup
        /// three times with the same text.
        /// </summary>
        public static string GetNameCoordSys(string Datum)
        {
            CSTransform.CoordSys vCS = CSTransform.CoordSysList.GetOrAddCoordSys(Datum, "");
            if (vCS != null) return vCS.Name;
            else return "";
        }
        /// <summary>
        /// Returns the coordinate system Type as its integer value, or -1 when the lookup gives
        /// null. A caller must read -1 as "no coordinate system" rather than as a type.
        /// </summary>
        public static int GetTypeCoordSys(string Datum)
        {
            CSTransform.CoordSys vCS = CSTransform.CoordSysList.GetOrAddCoordSys(Datum, "");
            if (vCS != null) return (int)vCS.Type;
            else return -1;
        }
        /// <summary>
        /// Turns the integer type back into display text through CoordSys.GetCSTypeByID. On a null
        /// lookup it returns an empty string, as GetNameCoordSys does.
        /// </summary>
        public static string GetTypeNameCoordSys(string Datum)
        {
            CSTransform.CoordSys vCS = CSTransform.CoordSysList.GetOrAddCoordSys(Datum, "");
            if (vCS != null) return CSTransform.CoordSys.GetCSTypeByID((int)vCS.Type);
            else return "";
        }
        /// <summary>
        /// Returns the text between the first occurrence of FirstString and the next occurrence of
        /// LastString after it, with both markers left out. For example, with STR = A KEY="g.bin"
        /// B, FirstString = KEY=" and LastString = a double quote, Pos1 lands on g and Pos2 lands
        /// on the closing quote, so the result is g.bin.
        /// </summary>
        public static string betweenStrings(string STR, string FirstString, string LastString)
        {
            // IndexOf(string) finds the first occurrence only; any later copies of the opening
            // marker are ignored.
            int Pos1 = STR.IndexOf(FirstString);
            // A missing opening marker gives an empty string instead of a substring.
            if (Pos1 == -1) return "";
            else Pos1 += FirstString.Length;
            int Pos2 = STR.IndexOf(LastString, Pos1);
            // The length is the distance from the end of the opening marker to the start of the
            // closing one, so both markers stay out of the result.
            return STR.Substring(Pos1, Pos2 - Pos1);
        }
        /// <summary>
        /// Reads the value of the PAR_GEOID_MODEL_FILE attribute from the coordinate system text by
        /// taking what lies between the attribute's opening quote and the next quote. Text without
        /// the attribute gives an empty string.
        /// </summary>
        public static string GetGeoidFileNameCoordSys(string Var)
        {
            return betweenStrings(Var, "PAR_GEOID_MODEL_FILE=\"", "\"");
        }
        /// <summary>
        /// Registers four lookups in the Coordinate Systems group, reusing the same three one-entry
        /// parameter arrays for each. All four take one string described as the coordinate system
        /// variable. Only GetTypeCoordSys declares int as its return type, matching its method; the
        /// other three return string. These entries are added without removing their names first.
        /// </summary>
        public static void AddGetNameCoordSys()
        {
            string[] vParamNames = { "Var" };
            Type[] vParamTypes = { typeof(string) };
            string[] vParamDescriptions = { "CoordSys variable in report" };
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetNameCoordSys"
                , "Get name of coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetTypeCoordSys"
                , "Get type of coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(int)
                , "return enum int"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetTypeNameCoordSys"
                , "Get type name of coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return typeName string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetGeoidFileNameCoordSys"
                , "Get geoid filename of coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
        }

        /// <summary>
        /// Asks CoordSys.CSNameByCoord for the name of a coordinate system chosen from latitude,
        /// longitude and height. The choice itself is made in CSTransform.
        /// </summary>
        public static string GetNameCoordSysByCoord(double Lat, double Lon, double Alt)
        {
            return CSTransform.CoordSys.CSNameByCoord(Lat, Lon, Alt);
        }
        /// <summary>
        /// Returns the definition text, described at registration as datum xml, for the same
        /// position that GetNameCoordSysByCoord names.
        /// </summary>
        public static string GetDatumCoordSysByCoord(double Lat, double Lon, double Alt)
        {
            return CSTransform.CoordSys.CSDatumByCoord(Lat, Lon, Alt);
        }
        /// <summary>
        /// Removes both names before adding them. Both functions share the latitude, longitude and
        /// height parameter arrays, which appear in the same order as the method parameters.
        /// </summary>
        public static void AddGetNameCoordSysByCoord()
        {
            string[] vParamNames = { "Lat", "Lon", "Alt" };
            Type[] vParamTypes = { typeof(double), typeof(double), typeof(double) };
            string[] vParamDescriptions = { "Latitude coordinate in decimal degrees", "Logitude coordinate in decimal degrees", "Height coordinate in meters" };
            StiFunctions.RemoveFunction("GetNameCoordSysByCoord");
            StiFunctions.RemoveFunction("GetDatumCoordSysByCoord");
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetNameCoordSysByCoord"
                , "Get name of coordinate system by coords"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetDatumCoordSysByCoord"
                , "Get datum xml of coordinate system by coords"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return datum string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
        }

        /// <summary>
        /// Passes only the longitude to CSNAD832011UTMNameByCoord, so latitude and height play no
        /// part in the returned zone name.
        /// </summary>
        public static string GetNameNad832011UTMByCoord(double Lon)
        {
            return CSTransform.CoordSys.CSNAD832011UTMNameByCoord(Lon);
        }
        /// <summary>
        /// Returns the definition text for the zone chosen from the same longitude as in
        /// GetNameNad832011UTMByCoord.
        /// </summary>
        public static string GetDatumNad832011UTMByCoord(double Lon)
        {
            return CSTransform.CoordSys.CSNAD832011UTMDatumByCoord(Lon);
        }
        /// <summary>
        /// Removes and then registers both zone functions, each with the one-entry longitude
        /// parameter list.
        /// </summary>
        public static void AddNad832011UTMByCoord()
        {
            string[] vParamNames = { "Lon" };
            Type[] vParamTypes = { typeof(double) };
            string[] vParamDescriptions = { "Logitude coordinate in decimal degrees" };
            StiFunctions.RemoveFunction("GetNameNad832011UTMByCoord");
            StiFunctions.RemoveFunction("GetDatumNad832011UTMByCoord");
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetNameNad832011UTMByCoord"
                , "Get name of NAD83(2011) UTM Zone by coords"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetDatumNad832011UTMByCoord"
                , "Get datum xml of NAD83(2011) UTM Zone by coords"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return datum string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
        }
        #endregion

        #region Coordinate systems by epoch time

        /// <summary>
        /// Epoch-aware counterpart of CoordConverterX. ST and DT go to ForwardS_T between the
        /// height and the unit type. This shorter overload then passes the same "-1" values for the
        /// angle type and the two rounding arguments.
        /// </summary>
        public static string CoordConverterX_T(string Datum, double Lat, double Lon, double Alt, double ST, double DT, string UnitType)
        {
            return CSTransform.CoordSys.ForwardS_T(CSTransform.CSAxis.X, Datum, Lat, Lon, Alt, ST, DT, UnitType, "-1", "-1", "-1");
        }
        /// <summary>
        /// Passes all format arguments through. This is the signature that AddCoordConverterByEpoch
        /// describes.
        /// </summary>
        public static string CoordConverterX_T(string Datum, double Lat, double Lon, double Alt, double ST, double DT, string UnitType, string AngleType, string LengthRound, string AngleRound)
        {
            return CSTransform.CoordSys.ForwardS_T(CSTransform.CSAxis.X, Datum, Lat, Lon, Alt, ST, DT, UnitType, AngleType, LengthRound, AngleRound);
        }
        /// <summary>
        /// Y-axis form of the short epoch overload; only the CSAxis selector differs from the X
        /// form.
        /// </summary>
        public static string CoordConverterY_T(string Datum, double Lat, double Lon, double Alt, double ST, double DT, string UnitType)
        {
            return CSTransform.CoordSys.ForwardS_T(CSTransform.CSAxis.Y, Datum, Lat, Lon, Alt, ST, DT, UnitType, "-1", "-1", "-1");
        }
        public static string CoordConverterY_T(string Datum, double Lat, double Lon, double Alt, double ST, double DT, string UnitType, string AngleType, string LengthRound, string AngleRound)
        {
            return CSTransform.CoordSys.ForwardS_T(CSTransform.CSAxis.Y, Datum, Lat, Lon, Alt, ST, DT, UnitType, AngleType, LengthRound, AngleRound);
        }
        /// <summary>
        /// Z-axis form of the short epoch overload, with the same "-1" format values.
        /// </summary>
        public static string CoordConverterZ_T(string Datum, double Lat, double Lon, double Alt, double ST, double DT, string UnitType)
        {
            return CSTransform.CoordSys.ForwardS_T(CSTransform.CSAxis.Z, Datum, Lat, Lon, Alt, ST, DT, UnitType, "-1", "-1", "-1");
        }
        public static string CoordConverterZ_T(string Datum, double Lat, double Lon, double Alt, double ST, double DT, string UnitType, string AngleType, string LengthRound, string AngleRound)
        {
            return CSTransform.CoordSys.ForwardS_T(CSTransform.CSAxis.Z, Datum, Lat, Lon, Alt, ST, DT, UnitType, AngleType, LengthRound, AngleRound);
        }

        /// <summary>
        /// Describes the three epoch conversions with a ten-entry list: the non-epoch list with ST
        /// and DT added after the height, where the methods take them. The function and result
        /// descriptions repeat the texts of AddCoordConverter, so the designer entries differ only
        /// in name and parameter list.
        /// </summary>
        public static void AddCoordConverterByEpoch()
        {
            AddFrmtFunc("Coordinate Systems"
                , new string[] { "CoordConverterX_T", "CoordConverterY_T", "CoordConverterZ_T" }
                , new string[] { "Convert coordinate by epoch and return axis X", "Convert coordinate by epoch and return axis Y", "Convert coordinate by epoch and return axis Z" }
                , new string[] { "Formated string coordinate X", "Formated string coordinate Y", "Formated string coordinate Z" }
                , new Type[] { typeof(string), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(string), typeof(string), typeof(string), typeof(string) }
                , new string[] { "CoordSys", "Lat", "Lon", "Alt", "ST", "DT", "UnitType", "AngleType", "LengthRound", "AngleRound" }
                , new string[] { "Xml script coordinate system", "Latitude coordinate in decimal degrees", "Logitude coordinate in decimal degrees", "Height coordinate in meters", "Source epoch time", "Dest epoch time", "Unit type", "Angle show format", "Round Length float value", "Round Angle float value" }
                , 3
            );
        }
        /// <summary>
        /// Calls the ForwardS_T overload that has no unit or format arguments and returns the
        /// number itself. Reports can then compute with the converted X value without parsing
        /// formatted text.
        /// </summary>
        public static double CoordConverterX_T_D(string Datum, double Lat, double Lon, double Alt, double ST, double DT)
        {
            return CSTransform.CoordSys.ForwardS_T(CSTransform.CSAxis.X, Datum, Lat, Lon, Alt, ST, DT);
        }
        public static double CoordConverterY_T_D(string Datum, double Lat, double Lon, double Alt, double ST, double DT)
        {
            return CSTransform.CoordSys.ForwardS_T(CSTransform.CSAxis.Y, Datum, Lat, Lon, Alt, ST, DT);
        }
        public static double CoordConverterZ_T_D(string Datum, double Lat, double Lon, double Alt, double ST, double DT)
        {
            return CSTransform.CoordSys.ForwardS_T(CSTransform.CSAxis.Z, Datum, Lat, Lon, Alt, ST, DT);
        }
        /// <summary>
        /// Registers the three numeric variants with direct AddFunction calls, because AddFrmtFunc
        /// fixes the return type to string and these methods return double. Their six parameters
        /// end at DT, matching methods that take no format arguments.
        /// </summary>
        public static void AddCoordConverterByEpoch_D()
        {
            string[] vParamNames = { "CoordSys", "Lat", "Lon", "Alt", "ST", "DT" };
            Type[] vParamTypes = { typeof(string), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double) };
            string[] vParamDescriptions = { "Xml script coordinate system", "Latitude coordinate in decimal degrees", "Logitude coordinate in decimal degrees", "Height coordinate in meters", "Source epoch time", "Dest epoch time" };
            // Each name is removed before it is added, as AddFrmtFunc does, so the
            // double-returning entry is the one kept under that name.
            StiFunctions.RemoveFunction("CoordConverterX_T_D");
            StiFunctions.RemoveFunction("CoordConverterY_T_D");
            StiFunctions.RemoveFunction("CoordConverterZ_T_D");
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "CoordConverterX_T_D"
                , "Convert coordinate by epoch and return axis X"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(double)
                , "Converted value coordinate X"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "CoordConverterY_T_D"
                , "Convert coordinate by epoch and return axis Y"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(double)
                , "Converted value coordinate Y"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "CoordConverterZ_T_D"
                , "Convert coordinate by epoch and return axis Z"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(double)
                , "Converted value coordinate Z"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
        }
        #endregion

        #region East and West logitude
        /// <summary>
        /// Maps a longitude to the east-positive form. A negative value becomes 360 minus its
        /// magnitude, which equals 360 plus the value; a non-negative value is returned unchanged.
        /// For example, -100 becomes 260 and 45 stays 45.
        /// </summary>
        public static double GetELon(double Lon)
        {
            if (Lon < 0)
            {
                // Math.Abs of a negative Lon is -Lon, so this is 360 + Lon; -0.5 gives 359.5.
                return 360 - Math.Abs(Lon);
            }
            else
            {
                return Lon;
            }
        }
        /// <summary>
        /// Converts longitudes toward the negative, west-signed form. A negative longitude is
        /// returned as it is, and a non-negative one has 360 subtracted, so 100 becomes -260 and
        /// 270 becomes -90.
        /// </summary>
        public static double GetWLon(double Lon)
        {
            if (Lon < 0)
            {
                return Lon;
            }
            else
            {
                // For a non-negative Lon this equals Lon - 360, the same angle counted the other
                // way round.
                return -(360 - Math.Abs(Lon));
            }
        }
        /// <summary>
        /// Removes and then registers both longitude functions with one shared one-entry parameter
        /// list and a double return type.
        /// </summary>
        public static void AddGetLonEW()
        {
            string[] vParamNames = { "Lon" };
            Type[] vParamTypes = { typeof(double) };
            string[] vParamDescriptions = { "Logitude coordinate in decimal degrees" };
            StiFunctions.RemoveFunction("GetELon");
            StiFunctions.RemoveFunction("GetWLon");
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetELon"
                , "Get correct East Logitude value"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(double)
                , "Converted Logitude value"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetWLon"
                , "Get correct West Logitude value"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(double)
                , "Converted Logitude value"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
        }
        #endregion

        #region GetStringValueByType
        /// <summary>
        /// Formats a single value, Val, that is already an X coordinate in the given system; it
        /// does no conversion from latitude and longitude. The shorter overload passes "-1" for the
        /// angle type and rounding arguments, and the Y and Z variants differ only in the axis
        /// selector.
        /// </summary>
        public static string GetStringValueByType_X(string Datum, double Val, string UnitType)
        {
            return CSTransform.CoordSys.GetStringValueByType(CSTransform.CSAxis.X, Datum, Val, UnitType, "-1", "-1");
        }
        /// <summary>
        /// Passes the caller's angle type and rounding choice through. This is the form that
        /// AddGetStringValueByType describes.
        /// </summary>
        public static string GetStringValueByType_X(string Datum, double Val, string UnitType, string AngleType, string RoundType)
        {
            return CSTransform.CoordSys.GetStringValueByType(CSTransform.CSAxis.X, Datum, Val, UnitType, AngleType, RoundType);
        }
        public static string GetStringValueByType_Y(string Datum, double Val, string UnitType)
        {
            return CSTransform.CoordSys.GetStringValueByType(CSTransform.CSAxis.Y, Datum, Val, UnitType, "-1", "-1");
        }
        public static string GetStringValueByType_Y(string Datum, double Val, string UnitType, string AngleType, string RoundType)
        {
            return CSTransform.CoordSys.GetStringValueByType(CSTransform.CSAxis.Y, Datum, Val, UnitType, AngleType, RoundType);
        }
        public static string GetStringValueByType_Z(string Datum, double Val, string UnitType)
        {
            return CSTransform.CoordSys.GetStringValueByType(CSTransform.CSAxis.Z, Datum, Val, UnitType, "-1", "-1");
        }
        public static string GetStringValueByType_Z(string Datum, double Val, string UnitType, string AngleType, string RoundType)
        {
            return CSTransform.CoordSys.GetStringValueByType(CSTransform.CSAxis.Z, Datum, Val, UnitType, AngleType, RoundType);
        }
        /// <summary>
        /// Describes all three axes with one five-entry list that matches the longer overloads.
        /// AddFrmtFunc gives each a string return type and removes any earlier entry of the same
        /// name first.
        /// </summary>
        public static void AddGetStringValueByType()
        {
            AddFrmtFunc("Coordinate Systems"
                , new string[] { "GetStringValueByType_X", "GetStringValueByType_Y", "GetStringValueByType_Z" }
                , new string[] { "Get formated string coordinate X", "Get formated string coordinate Y", "Get formated string coordinate Z" }
                , new string[] { "Formated string coordinate X", "Formated string coordinate Y", "Formated string coordinate Z" }
                , new Type[] { typeof(string), typeof(double), typeof(string), typeof(string), typeof(string) }
                , new string[] { "CoordSys", "Val", "UnitType", "AngleType", "RoundType" }
                , new string[] { "Xml script coordinate system", "Value coordinate in decimal degrees or meters", "Unit type", "Angle show format", "Round float value" }
                , 2
            );
        }
        #endregion

        #region GetHeightTypeCoordSys
        /// <summary>
        /// Passes the coordinate system text to CoordSys.GetHeightTypeS and returns its answer
        /// unchanged.
        /// </summary>
        public static string GetHeightTypeCoordSys(string Var)
        {
            return CSTransform.CoordSys.GetHeightTypeS(Var);
        }
        /// <summary>
        /// Registers the height type lookup with a single string parameter and without removing the
        /// name first.
        /// </summary>
        public static void AddGetHeightTypeCoordSys()
        {
            string[] vParamNames = { "Var" };
            Type[] vParamTypes = { typeof(string) };
            string[] vParamDescriptions = { "CoordSys variable in report" };
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetHeightTypeCoordSys"
                , "Get height type of coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return height type string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
        }
        #endregion

        #region Vector Axis Name
        /// <summary>
        /// Returns the label of the X axis for the given coordinate system and unit type through
        /// GetAxisNameS. The Vector variants below call GetVAxisNameS with the same arguments
        /// instead.
        /// </summary>
        public static string GetAxisNameCoordSysX(string Datum, string UnitType)
        {
            return CSTransform.CoordSys.GetAxisNameS(CSTransform.CSAxis.X, Datum, UnitType);
        }
        public static string GetAxisNameCoordSysY(string Datum, string UnitType)
        {
            return CSTransform.CoordSys.GetAxisNameS(CSTransform.CSAxis.Y, Datum, UnitType);
        }
        public static string GetAxisNameCoordSysZ(string Datum, string UnitType)
        {
            return CSTransform.CoordSys.GetAxisNameS(CSTransform.CSAxis.Z, Datum, UnitType);
        }
        /// <summary>
        /// Same inputs as GetAxisNameCoordSysX; GetVAxisNameS supplies the label for a vector
        /// component rather than for the coordinate axis.
        /// </summary>
        public static string GetVectorAxisNameCoordSysX(string Datum, string UnitType)
        {
            return CSTransform.CoordSys.GetVAxisNameS(CSTransform.CSAxis.X, Datum, UnitType);
        }
        public static string GetVectorAxisNameCoordSysY(string Datum, string UnitType)
        {
            return CSTransform.CoordSys.GetVAxisNameS(CSTransform.CSAxis.Y, Datum, UnitType);
        }
        public static string GetVectorAxisNameCoordSysZ(string Datum, string UnitType)
        {
            return CSTransform.CoordSys.GetVAxisNameS(CSTransform.CSAxis.Z, Datum, UnitType);
        }
        /// <summary>
        /// Removes all six names, then adds them with one shared two-entry parameter list, so all
        /// six show the same coordinate system and unit type signature.
        /// </summary>
        public static void AddAxisNameCoordSys()
        {
            string[] vParamNames = { "CoordSys", "UnitType" };
            Type[] vParamTypes = { typeof(string), typeof(string) };
            string[] vParamDescriptions = { "Xml script coordinate system", "Unit type" };
            StiFunctions.RemoveFunction("GetAxisNameCoordSysX");
            StiFunctions.RemoveFunction("GetAxisNameCoordSysY");
            StiFunctions.RemoveFunction("GetAxisNameCoordSysZ");
            StiFunctions.RemoveFunction("GetVectorAxisNameCoordSysX");
            StiFunctions.RemoveFunction("GetVectorAxisNameCoordSysY");
            StiFunctions.RemoveFunction("GetVectorAxisNameCoordSysZ");
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetAxisNameCoordSysX"
                , "Get axis name by coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return vector axis name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetAxisNameCoordSysY"
                , "Get axis name by coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return vector axis name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetAxisNameCoordSysZ"
                , "Get axis name by coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return vector axis name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetVectorAxisNameCoordSysX"
                , "Get vector axis name by coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return vector axis name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetVectorAxisNameCoordSysY"
                , "Get vector axis name by coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return vector axis name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetVectorAxisNameCoordSysZ"
                , "Get vector axis name by coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return vector axis name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
        }
        #endregion

        #region NAD83(2011) UTM ZONES
        /// <summary>
        /// Passes the resource name to CoordSys.GetDefCSDatumByID and returns the definition text
        /// it gives back.
        /// </summary>
        public static string GetDefCSDatumByID(string AResName)
        {
            return CSTransform.CoordSys.GetDefCSDatumByID(AResName);
        }
        /// <summary>
        /// Removes and then registers the single resource-name lookup with a string return type.
        /// </summary>
        public static void AddNad832011CoordSys()
        {
            string[] vParamNames = { "ResName" };
            Type[] vParamTypes = { typeof(string) };
            string[] vParamDescriptions = { "Coordinate system resource name" };
            StiFunctions.RemoveFunction("GetDefCSDatumByID");
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetDefCSDatumByID"
                , "Get datum by resource name"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return string datum"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
        }
        #endregion

        #region Coordinate errors
        /// <summary>
        /// Returns sigma X as text from GetSigmaOrCorelS, with latitude and longitude passed
        /// alongside the three diagonal and three off-diagonal covariance terms. This shorter
        /// overload passes "-1" as the rounding argument. The CSError selector picks among the six
        /// error outputs, and each wrapper passes the terms in the order XX, YY, ZZ, XY, XZ, YZ.
        /// </summary>
        public static string GetSigmaX(string Datum, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ, string UnitType)
        {
            return CSTransform.CoordSys.GetSigmaOrCorelS(CSTransform.CSError.SigmaX, Datum, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ, UnitType, "-1");
        }
        /// <summary>
        /// Passes the rounding choice through. This is the signature that AddCoordErrors describes
        /// for sigma.
        /// </summary>
        public static string GetSigmaX(string Datum, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ, string UnitType, string RoundType)
        {
            return CSTransform.CoordSys.GetSigmaOrCorelS(CSTransform.CSError.SigmaX, Datum, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ, UnitType, RoundType);
        }
        /// <summary>
        /// Sigma Y; the arguments and their order match GetSigmaX, and only the selector differs.
        /// </summary>
        public static string GetSigmaY(string Datum, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ, string UnitType)
        {
            return CSTransform.CoordSys.GetSigmaOrCorelS(CSTransform.CSError.SigmaY, Datum, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ, UnitType, "-1");
        }
        public static string GetSigmaY(string Datum, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ, string UnitType, string RoundType)
        {
            return CSTransform.CoordSys.GetSigmaOrCorelS(CSTransform.CSError.SigmaY, Datum, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ, UnitType, RoundType);
        }
        /// <summary>
        /// Sigma Z; same inputs as the other sigma wrappers.
        /// </summary>
        public static string GetSigmaZ(string Datum, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ, string UnitType)
        {
            return CSTransform.CoordSys.GetSigmaOrCorelS(CSTransform.CSError.SigmaZ, Datum, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ, UnitType, "-1");
        }
        public static string GetSigmaZ(string Datum, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ, string UnitType, string RoundType)
        {
            return CSTransform.CoordSys.GetSigmaOrCorelS(CSTransform.CSError.SigmaZ, Datum, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ, UnitType, RoundType);
        }
        /// <summary>
        /// Correlation wrappers take no unit type. This shorter overload passes "-1" for both the
        /// unit argument and the rounding argument.
        /// </summary>
        public static string GetCorXY(string Datum, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ)
        {
            return CSTransform.CoordSys.GetSigmaOrCorelS(CSTransform.CSError.CorXY, Datum, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ, "-1", "-1");
        }
        /// <summary>
        /// The overload with RoundType passes an empty string as the unit argument and forwards the
        /// rounding choice.
        /// </summary>
        public static string GetCorXY(string Datum, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ, string RoundType)
        {
            return CSTransform.CoordSys.GetSigmaOrCorelS(CSTransform.CSError.CorXY, Datum, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ, "", RoundType);
        }
        public static string GetCorXZ(string Datum, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ)
        {
            return CSTransform.CoordSys.GetSigmaOrCorelS(CSTransform.CSError.CorXZ, Datum, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ, "-1", "-1");
        }
        public static string GetCorXZ(string Datum, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ, string RoundType)
        {
            return CSTransform.CoordSys.GetSigmaOrCorelS(CSTransform.CSError.CorXZ, Datum, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ, "", RoundType);
        }
        public static string GetCorYZ(string Datum, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ)
        {
            return CSTransform.CoordSys.GetSigmaOrCorelS(CSTransform.CSError.CorYZ, Datum, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ, "-1", "-1");
        }
        public static string GetCorYZ(string Datum, double lat, double lon, double cvXX, double cvYY, double cvZZ, double cvXY, double cvXZ, double cvYZ, string RoundType)
        {
            return CSTransform.CoordSys.GetSigmaOrCorelS(CSTransform.CSError.CorYZ, Datum, lat, lon, cvXX, cvYY, cvZZ, cvXY, cvXZ, cvYZ, "", RoundType);
        }
        /// <summary>
        /// Returns one component of the vector dX, dY, dZ, chosen by CSAxis, as formatted text
        /// through GetVectorS, with latitude and longitude supplied as the position. The shorter
        /// overload passes "-1" for rounding.
        /// </summary>
        public static string GetVectorX(string Datum, double lat, double lon, double dX, double dY, double dZ, string UnitType)
        {
            return CSTransform.CoordSys.GetVectorS(CSTransform.CSAxis.X, Datum, lat, lon, dX, dY, dZ, UnitType, "-1");
        }
        /// <summary>
        /// Passes the rounding choice through; this is the eight-parameter form that the Coordinate
        /// vectors group describes.
        /// </summary>
        public static string GetVectorX(string Datum, double lat, double lon, double dX, double dY, double dZ, string UnitType, string RoundType)
        {
            return CSTransform.CoordSys.GetVectorS(CSTransform.CSAxis.X, Datum, lat, lon, dX, dY, dZ, UnitType, RoundType);
        }
        public static string GetVectorY(string Datum, double lat, double lon, double dX, double dY, double dZ, string UnitType)
        {
            return CSTransform.CoordSys.GetVectorS(CSTransform.CSAxis.Y, Datum, lat, lon, dX, dY, dZ, UnitType, "-1");
        }
        public static string GetVectorY(string Datum, double lat, double lon, double dX, double dY, double dZ, string UnitType, string RoundType)
        {
            return CSTransform.CoordSys.GetVectorS(CSTransform.CSAxis.Y, Datum, lat, lon, dX, dY, dZ, UnitType, RoundType);
        }
        public static string GetVectorZ(string Datum, double lat, double lon, double dX, double dY, double dZ, string UnitType)
        {
            return CSTransform.CoordSys.GetVectorS(CSTransform.CSAxis.Z, Datum, lat, lon, dX, dY, dZ, UnitType, "-1");
        }
        public static string GetVectorZ(string Datum, double lat, double lon, double dX, double dY, double dZ, string UnitType, string RoundType)
        {
            return CSTransform.CoordSys.GetVectorS(CSTransform.CSAxis.Z, Datum, lat, lon, dX, dY, dZ, UnitType, RoundType);
        }
        /// <summary>
        /// Registers three groups of three functions through AddFrmtFunc, so each name is removed,
        /// then added with a string return type. The sigma list has eleven entries ending in unit
        /// type and rounding, the correlation list has ten entries ending in rounding only, and the
        /// vector list has eight entries. Each list matches the longer overloads of its functions.
        /// </summary>
        public static void AddCoordErrors()
        {
            ReportFunc.AddFrmtFunc("Coordinate errors"
                , new string[] { "GetSigmaX", "GetSigmaY", "GetSigmaZ" }
                , new string[] { "Get sigma X coordinate", "Get sigma Y coordinate", "Get sigma Z coordinate" }
                , new string[] { "Formated string sigma X", "Formated string sigma Y", "Formated string sigma Z" }
                , new Type[] { typeof(string), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(string), typeof(string) }
                , new string[] { "CoordSys", "Lat", "Lon", "XX", "YY", "ZZ", "XY", "XZ", "YZ", "UnitType" , "RoundType" }
                , new string[] { "Xml script coordinate system", "Latitude coordinate in decimal degrees", "Logitude coordinate in decimal degrees"
                    , "First diagonal(XX) element in covariation matrix", "Second diagonal(YY) element in covariation matrix", "Third diagonal(ZZ) element in covariation matrix"
                    , "No diagonal(XY) element in covariation matrix", "No diagonal(XZ) element in covariation matrix", "No diagonal(YZ) element in covariation matrix"
                    , "Unit type", "Round float value" }, 1
            );
            // The correlation list leaves out UnitType, matching correlation methods that take no
            // unit type.
            ReportFunc.AddFrmtFunc("Coordinate errors"
                , new string[] { "GetCorXY", "GetCorXZ", "GetCorYZ" }
                , new string[] { "Get correlation XY coordinate", "Get correlation XZ coordinate", "Get correlation YZ coordinate" }
                , new string[] { "Formated string correlation XY", "Formated string correlation XZ", "Formated string correlation YZ" }
                , new Type[] { typeof(string), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(string) }
                , new string[] { "CoordSys", "Lat", "Lon", "XX", "YY", "ZZ", "XY", "XZ", "YZ", "RoundType" }
                , new string[] { "Xml script coordinate system", "Latitude coordinate in decimal degrees", "Logitude coordinate in decimal degrees"
                    , "First diagonal(XX) element in covariation matrix", "Second diagonal(YY) element in covariation matrix", "Third diagonal(ZZ) element in covariation matrix"
                    , "No diagonal(XY) element in covariation matrix", "No diagonal(XZ) element in covariation matrix", "No diagonal(YZ) element in covariation matrix"
                    ,  "Round float value" }, 1
            );
            // The vector functions go in their own Coordinate vectors group, apart from the error
            // functions.
            ReportFunc.AddFrmtFunc("Coordinate vectors"
                , new string[] { "GetVectorX", "GetVectorY", "GetVectorZ" }
                , new string[] { "Get vector X coordinate", "Get vector Y coordinate", "Get vector Z coordinate" }
                , new string[] { "Formated string vector X", "Formated string vector Y", "Formated string vector Z" }
                , new Type[] { typeof(string), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(string), typeof(string) }
                , new string[] { "CoordSys", "Lat", "Lon", "XX", "YY", "ZZ", "UnitType", "RoundType" }
                , new string[] { "Xml script coordinate system", "Latitude coordinate in decimal degrees", "Logitude coordinate in decimal degrees"
                    , "First diagonal(XX) element in covariation matrix", "Second diagonal(YY) element in covariation matrix", "Third diagonal(ZZ) element in covariation matrix"
                    , "Unit type", "Round float value" }, 1
            );
        }
        /// <summary>
        /// Returns the label for the sigma X column through GetErrorNameS. The five functions after
        /// it differ only in the CSError selector.
        /// </summary>
        public static string GetErrorNameSigmaX(string Datum, string UnitType)
        {
            return CSTransform.CoordSys.GetErrorNameS(CSTransform.CSError.SigmaX, Datum, UnitType);
        }
        public static string GetErrorNameSigmaY(string Datum, string UnitType)
        {
            return CSTransform.CoordSys.GetErrorNameS(CSTransform.CSError.SigmaY, Datum, UnitType);
        }
        public static string GetErrorNameSigmaZ(string Datum, string UnitType)
        {
            return CSTransform.CoordSys.GetErrorNameS(CSTransform.CSError.SigmaZ, Datum, UnitType);
        }
        public static string GetErrorNameCorXY(string Datum, string UnitType)
        {
            return CSTransform.CoordSys.GetErrorNameS(CSTransform.CSError.CorXY, Datum, UnitType);
        }
        public static string GetErrorNameCorXZ(string Datum, string UnitType)
        {
            return CSTransform.CoordSys.GetErrorNameS(CSTransform.CSError.CorXZ, Datum, UnitType);
        }
        public static string GetErrorNameCorYZ(string Datum, string UnitType)
        {
            return CSTransform.CoordSys.GetErrorNameS(CSTransform.CSError.CorYZ, Datum, UnitType);
        }
        /// <summary>
        /// Registers the six error-name functions in the Coordinate errors group with one shared
        /// two-entry list, without removing the names first.
        /// </summary>
        public static void AddErrorNameCoordSys()
        {
            string[] vParamNames = { "CoordSys", "UnitType" };
            Type[] vParamTypes = { typeof(string), typeof(string) };
            string[] vParamDescriptions = { "Xml script coordinate system", "Unit type" };
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate errors"
                , "GetErrorNameSigmaX"
                , "Get sigma X name by coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return error name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate errors"
                , "GetErrorNameSigmaY"
                , "Get sigma Y name by coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return error name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate errors"
                , "GetErrorNameSigmaZ"
                , "Get sigma Z name by coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return error name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate errors"
                , "GetErrorNameCorXY"
                , "Get correlation XY name by coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return error name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate errors"
                , "GetErrorNameCorXZ"
                , "Get correlation XZ name by coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return error name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate errors"
                , "GetErrorNameCorYZ"
                , "Get correlation YZ name by coordinate system"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return error name string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
        }
        #endregion

        #region UnitType Names
        /// <summary>
        /// Parses Var as an integer unit type code and uses it as an index into the short-name
        /// array in CoordShow.TRGetStringByTypeFormat. For example, "2" returns the element at
        /// index 2, while "x" or "-1" return an empty string. The parameter is a string, so the
        /// same unit type string given to the formatting functions can be passed here.
        /// </summary>
        public static string GetUnitTypeShortName(string Var)
        {
            int UValTypes;
            // TryParse gives false on text that is not an integer, including null or empty text,
            // and that case falls through to an empty string.
            if (int.TryParse(Var, out UValTypes))
            {
                // Negative codes are rejected here because they cannot index the array.
                if (UValTypes >= 0)
                {
                    return CoordShow.TRGetStringByTypeFormat.TEUnitType_ShortNames_lang[UValTypes];
                }
                else return "";
            }
            else return "";
        }
        /// <summary>
        /// Removes and then registers the unit short-name lookup with one string parameter. Its
        /// group is written as Coordinate systems, with a lowercase s.
        /// </summary>
        public static void AddUnitNames()
        {
            string[] vParamNames = { "UnitType" };
            Type[] vParamTypes = { typeof(string) };
            string[] vParamDescriptions = { "Unit type" };
            StiFunctions.RemoveFunction("GetUnitTypeShortName");
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate systems"
                , "GetUnitTypeShortName"
                , "Get unit type short name"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "return string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
        }
        #endregion

        #region Grid scale factors
        /// <summary>
        /// Returns the combined ground factor as text from Cogo.GetScaleFactors, for the position,
        /// the ST and DT values and the rounding choice. The three functions after it differ only
        /// in the CSScaleFactor selector. A row that shows all four factors passes the same inputs
        /// four times.
        /// </summary>
        public static string GetCombinedGroundFactor(string Datum, double Lat, double Lon, double Alt, double ST, double DT, string RoundType)
        {
            return CSTransform.Cogo.GetScaleFactors(CSTransform.CSScaleFactor.CombinedGroundFactor, Datum, Lat, Lon, Alt, ST, DT, RoundType);
        }
        public static string GetConvergence(string Datum, double Lat, double Lon, double Alt, double ST, double DT, string RoundType)
        {
            return CSTransform.Cogo.GetScaleFactors(CSTransform.CSScaleFactor.Convergence, Datum, Lat, Lon, Alt, ST, DT, RoundType);
        }
        /// <summary>
        /// Elevation factor; the arguments match GetCombinedGroundFactor, and only the factor
        /// selector changes.
        /// </summary>
        public static string GetElevationFactor(string Datum, double Lat, double Lon, double Alt, double ST, double DT, string RoundType)
        {
            return CSTransform.Cogo.GetScaleFactors(CSTransform.CSScaleFactor.ElevationFactor, Datum, Lat, Lon, Alt, ST, DT, RoundType);
        }
        public static string GetGridScaleFactor(string Datum, double Lat, double Lon, double Alt, double ST, double DT, string RoundType)
        {
            return CSTransform.Cogo.GetScaleFactors(CSTransform.CSScaleFactor.GridScaleFactor, Datum, Lat, Lon, Alt, ST, DT, RoundType);
        }
        /// <summary>
        /// Removes all four factor names, then registers them with one seven-entry list that
        /// follows the method signatures and ends with the rounding value.
        /// </summary>
        public static void AddScaleFactors()
        {
            string[] vParamNames = { "CoordSys", "Lat", "Lon", "Alt", "ST", "DT", "RoundType" };
            Type[] vParamTypes = { typeof(string), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(string) };
            string[] vParamDescriptions = { "Xml script coordinate system", "Latitude coordinate in decimal degrees", "Logitude coordinate in decimal degrees", "Height coordinate in meters", "Source epoch time", "Dest epoch time", "Round float value" };
            StiFunctions.RemoveFunction("GetCombinedGroundFactor");
            StiFunctions.RemoveFunction("GetConvergence");
            StiFunctions.RemoveFunction("GetElevationFactor");
            StiFunctions.RemoveFunction("GetGridScaleFactor");
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetCombinedGroundFactor"
                , "Get CombinedGroundFactor"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "Formated string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetConvergence"
                , "Get Convergence"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "Formated string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetElevationFactor"
                , "Get ElevationFactor"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "Formated string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetGridScaleFactor"
                , "Get GridScaleFactor"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "Formated string"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
        }
        #endregion

        #region Vector Geo functions
        /// <summary>
        /// Passes both points to GetVectorGeo with the EllipsoidalDist selector, the Z axis, the
        /// caller's unit type and rounding, and "-1" for the angle type.
        /// </summary>
        public static string GetEllipsoidalDist(double lat1, double lon1, double h1, double lat2, double lon2, double h2, string UnitType, string RoundType)
        {
            return CSTransform.CoordSys.GetVectorGeo(CSTransform.CSVectGeoData.EllipsoidalDist
                , lat1, lon1, h1, lat2, lon2, h2
                , CSTransform.CSAxis.Z, UnitType, "-1", RoundType);
        }
        /// <summary>
        /// Uses the Azimuth_F selector with the X axis, "-1" for unit type and rounding, and the
        /// caller's angle type. The back azimuth and the two elevation angles below follow the same
        /// argument pattern with their own selectors.
        /// </summary>
        public static string GetAzimuth_F(double lat1, double lon1, double h1, double lat2, double lon2, double h2, string AngleType)
        {
            return CSTransform.CoordSys.GetVectorGeo(CSTransform.CSVectGeoData.Azimuth_F
                , lat1, lon1, h1, lat2, lon2, h2
                , CSTransform.CSAxis.X, "-1", AngleType, "-1");
        }
        public static string GetAzimuth_B(double lat1, double lon1, double h1, double lat2, double lon2, double h2, string AngleType)
        {
            return CSTransform.CoordSys.GetVectorGeo(CSTransform.CSVectGeoData.Azimuth_B
                , lat1, lon1, h1, lat2, lon2, h2
                , CSTransform.CSAxis.X, "-1", AngleType, "-1");
        }
        public static string GetElevAngle_F(double lat1, double lon1, double h1, double lat2, double lon2, double h2, string AngleType)
        {
            return CSTransform.CoordSys.GetVectorGeo(CSTransform.CSVectGeoData.ElevAngle_F
                , lat1, lon1, h1, lat2, lon2, h2
                , CSTransform.CSAxis.X, "-1", AngleType, "-1");
        }
        public static string GetElevAngle_B(double lat1, double lon1, double h1, double lat2, double lon2, double h2, string AngleType)
        {
            return CSTransform.CoordSys.GetVectorGeo(CSTransform.CSVectGeoData.ElevAngle_B
                , lat1, lon1, h1, lat2, lon2, h2
                , CSTransform.CSAxis.X, "-1", AngleType, "-1");
        }
        /// <summary>
        /// Removes the distance name and registers it with an eight-entry list ending in unit type
        /// and rounding. It then registers the four angle functions through AddFrmtFunc with a
        /// seven-entry list ending in the angle type. The six point coordinates come first in both
        /// lists, in the order point 1 latitude, longitude, height, then point 2.
        /// </summary>
        public static void AddVectorGeoFunc()
        {
            string[] vParamNames = { "Lat1", "Lon1", "Alt1", "Lat2", "Lon2", "Alt2", "UnitType", "RoundType" };
            Type[] vParamTypes = { typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(string), typeof(string) };
            string[] vParamDescriptions = { "Latitude coordinate point 1 in decimal degrees", "Logitude coordinate point 1 in decimal degrees", "Altitude coordinate point 1 in decimal degrees", "Latitude coordinate point 2 in decimal degrees", "Logitude coordinate point 2 in decimal degrees", "Altitude coordinate point 2 in decimal degrees", "Unit type", "Round float value" };
            StiFunctions.RemoveFunction("GetEllipsoidalDist");
            StiFunctions.AddFunction("SOLVIVIAFuncions"
                , "Coordinate Systems"
                , "GetEllipsoidalDist"
                , "Get ellipsoidal distance"
                , typeof(ReportsDLL.ReportFunc)
                , typeof(string)
                , "Formated string of distance"
                , vParamTypes
                , vParamNames
                , vParamDescriptions);
            // AddFrmtFunc indexes the description arrays by function name, so both four-entry
            // arrays must stay in step with the four names.
            AddFrmtFunc("Coordinate Systems"
                , new string[] { "GetAzimuth_F", "GetAzimuth_B", "GetElevAngle_F", "GetElevAngle_B" }
                , new string[] { "Get vector forward azimuth", "Get vector back azimuth", "Get vector forward elevation azimuth", "Get vector back elevation azimuth" }
                , new string[] { "Formated string vector X", "Formated string vector Y", "Formated string vector Z", "Get vector back elevation azimuth" }
                , new Type[] { typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(string) }
                , new string[] { "Lat1", "Lon1", "Alt1", "Lat2", "Lon2", "Alt2", "AngleType" }
                , new string[] { "Latitude coordinate point 1 in decimal degrees", "Logitude coordinate point 1 in decimal degrees", "Altitude coordinate point 1 in decimal degrees", "Latitude coordinate point 2 in decimal degrees", "Logitude coordinate point 2 in decimal degrees", "Altitude coordinate point 2 in decimal degrees", "Angle show format" }, 1
            );
        }
        #endregion
    }
}
