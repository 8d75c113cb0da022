/*
 * Formats coordinate, length and angle values as display strings and converts lengths between
 * meters and other units. TRGetStringByTypeFormat holds the settings for one value, and its static
 * factories give presets for plain strings, XYZ coordinates, latitude, longitude and altitude.
 * GetStringByType picks a formatter from AVT: GetDMSString for angles, GetFloatString for lengths,
 * and ToString for anything else. Static name tables label the enum values, and their _lang fields
 * start as references to the same arrays. FillKeyAndValues must run before the four Key and Values
 * arrays are read, because they start null.
 */
using System;
using System.Collections.Generic;

namespace CoordShow
{
    /// <summary>
    /// The order matches TEValueType_Names, so the integer value of a member indexes its display
    /// name.
    /// </summary>
    public enum TEValueType { vtDeg, vtFloat, vtInt, vtStr }  

    /// <summary>
    /// The integer values index TEAngleType_Names and TEAngleType_ShortNames.
    /// </summary>
    public enum TEAngleType
    {
        angltDeg,
        angltDegMin,
        angltDegMinSec,
        angltRad
    }

	/// <summary>
	/// The integer values index TEUnitType_Names and TEUnitType_ShortNames, and utNone (0) maps to
	/// empty strings. The conversion helpers return the value unchanged for utNone and utMeter.
	/// </summary>
	public enum TEUnitType
	{
		utNone,
		utMile,
		utKm,
		utInch,
		utFoot,
		utYard,
		utMm,
		utCm,
		utMeter,
		utSFoot,
		utLink
	} 
	/// <summary>
	/// Chooses the prefix GetDMSString puts before an angle: a hemisphere letter (N/S or E/W), or
	/// "- " only for negative values.
	/// </summary>
	public enum TEZnakType
    {
        ztNS,
        ztWE,
        ztPM
    }

    /// <summary>
    /// AVT picks the formatter, UnitShowAndGet the length unit, FloatRound the number of decimal
    /// places, DegZnak the sign style and DegMinSec the angle layout.
    /// </summary>
    public class TRGetStringByTypeFormat
    {
        public TEValueType  AVT;
        public bool UseColor;
        public TEUnitType UnitShowAndGet;
        /// <summary>
        /// This is the repeat count passed to new string when building format strings, so a
        /// negative value throws.
        /// </summary>
        public int FloatRound;
        public TEZnakType DegZnak;
        public TEAngleType DegMinSec;

        public static string[] TEValueType_Names = { "Angle", "Float", "Integer", "String" };
        /// <summary>
        /// Returns the index strings "0" to "n-1" for an array of length n and ignores its
        /// contents. Four names give {"0","1","2","3"}, and an empty array gives an empty result.
        /// </summary>
        public static string[] GetNumberOfArray(string[] Arr)
        {
            List<string> Res = new List<string>();            
            for (int i = 0; i < Arr.Length; i++)
            {
                Res.Add(i.ToString());
            }
            return Res.ToArray();
        }

		/// <summary>
		/// Builds parallel key and value arrays: each key is an enum's integer value as text, and
		/// each value is the matching _lang name. Units follow a display order that differs from
		/// enum order and leaves out utNone, so the first pair is "2"/"kilometers". Call this again
		/// after replacing a _lang name array so the values are refreshed.
		/// </summary>
		public static void FillKeyAndValues() 
		{ 

			List<string> k = new List<string>();
			List<string> v = new List<string>(); 
			
			TEUnitType[] TEUnitTypeForReportShow = new TEUnitType[10] {
			TEUnitType.utKm,
			TEUnitType.utMeter,
			TEUnitType.utCm,
			TEUnitType.utMm,
			TEUnitType.utMile,
			TEUnitType.utInch,
			TEUnitType.utFoot,
			TEUnitType.utSFoot,
			TEUnitType.utLink,
			TEUnitType.utYard};

			foreach (TEUnitType item in TEUnitTypeForReportShow)            
			{
				int i = (int)item;
				k.Add(i.ToString());
				v.Add(TEUnitType_Names_lang[i]);
			} 
			TEUnitType_Key = k.ToArray();
			TEUnitType_Values = v.ToArray();


			// The same lists are reused for the angle pairs, so they are cleared once ToArray has
			// copied the unit pairs.
			k.Clear();
			v.Clear(); 
			
			TEAngleType[] TEAngleTypeForReportShow = new TEAngleType[4] {
			TEAngleType.angltDeg,
			TEAngleType.angltDegMin,
			TEAngleType.angltDegMinSec,
			TEAngleType.angltRad}; 

			foreach (TEAngleType item in TEAngleTypeForReportShow)            
			{
				int i = (int)item;
				k.Add(i.ToString());
				v.Add(TEAngleType_Names_lang[i]);
			} 
			TEAngleType_Key = k.ToArray();
			TEAngleType_Values = v.ToArray();
		}


		public static string[] TEZnakType_Names = { "N and S", "W and E", "Plus and Minus" };

        /// <summary>
        /// With vtStr, GetStringByType returns the value's ToString, and the unit, rounding and
        /// sign fields only take effect if AVT is changed later.
        /// </summary>
        public static TRGetStringByTypeFormat Create()
        {
            TRGetStringByTypeFormat Res = new TRGetStringByTypeFormat();
            Res.AVT = TEValueType.vtStr;
            Res.UseColor = false;
            Res.UnitShowAndGet = TEUnitType.utMeter;
            Res.FloatRound = 4;
            Res.DegZnak = TEZnakType.ztPM;
            Res.DegMinSec = TEAngleType.angltDegMinSec;
            return Res;
        }
        /// <summary>
        /// Cartesian coordinates are shown as lengths in meters with 4 decimals. GetFloatString
        /// does not read the sign or angle fields.
        /// </summary>
        public static TRGetStringByTypeFormat CreateCoodinateXYZ()
        {
            TRGetStringByTypeFormat Res = new TRGetStringByTypeFormat();
            Res.AVT = TEValueType.vtFloat;
            Res.UseColor = false;
            Res.UnitShowAndGet = TEUnitType.utMeter;
            Res.FloatRound = 4;
            Res.DegZnak = TEZnakType.ztNS;
            Res.DegMinSec = TEAngleType.angltDegMinSec;
            return Res;
        }
        public static TRGetStringByTypeFormat CreateString()
        {
            TRGetStringByTypeFormat Res = new TRGetStringByTypeFormat();
            Res.AVT = TEValueType.vtStr;
            Res.UseColor = false;
            Res.UnitShowAndGet = TEUnitType.utNone;
            Res.FloatRound = 0;
            Res.DegZnak = TEZnakType.ztNS;
            Res.DegMinSec = TEAngleType.angltDegMinSec;
            return Res;
        }
        /// <summary>
        /// Latitude is shown as degrees, minutes and seconds with an N/S prefix and seconds to 5
        /// decimals.
        /// </summary>
        public static TRGetStringByTypeFormat CreateCoodinateLat()
        {
            TRGetStringByTypeFormat Res = new TRGetStringByTypeFormat();
            Res.AVT = TEValueType.vtDeg;
            Res.UseColor = false;
            Res.UnitShowAndGet = TEUnitType.utNone;
            Res.FloatRound = 5;
            Res.DegZnak = TEZnakType.ztNS;
            Res.DegMinSec = TEAngleType.angltDegMinSec;
            return Res;
        }
        /// <summary>
        /// This is the same as the latitude preset, except that the prefix is E/W.
        /// </summary>
        public static TRGetStringByTypeFormat CreateCoodinateLon()
        {
            TRGetStringByTypeFormat Res = new TRGetStringByTypeFormat();
            Res.AVT = TEValueType.vtDeg;
            Res.UseColor = false;
            Res.UnitShowAndGet = TEUnitType.utNone;
            Res.FloatRound = 5;
            Res.DegZnak = TEZnakType.ztWE;
            Res.DegMinSec = TEAngleType.angltDegMinSec;
            return Res;
        }
        public static TRGetStringByTypeFormat CreateCoodinateAlt()
        {
            TRGetStringByTypeFormat Res = new TRGetStringByTypeFormat();
            Res.AVT = TEValueType.vtFloat;
            Res.UseColor = false;
            Res.UnitShowAndGet = TEUnitType.utMeter;
            Res.FloatRound = 4;
            Res.DegZnak = TEZnakType.ztNS;
            Res.DegMinSec = TEAngleType.angltDegMinSec;
            return Res;
        }


        public static string TEAngleTypeName = "Angle type";
        public static string[] TEAngleType_Names = { "Degrees", "Degress and Minutes", "Degress, Minutes and Seconds", "Radian" };
        /// <summary>
        /// Only radians have a suffix, because the degree layouts already print the ° sign.
        /// </summary>
        public static string[] TEAngleType_ShortNames = { "", "", "", "Rad" };

        /// <summary>
        /// Each _lang field shares its array with the English field. Assigning a new array switches
        /// only the _lang name, but changing an element of either array changes both.
        /// </summary>
        public static string TEAngleTypeName_lang = TEAngleTypeName;
        public static string[] TEAngleType_Names_lang = TEAngleType_Names;
        public static string[] TEAngleType_ShortNames_lang = TEAngleType_ShortNames;

        /// <summary>
        /// These stay null until FillKeyAndValues runs.
        /// </summary>
        public static string[] TEAngleType_Key = null;// { 0..3 }
        public static string[] TEAngleType_Values = null;


        public static TEAngleType DefaultAngleType = TEAngleType.angltDegMinSec;

        public static string TEUnitTypeName = "Unit type";
		public static string[] TEUnitType_Names = { "", "miles", "kilometers", "inches", "feet", "yards", "millimeters", "centimeters", "meters", "survey feet", "links" };
		public static string[] TEUnitType_ShortNames = { "", "mi", "km", "in", "f", "yd", "mm", "cm", "m", "sf", "lk" };

		public static string TEUnitTypeName_lang = TEUnitTypeName;
		/// <summary>
		/// Entry 0 belongs to utNone.
		/// </summary>
		public static string[] TEUnitType_Names_lang = TEUnitType_Names;                         // { 1..10 }
        public static string[] TEUnitType_ShortNames_lang = TEUnitType_ShortNames;

        public static string[] TEUnitType_Key = null;
        public static string[] TEUnitType_Values = null;


        public static TEUnitType DefaultUnitType = TEUnitType.utMeter;

        public static int DefaultAngleRound = 5;
        public static int DefaultLengthRound = 4;

        public static string TEAngleRoundName = "Angle round";
        public static string TEAngleRoundName_lang = TEAngleRoundName;
        public static string TELengthRoundName = "Length round";
        public static string TELengthRoundName_lang = TELengthRoundName;
        public static string TEProjectEpochName = "Project epoch";
        public static string TEProjectEpochName_lang = TEProjectEpochName;


        #region Конвертация в строку
        /// <summary>
        /// Divides by the unit's length in meters, or multiplies for mm and cm. For example,
        /// 1609.344 with utMile gives 1.0, and 0.5 with utCm gives 50. utMeter, utNone and any
        /// unlisted value are returned unchanged.
        /// </summary>
        public static double ConvertMetrToUnit(TEUnitType AUnit, double Value)
        {
            double Res = Value;
            switch (AUnit)
            {
                case TEUnitType.utMile:
                    Res = Value / 1609.344;
                    break;
                case TEUnitType.utKm:
                    Res = Value / 1000.0;
                    break;
                case TEUnitType.utInch:
                    Res = Value / 0.0254;
                    break;
                case TEUnitType.utSFoot:
                    Res = Value / 0.3048006096;
                    break;
                case TEUnitType.utFoot:
                    Res = Value / 0.3048;
                    break;
                case TEUnitType.utYard:
                    Res = Value / 0.9144;
                    break;
                case TEUnitType.utMm:
                    Res = Value * 1000.0;
                    break;
                case TEUnitType.utCm:
                    Res = Value * 100.0;
                    break;
                case TEUnitType.utLink:
                    Res = Value / 0.201168;
                    break;
            }
            return Res;
        }
        /// <summary>
        /// This is the inverse of ConvertMetrToUnit: for example, 3 in utFoot gives 0.9144 meters.
        /// </summary>
        public static double ConvertUnitToMetr(TEUnitType AUnit, double Value)
        {
            double Res = Value;
            switch (AUnit)
            {
                case TEUnitType.utMile:
                    Res = Value * 1609.344;
                    break;
                case TEUnitType.utKm:
                    Res = Value * 1000.0;
                    break;
                case TEUnitType.utInch:
                    Res = Value * 0.0254;
                    break;
                case TEUnitType.utSFoot:
                    Res = Value * 0.3048006096;   // Американский фут
                    break;
                case TEUnitType.utFoot:
                    Res = Value * 0.3048;
                    break;
                case TEUnitType.utYard:
                    Res = Value * 0.9144;
                    break;
                case TEUnitType.utMm:
                    Res = Value / 1000.0;
                    break;
                case TEUnitType.utCm:
                    Res = Value / 100.0;
                    break;
                case TEUnitType.utLink:
                    Res = Value * 0.201168;
                    break;
            }
            return Res;
        }
        /// <summary>
        /// Converts by way of meters, so 1 utYard to utFoot gives 0.9144 / 0.3048 = 3, up to
        /// floating-point rounding.
        /// </summary>
        public static double ConvertUnitToUnit(TEUnitType FromUnit, TEUnitType ToUnit, double Value)
        {
            return ConvertMetrToUnit(ToUnit, ConvertUnitToMetr(FromUnit, Value));
        }


        /// <summary>
        /// For vtDeg it returns the angle short name, which is "Rad" only for radians. For vtFloat
        /// it returns the unit abbreviation, such as "m" for utMeter. For vtInt and vtStr it
        /// returns an empty string.
        /// </summary>
        public static string GetUnitShortName(TRGetStringByTypeFormat AParams)
        {
            string Res = "";
            switch (AParams.AVT)
            {
                case TEValueType.vtDeg:
                    Res = TEAngleType_ShortNames[(int)(AParams.DegMinSec)];
                    break;
                case TEValueType.vtFloat:
                    Res = TEUnitType_ShortNames_lang[(int)(AParams.UnitShowAndGet)];
                    break;
            }
            return Res;
        }

        /// <summary>
        /// A null Value gives "". For vtDeg and vtFloat, Value is unboxed to double, so it must be
        /// a boxed double; a boxed int throws InvalidCastException.
        /// </summary>
        public static string GetStringByType(Object Value, TRGetStringByTypeFormat AParams)
        {
            string Res = Value?.ToString();
            if (Res == null) return "";

            switch (AParams.AVT)
            {
                case TEValueType.vtDeg:
                    Res = GetDMSString((double)Value, AParams);
                    break;
                case TEValueType.vtFloat:
                    Res = GetFloatString((double)Value, AParams);
                    break;
            }
            return Res;
        }
        /// <summary>
        /// NaN gives "None". Other values are converted from meters and formatted in the current
        /// culture. For example, 1234.56789 with utKm and FloatRound 4 gives "1.2346".
        /// </summary>
        public static string GetFloatString(double fValue, TRGetStringByTypeFormat AParams)
        {
            if (double.IsNaN(fValue)) return "None";
            return ConvertMetrToUnit(AParams.UnitShowAndGet, fValue).ToString("0." + new String('0', AParams.FloatRound));
        }
        /// <summary>
        /// fValue is in decimal degrees. The DegZnak prefix is chosen first, and then the layout is
        /// chosen by DegMinSec. With angltDeg the result is the absolute value with FloatRound
        /// decimals followed by °, so -33.25 with ztPM and FloatRound 2 gives "- 33.25°".
        /// </summary>
        public static string GetDMSString(double fValue, TRGetStringByTypeFormat AParams)
        {
            if (double.IsNaN(fValue)) return "None";
            string Res = "";
            switch (AParams.DegZnak)
            {
                case TEZnakType.ztNS: Res = fValue >= 0.0 ? "N " : "S "; break;
                case TEZnakType.ztWE: Res = fValue >= 0.0 ? "E " : "W "; break;
                case TEZnakType.ztPM: Res = fValue < 0.0 ? "- " : ""; break;
            }
            // The two leading zeros pad minutes and seconds to two whole digits, so 5.5 with
            // FloatRound 5 prints as "05.50000".
            string FormatString = "00." + new string('0', AParams.FloatRound);
            if (AParams.DegMinSec == TEAngleType.angltRad)
            {
                // The assignment replaces Res, so the radian text carries only its own minus sign.
                // For example, 180 with FloatRound 5 gives "03.14159".
                Res = (fValue * Math.PI / 180.0).ToString(FormatString);
            }
            else if ((AParams.DegMinSec == TEAngleType.angltDegMin) || (AParams.DegMinSec == TEAngleType.angltDegMinSec))
            {
                // Truncation keeps the sign on Grad, while minutes come from absolute values and
                // are never negative. For example, -12.5 gives Grad -12 and Min 30. Only the
                // prefix shows the sign, because Grad is printed as its absolute value.
                int Grad = (int)Math.Truncate(fValue);
                double Min = (Math.Abs(fValue) - Math.Abs(Grad)) * 60.0;
                if (AParams.DegMinSec == TEAngleType.angltDegMinSec)
                {
                    int ValMin = (int)Math.Truncate(Min);
                    double ValSec = (Min - ValMin) * 60.0;
                    // Seconds that round to 60 at FloatRound places carry into the minutes. For
                    // example, 10.9999999999 gives 59' 59.99999964", which rounds to 60. That
                    // becomes 60' 0", then 11° 00' 00.00000".
                    if (Math.Round(ValSec, AParams.FloatRound) == 60.0)
                    {
                        ValSec = 0;
                        ValMin++;
                    }
                    if (ValMin == 60)
                    {
                        ValMin = 0;
                        // Math.Sign moves the carry away from zero, so -10.9999999999 becomes Grad
                        // -11 and prints as 11.
                        Grad += Math.Sign(fValue);
                    }                    
                    // For example, 55.5 with ztNS and FloatRound 5 gives N 55° 30' 00.00000".
                    Res += String.Format("{0:D}° {1:D2}' {2}\"", Math.Abs(Grad), ValMin, ValSec.ToString(FormatString));
                }
                else
                {
                    // Minutes that round to 60 at FloatRound places carry into the degrees.
                    if (Math.Round(Min, AParams.FloatRound) == 60.0)
                    {
                        Min = 0;
                        Grad += Math.Sign(fValue);
                    }
                    Res += String.Format("{0:D}° {1}'", Math.Abs(Grad), Min.ToString(FormatString));
                }
            }
            else
                Res = Res + Math.Abs(fValue).ToString("0." + new string('0', AParams.FloatRound)) + "°";

            return Res;
        }
        /// <summary>
        /// Applies the same split and carries as the degrees-minutes-seconds branch of
        /// GetDMSString, returned through out parameters. The absolute value of SecDigit is used so
        /// that Math.Round does not throw on a negative count.
        /// </summary>
        private static void DecodeDegreeMinSec(double Value, int SecDigit, out int Degree, out int Min, out double Sec)
        {
            Degree = (int)Math.Truncate(Value);
            double Minutes = (Math.Abs(Value) - Math.Abs(Degree)) * 60.0;
            Min = (int)Math.Truncate(Minutes);
            Sec = (Minutes - Min) * 60.0;
            if (Math.Round(Sec, Math.Abs(SecDigit)) == 60.0)
            {
                Sec = 0;
                Min = Min + 1;
            }
            if (Min == 60)
            {
                Min = 0;
                Degree = Degree + Math.Sign(Value);
            }
        }
        #endregion

    }
}
