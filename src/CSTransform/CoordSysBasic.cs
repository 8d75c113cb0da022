/*
 * Supplies coordinate system definitions as transform-list XML and turns them into CoordSys
 * objects. Each definition describes how to go from WGS84(ITRF2008), source ID CSG_WGS_84, to some
 * target system. GetNad832011UTMCoordSys fills a UTM template with a zone number and its central
 * meridian. GetBaseCoordSysFromResource picks one of several fixed XML strings by key, and both
 * methods pass the XML and a display name to CoordSysList.GetOrAddCoordSys. GetBaseCoordSys
 * instead loads three WGS84 variants straight into new CoordSys objects. GetTransList asks a
 * lazily created, shared transformation factory for the transform list from the same WGS84 source
 * to a caller-given target, and FreeTranFactory releases that factory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace CSTransform
{
    /// <summary>
    /// Has only static members; the only state they share is the factory field below.
    /// </summary>
    class CoordSysBasic
    {
        /// <summary>
        /// Static, so one instance serves every caller: it is created by the first GetTransFactory
        /// call, read by GetTransList and released by FreeTranFactory.
        /// </summary>
        private static ReportsDLL.CSTransFactoryCommon TransFactory;
        /// <summary>
        /// Builds NAD83(2011) UTM for zone ZN: an HTDP datum step from the WGS84 source, then a
        /// transverse Mercator projection with false easting 500000, false northing 0 and scale
        /// 0.9996 on the zone's central meridian.
        /// </summary>
        public static CoordSys GetNad832011UTMCoordSys(int ZN)
        {
            // Central meridian in radians, the unit this template also uses for its ±π longitude
            // bounds. The zone arithmetic is integer and is converted to double by the multiply
            // with Math.PI. Zone 10: (10 - 1) * 6 + 3 - 180 = -123 degrees, and -123 * π / 180 ≈
            // -2.1468. Zones 1 and 60 give -177 and 177 degrees. ZN is not range-checked, so other
            // values give meridians outside that span.
            double CM_Lon = ((ZN - 1) * 6 + 3 - 180) * Math.PI / 180;
            // Forces a period as the decimal separator, so CM_Lon is written the same way under
            // cultures that use a comma, matching the period-formatted numbers already in the
            // template.
            NumberFormatInfo format = new NumberFormatInfo { NumberDecimalSeparator = "." };
            // {0} receives the zone number in both names and in ZNA_UTM_ZONE_{0}; {1} receives the
            // central meridian. Because the template goes through String.Format, any literal brace
            // added to it must be doubled, or Format throws a FormatException. The HTDP element's
            // parameters are identical to those in the two NAD83_2011 branches of
            // GetBaseCoordSysFromResource.
            string xmlStr = String.Format(
                  "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +

                    "<TRANSFORM_LIST SOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" SOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\"" +
                    " SOURCE_COORDINATE_SYSTEM_ZN=\"\" SOURCE_VERTICAL_SYSTEM_ID=\"\" SOURCE_VERTICAL_SYSTEM_ZN=\"\"" +
                    " TARGET_COORDINATE_SYSTEM_NAME=\"NAD83(2011) / UTM (Zone {0})\" TARGET_COORDINATE_SYSTEM_ID=\"CSP_NAD83_2011\"" +
                    " TARGET_COORDINATE_SYSTEM_ZN=\"ZNA_UTM_ZONE_{0}\"" +
                    " TARGET_VERTICAL_SYSTEM_ID=\"\" TARGET_VERTICAL_SYSTEM_ZN=\"\"" +
                    " SOUTH_BOUND_LAT=\"-1.39626340159546\" NORTH_BOUND_LAT=\"1.46607657167524\" WEST_BOUND_LON=\"-3.14159265358979\"" +
                    " EAST_BOUND_LON=\"3.14159265358979\"" +
                    " EPOCH=\"0\" LANGUAGE_ID=\"en-US\" GENERATOR=\"CSTRANSLIB 2.4.7.41106\"" +
                    ">\r\n" +
	                    "\t<TRANSFORM NAME=\"HTDP WGS84(ITRF2008) to NAD83(2011) / UTM (Zone {0})\" SOUTH_BOUND_LAT=\"-1.39626340159546\"" +
                        " NORTH_BOUND_LAT=\"1.46607657167524\" WEST_BOUND_LON=\"-3.14159265358979\" EAST_BOUND_LON=\"3.14159265358979\" selected=\"true\"" +
                        ">\r\n" +
		                    "\t\t<MDL_HTDP PAR_EPOCH_SOURCE=\"0\" PAR_EPOCH_TARGET=\"0\" PAR_FLATTENING_SOURCE=\"0.00335281066474748\"" +
                            " PAR_FLATTENING_TARGET=\"0.00335281068118232\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE_SOURCE=\"0\"" +
                            " PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE_TARGET=\"0\" PAR_REFERENCE_FRAME_SOURCE=\"15\" PAR_REFERENCE_FRAME_TARGET=\"1\"" +
                            " PAR_SEMI_MAJOR_AXIS_SOURCE=\"6378137\" PAR_SEMI_MAJOR_AXIS_TARGET=\"6378137\" forward=\"true\"/>\r\n" +

		                    "\t\t<MPR_TRANSVERSE_MERCATOR PAR_FALSE_EASTING=\"500000\" PAR_FALSE_NORTHING=\"0\" PAR_FLATTENING=\"0.00335281068118232\"" +
                            " PAR_LATITUDE_OF_NATURAL_ORIGIN=\"0\" PAR_LONGITUDE_OF_NATURAL_ORIGIN=\"{1}\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE=\"0\"" +
                            " PAR_SCALE_FACTOR_AT_NATURAL_ORIGIN=\"0.9996\" PAR_SEMI_MAJOR_AXIS=\"6378137\" forward=\"true\"/>\r\n" +
	                    "\t</TRANSFORM>\r\n" +
                    "</TRANSFORM_LIST>", ZN.ToString(), CM_Lon.ToString(format));

            // The display name carries the zone, for example "UTM (Zone 10)". Whether an existing
            // object is reused or a new one is made is decided inside CoordSysList.
            return CoordSysList.GetOrAddCoordSys(xmlStr, "UTM (Zone " + ZN.ToString() + ")");
        }
        /// <summary>
        /// Builds up to three WGS84 systems in a fixed order: identity, geodetic model, then World
        /// Mercator. Each one gets a fresh CoordSys loaded through GetCoorSys under the same name,
        /// "WGS84". One that fails to load is freed and left out, so the list can hold fewer than
        /// three entries, or none. Unlike the other builders here, these objects are not obtained
        /// through CoordSysList.
        /// </summary>
        public static List<CoordSys> GetBaseCoordSys()
        {
            List<CoordSys> ltCSList = new List<CoordSys>();
            //WGS84
            CoordSys cs = new CoordSys();

            // Identity transform whose target equals the source, so coordinates pass through
            // unchanged. This is the same XML as the WGS84BLH key below.
            string cstStr = "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>\r\n<TRANSFORM_LIST \r\n\tSOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" \r\n\tSOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\" \r\n\tSOURCE_COORDINATE_SYSTEM_ZN=\"\" \r\n\tSOURCE_VERTICAL_SYSTEM_ID=\"\" \r\n\tSOURCE_VERTICAL_SYSTEM_ZN=\"\" \r\n\tTARGET_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" \r\n\tTARGET_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\" \r\n\tTARGET_COORDINATE_SYSTEM_ZN=\"\" \r\n\tTARGET_VERTICAL_SYSTEM_ID=\"\" \r\n\tTARGET_VERTICAL_SYSTEM_ZN=\"\" \r\n\tLANGUAGE_ID=\"en-US\" \r\n>\r\n\t<TRANSFORM NAME=\"Identical Transformation\" \r\n\tselected=\"true\">\r\n\t\t<MDL_IDENTICAL />\r\n\t</TRANSFORM>\r\n</TRANSFORM_LIST>";
            // On false the object is not added to the list, so Free releases it before it is
            // dropped.
            if (cs.GetCoorSys("WGS84", cstStr) == true)
            {
                ltCSList.Add(cs);
            }
            else cs.Free();

            CoordSys csBLH = new CoordSys();
            // This is the XML used for the WGS84ECEF key below: target ID CSE_WGS_84, with a
            // geodetic model run with forward set to false.
            cstStr = "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>\r\n<TRANSFORM_LIST \r\n\tSOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" \r\n\tSOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\" \r\n\tSOURCE_COORDINATE_SYSTEM_ZN=\"\" \r\n\tSOURCE_VERTICAL_SYSTEM_ID=\"\" \r\n\tSOURCE_VERTICAL_SYSTEM_ZN=\"\" \r\n\tTARGET_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" \r\n\tTARGET_COORDINATE_SYSTEM_ID=\"CSE_WGS_84\" \r\n\tTARGET_COORDINATE_SYSTEM_ZN=\"\" \r\n\tTARGET_VERTICAL_SYSTEM_ID=\"\" \r\n\tTARGET_VERTICAL_SYSTEM_ZN=\"\" \r\n\tLANGUAGE_ID=\"en-US\" \r\n>\r\n\t<TRANSFORM NAME=\"WGS 84\" \r\n\tselected=\"true\">\r\n\t\t<MDL_GEODETIC PAR_SEMI_MAJOR_AXIS=\"6378137\" PAR_FLATTENING=\"0.00335281066474748\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE=\"0\" forward=\"false\"/>\r\n\t</TRANSFORM>\r\n</TRANSFORM_LIST>";
            if (csBLH.GetCoorSys("WGS84", cstStr) == true)
            {
                ltCSList.Add(csBLH);
            }
            else csBLH.Free();

            CoordSys csGrid = new CoordSys();
            // Same XML as the WGS84GRID key below: a one-standard-parallel Mercator projection
            // with origin 0,0, scale factor 1 and no false easting or northing.
            cstStr = "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>\r\n<TRANSFORM_LIST \r\n\tSOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" \r\n\tSOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\" \r\n\tSOURCE_COORDINATE_SYSTEM_ZN=\"\" \r\n\tSOURCE_VERTICAL_SYSTEM_ID=\"\" \r\n\tSOURCE_VERTICAL_SYSTEM_ZN=\"\" \r\n\tTARGET_COORDINATE_SYSTEM_NAME=\"WGS 84 / World Mercator - 80° S-84° N\" \r\n\tTARGET_COORDINATE_SYSTEM_ID=\"CSP_WGS_84\" \r\n\tTARGET_COORDINATE_SYSTEM_ZN=\"ZNA_WORLD_MERCATOR_BETWEEN_80DEG_S_AND_84DEG_N\" \r\n\tTARGET_VERTICAL_SYSTEM_ID=\"\" \r\n\tTARGET_VERTICAL_SYSTEM_ZN=\"\" \r\n\tLANGUAGE_ID=\"en-US\" \r\n>\r\n\t<TRANSFORM NAME=\"World Mercator\" \r\n\tselected=\"true\">\r\n\t\t<MPR_MERCATOR_1SP PAR_FALSE_EASTING=\"0\" PAR_FALSE_NORTHING=\"0\" PAR_FLATTENING=\"0.00335281066474748\" PAR_LATITUDE_OF_NATURAL_ORIGIN=\"0\" PAR_LONGITUDE_OF_NATURAL_ORIGIN=\"0\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE=\"0\" PAR_SCALE_FACTOR_AT_NATURAL_ORIGIN=\"1\" PAR_SEMI_MAJOR_AXIS=\"6378137\" forward=\"true\"/>\r\n\t</TRANSFORM>\r\n</TRANSFORM_LIST>";
            if (csGrid.GetCoorSys("WGS84", cstStr) == true)
            {
                ltCSList.Add(csGrid);
            }
            else csGrid.Free();
          
            return ltCSList;
        }
        /// <summary>
        /// Maps an exact, case-sensitive key to a display name and one of seven inline XML
        /// definitions; no resource is read. The keys are WGS84BLH, WGS84ECEF, WGS84GRID,
        /// ITRF2014ECEF, ITRF2014BLH, NAD83_2011_ECEF and NAD83_2011_GEO.
        /// </summary>
        public static CoordSys GetBaseCoordSysFromResource(string AResName)
        {
            // Both strings stay empty when AResName matches no key, and are then passed on
            // unchanged to GetOrAddCoordSys.
            string csName = "";
            string cstStr = "";
            if (AResName == "WGS84BLH")
            {
                csName = "WGS84(BLH)";
                cstStr = "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>\r\n<TRANSFORM_LIST \r\n\tSOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" \r\n\tSOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\" \r\n\tSOURCE_COORDINATE_SYSTEM_ZN=\"\" \r\n\tSOURCE_VERTICAL_SYSTEM_ID=\"\" \r\n\tSOURCE_VERTICAL_SYSTEM_ZN=\"\" \r\n\tTARGET_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" \r\n\tTARGET_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\" \r\n\tTARGET_COORDINATE_SYSTEM_ZN=\"\" \r\n\tTARGET_VERTICAL_SYSTEM_ID=\"\" \r\n\tTARGET_VERTICAL_SYSTEM_ZN=\"\" \r\n\tLANGUAGE_ID=\"en-US\" \r\n>\r\n\t<TRANSFORM NAME=\"Identical Transformation\" \r\n\tselected=\"true\">\r\n\t\t<MDL_IDENTICAL />\r\n\t</TRANSFORM>\r\n</TRANSFORM_LIST>";
            }
            else if (AResName == "WGS84ECEF")
            {
                csName = "WGS84(ECEF)";
                cstStr = "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>\r\n<TRANSFORM_LIST \r\n\tSOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" \r\n\tSOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\" \r\n\tSOURCE_COORDINATE_SYSTEM_ZN=\"\" \r\n\tSOURCE_VERTICAL_SYSTEM_ID=\"\" \r\n\tSOURCE_VERTICAL_SYSTEM_ZN=\"\" \r\n\tTARGET_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" \r\n\tTARGET_COORDINATE_SYSTEM_ID=\"CSE_WGS_84\" \r\n\tTARGET_COORDINATE_SYSTEM_ZN=\"\" \r\n\tTARGET_VERTICAL_SYSTEM_ID=\"\" \r\n\tTARGET_VERTICAL_SYSTEM_ZN=\"\" \r\n\tLANGUAGE_ID=\"en-US\" \r\n>\r\n\t<TRANSFORM NAME=\"WGS 84\" \r\n\tselected=\"true\">\r\n\t\t<MDL_GEODETIC PAR_SEMI_MAJOR_AXIS=\"6378137\" PAR_FLATTENING=\"0.00335281066474748\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE=\"0\" forward=\"false\"/>\r\n\t</TRANSFORM>\r\n</TRANSFORM_LIST>";
            }
            else if (AResName == "WGS84GRID")
            {
                csName = "WGS84(GRID)";
                cstStr = "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>\r\n<TRANSFORM_LIST \r\n\tSOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" \r\n\tSOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\" \r\n\tSOURCE_COORDINATE_SYSTEM_ZN=\"\" \r\n\tSOURCE_VERTICAL_SYSTEM_ID=\"\" \r\n\tSOURCE_VERTICAL_SYSTEM_ZN=\"\" \r\n\tTARGET_COORDINATE_SYSTEM_NAME=\"WGS 84 / World Mercator - 80° S-84° N\" \r\n\tTARGET_COORDINATE_SYSTEM_ID=\"CSP_WGS_84\" \r\n\tTARGET_COORDINATE_SYSTEM_ZN=\"ZNA_WORLD_MERCATOR_BETWEEN_80DEG_S_AND_84DEG_N\" \r\n\tTARGET_VERTICAL_SYSTEM_ID=\"\" \r\n\tTARGET_VERTICAL_SYSTEM_ZN=\"\" \r\n\tLANGUAGE_ID=\"en-US\" \r\n>\r\n\t<TRANSFORM NAME=\"World Mercator\" \r\n\tselected=\"true\">\r\n\t\t<MPR_MERCATOR_1SP PAR_FALSE_EASTING=\"0\" PAR_FALSE_NORTHING=\"0\" PAR_FLATTENING=\"0.00335281066474748\" PAR_LATITUDE_OF_NATURAL_ORIGIN=\"0\" PAR_LONGITUDE_OF_NATURAL_ORIGIN=\"0\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE=\"0\" PAR_SCALE_FACTOR_AT_NATURAL_ORIGIN=\"1\" PAR_SEMI_MAJOR_AXIS=\"6378137\" forward=\"true\"/>\r\n\t</TRANSFORM>\r\n</TRANSFORM_LIST>";
            }
            else if (AResName == "ITRF2014ECEF")
            {
                csName = "ITRF2014";
                // Chains two steps. The first is a geodetic model run with forward false. The
                // second is a joint adapter, also run with forward false, that wraps a 7-parameter
                // position-vector step followed by an HTDP step whose source and target frame
                // values are equal. The 7-parameter values, translations, scale difference and
                // their rates at epoch 2010, repeat those in the ITRF2014BLH branch, so both
                // copies need editing together.
                cstStr = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
                    "<TRANSFORM_LIST SOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" SOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\"" +
                    " SOURCE_COORDINATE_SYSTEM_ZN=\"\" SOURCE_VERTICAL_SYSTEM_ID=\"\" SOURCE_VERTICAL_SYSTEM_ZN=\"\" TARGET_COORDINATE_SYSTEM_NAME=\"ITRF2014\"" +
                    " TARGET_COORDINATE_SYSTEM_ID=\"CSE_ITRF2014\"" +
                    " TARGET_COORDINATE_SYSTEM_ZN=\"\"" +
                    " TARGET_VERTICAL_SYSTEM_ID=\"\" TARGET_VERTICAL_SYSTEM_ZN=\"\"" +
                    " SOUTH_BOUND_LAT=\"-1.5707963267949\" NORTH_BOUND_LAT=\"1.5707963267949\" WEST_BOUND_LON=\"-3.14159265358979\"" +
                    " EAST_BOUND_LON=\"3.14159265358979\"" +
                    " EPOCH=\"0\" LANGUAGE_ID=\"en-US\" GENERATOR=\"CSTRANSLIB 2.4.7.41106\"" +
                    ">\r\n" +
                    "\t<TRANSFORM NAME=\"ITRF2008 / HTDP ITRF2014 to ITRF2008\" SOUTH_BOUND_LAT=\"-1.5707963267949\"" +
                    " NORTH_BOUND_LAT=\"1.5707963267949\" WEST_BOUND_LON=\"-3.14159265358979\" EAST_BOUND_LON=\"3.14159265358979\" selected=\"true\""+
                    ">"+
                    "<MDL_GEODETIC PAR_SEMI_MAJOR_AXIS=\"6378137\" PAR_FLATTENING=\"0.00335281066474748\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE=\"0\" forward=\"false\"/>"+
                    "<JOINT_ADAPTER forward=\"false\">"+
                    "<MDL_POSITION_VECTOR_7_PARAM_TRANSFORMATION"+
                    " PAR_FLATTENING_SOURCE=\"\" PAR_FLATTENING_TARGET=\"\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE_SOURCE=\"\""+
                    " PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE_TARGET=\"\" PAR_SCALE_DIFFERENCE=\"-2e-011\" PAR_SCALE_DIFFERENCE_EPOCH=\"2010\""+
                    " PAR_SCALE_DIFFERENCE_RATE=\"3e-011\" PAR_SEMI_MAJOR_AXIS_SOURCE=\"\" PAR_SEMI_MAJOR_AXIS_TARGET=\"\""+
                    " PAR_X_AXIS_ROTATION=\"0\" PAR_X_AXIS_ROTATION_EPOCH=\"2010\" PAR_X_AXIS_ROTATION_RATE=\"0\" PAR_X_AXIS_TRANSLATION=\"0.0016\""+
                    " PAR_X_AXIS_TRANSLATION_EPOCH=\"2010\" PAR_X_AXIS_TRANSLATION_RATE=\"0\" PAR_Y_AXIS_ROTATION=\"0\" PAR_Y_AXIS_ROTATION_EPOCH=\"2010\""+
                    " PAR_Y_AXIS_ROTATION_RATE=\"0\" PAR_Y_AXIS_TRANSLATION=\"0.0019\" PAR_Y_AXIS_TRANSLATION_EPOCH=\"2010\" PAR_Y_AXIS_TRANSLATION_RATE=\"0\""+
                    " PAR_Z_AXIS_ROTATION=\"0\" PAR_Z_AXIS_ROTATION_EPOCH=\"2010\" PAR_Z_AXIS_ROTATION_RATE=\"0\" PAR_Z_AXIS_TRANSLATION=\"0.0024\""+
                    " PAR_Z_AXIS_TRANSLATION_EPOCH=\"2010\" PAR_Z_AXIS_TRANSLATION_RATE=\"-0.0001\" forward=\"true\"/>"+
                    "<MDL_HTDP PAR_EPOCH_SOURCE=\"0\" PAR_EPOCH_TARGET=\"0\" PAR_FLATTENING_SOURCE=\"\" PAR_FLATTENING_TARGET=\"\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE_SOURCE=\"\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE_TARGET=\"\" PAR_REFERENCE_FRAME_SOURCE=\"15\" PAR_REFERENCE_FRAME_TARGET=\"15\" PAR_SEMI_MAJOR_AXIS_SOURCE=\"\" PAR_SEMI_MAJOR_AXIS_TARGET=\"\" forward=\"true\"/>"+
                    "</JOINT_ADAPTER>"+
	                "</TRANSFORM>\r\n" +
                "</TRANSFORM_LIST>";
            }
            else if (AResName == "ITRF2014BLH")
            {
                csName = "WGS84(ITRF2014)";
                // A single 7-parameter position-vector step run with forward false, with the same
                // values as in the ITRF2014ECEF chain and the same ellipsoid on both sides. The
                // list's EPOCH is 2010 here, where the other templates use 0.
                cstStr = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +

                    "<TRANSFORM_LIST SOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" SOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\"" +
                    " SOURCE_COORDINATE_SYSTEM_ZN=\"\" SOURCE_VERTICAL_SYSTEM_ID=\"\" SOURCE_VERTICAL_SYSTEM_ZN=\"\"" +
                    " TARGET_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2014)\" TARGET_COORDINATE_SYSTEM_ID=\"CSG_WGS_84_ITRF2014\"" +
                    " TARGET_COORDINATE_SYSTEM_ZN=\"\" TARGET_VERTICAL_SYSTEM_ID=\"\" TARGET_VERTICAL_SYSTEM_ZN=\"\"" +
                    " SOUTH_BOUND_LAT=\"-1.5707963267949\" NORTH_BOUND_LAT=\"1.5707963267949\" WEST_BOUND_LON=\"-3.14159265358979\"" +
                    " EAST_BOUND_LON=\"3.14159265358979\"" +
                    " EPOCH=\"2010\" LANGUAGE_ID=\"en-US\" GENERATOR=\"CSTRANSLIB 2.5.0.51015\"" +
                    ">\r\n" +
                        "\t<TRANSFORM NAME=\"ITRF2014 to ITRF2008\" SOUTH_BOUND_LAT=\"-1.5707963267949\"" +
                        " NORTH_BOUND_LAT=\"1.5707963267949\" WEST_BOUND_LON=\"-3.14159265358979\" EAST_BOUND_LON=\"3.14159265358979\" selected=\"true\"" +
                        ">" +
		                "<MDL_POSITION_VECTOR_7_PARAM_TRANSFORMATION"+
                        " PAR_FLATTENING_SOURCE=\"0.00335281066474748\" PAR_FLATTENING_TARGET=\"0.00335281066474748\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE_SOURCE=\"0\""+
                        " PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE_TARGET=\"0\" PAR_SCALE_DIFFERENCE=\"-2e-011\" PAR_SCALE_DIFFERENCE_EPOCH=\"2010\""+
                        " PAR_SCALE_DIFFERENCE_RATE=\"3e-011\" PAR_SEMI_MAJOR_AXIS_SOURCE=\"6378137\" PAR_SEMI_MAJOR_AXIS_TARGET=\"6378137\""+
                        " PAR_X_AXIS_ROTATION=\"0\" PAR_X_AXIS_ROTATION_EPOCH=\"2010\" PAR_X_AXIS_ROTATION_RATE=\"0\" PAR_X_AXIS_TRANSLATION=\"0.0016\""+
                        " PAR_X_AXIS_TRANSLATION_EPOCH=\"2010\" PAR_X_AXIS_TRANSLATION_RATE=\"0\" PAR_Y_AXIS_ROTATION=\"0\" PAR_Y_AXIS_ROTATION_EPOCH=\"2010\""+
                        " PAR_Y_AXIS_ROTATION_RATE=\"0\" PAR_Y_AXIS_TRANSLATION=\"0.0019\" PAR_Y_AXIS_TRANSLATION_EPOCH=\"2010\" PAR_Y_AXIS_TRANSLATION_RATE=\"0\""+
                        " PAR_Z_AXIS_ROTATION=\"0\" PAR_Z_AXIS_ROTATION_EPOCH=\"2010\" PAR_Z_AXIS_ROTATION_RATE=\"0\" PAR_Z_AXIS_TRANSLATION=\"0.0024\""+
                        " PAR_Z_AXIS_TRANSLATION_EPOCH=\"2010\" PAR_Z_AXIS_TRANSLATION_RATE=\"-0.0001\" forward=\"false\"/>" +
	                    "</TRANSFORM>\r\n"+
                    "</TRANSFORM_LIST>";
            }
            else if (AResName == "NAD83_2011_ECEF")
            {
                csName = "NAD83_2011(ECEF)";
                // An HTDP step from the WGS84 flattening to the NAD83 flattening, then a geodetic
                // model run with forward false on that NAD83 ellipsoid. The HTDP element and the
                // regional lat/lon bounds match the NAD83_2011_GEO branch, and the HTDP element
                // also matches the UTM template.
                cstStr = 
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
                    
                    "<TRANSFORM_LIST SOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" SOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\""+
                    " SOURCE_COORDINATE_SYSTEM_ZN=\"\" SOURCE_VERTICAL_SYSTEM_ID=\"\" SOURCE_VERTICAL_SYSTEM_ZN=\"\""+
                    " TARGET_COORDINATE_SYSTEM_NAME=\"NAD83(2011)\" TARGET_COORDINATE_SYSTEM_ID=\"CSE_NAD83_2011\""+
                    " TARGET_COORDINATE_SYSTEM_ZN=\"\""+
                    " TARGET_VERTICAL_SYSTEM_ID=\"\" TARGET_VERTICAL_SYSTEM_ZN=\"\""+
                    " SOUTH_BOUND_LAT=\"0.248709418409192\" NORTH_BOUND_LAT=\"1.45211393765928\" WEST_BOUND_LON=\"3.00196631343025\""+
                    " EAST_BOUND_LON=\"5.37561409614254\""+
                    " EPOCH=\"0\" LANGUAGE_ID=\"en-US\" GENERATOR=\"CSTRANSLIB 2.4.7.41106\""+
                    ">\r\n" +
	                    "\t<TRANSFORM NAME=\"ITRF2008 / WGS84(ITRF2008) to NAD83(2011)\" SOUTH_BOUND_LAT=\"0.248709418409192\"" +
                        " NORTH_BOUND_LAT=\"1.45211393765928\" WEST_BOUND_LON=\"3.00196631343025\" EAST_BOUND_LON=\"5.37561409614254\" selected=\"true\""+
                        ">\r\n" +
		                    "\t\t<MDL_HTDP PAR_EPOCH_SOURCE=\"0\" PAR_EPOCH_TARGET=\"0\" PAR_FLATTENING_SOURCE=\"0.00335281066474748\""+
                            " PAR_FLATTENING_TARGET=\"0.00335281068118232\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE_SOURCE=\"0\""+
                            " PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE_TARGET=\"0\" PAR_REFERENCE_FRAME_SOURCE=\"15\""+
                            " PAR_REFERENCE_FRAME_TARGET=\"1\" PAR_SEMI_MAJOR_AXIS_SOURCE=\"6378137\" PAR_SEMI_MAJOR_AXIS_TARGET=\"6378137\""+
                            " forward=\"true\"/>\r\n" +
	                    "\t\t<MDL_GEODETIC PAR_SEMI_MAJOR_AXIS=\"6378137\" PAR_FLATTENING=\"0.00335281068118232\""+
                        " PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE=\"0\" forward=\"false\"/>\r\n" +
	                    "\t</TRANSFORM>\r\n"+
                    "</TRANSFORM_LIST>";
            }
            else if (AResName == "NAD83_2011_GEO")
            {
                csName = "NAD83_2011(BLH)";
                // Only the HTDP step, with no geodetic model after it. That is the difference
                // between this geographic target (CSG_NAD83_2011) and the CSE_NAD83_2011 target of
                // the branch above.
                cstStr =
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +

                    "<TRANSFORM_LIST SOURCE_COORDINATE_SYSTEM_NAME=\"WGS84(ITRF2008)\" SOURCE_COORDINATE_SYSTEM_ID=\"CSG_WGS_84\"" +
                    " SOURCE_COORDINATE_SYSTEM_ZN=\"\" SOURCE_VERTICAL_SYSTEM_ID=\"\" SOURCE_VERTICAL_SYSTEM_ZN=\"\"" +
                    " TARGET_COORDINATE_SYSTEM_NAME=\"NAD83(2011)\" TARGET_COORDINATE_SYSTEM_ID=\"CSG_NAD83_2011\"" +
                    " TARGET_COORDINATE_SYSTEM_ZN=\"\""+
                    " TARGET_VERTICAL_SYSTEM_ID=\"\" TARGET_VERTICAL_SYSTEM_ZN=\"\""+
                    " SOUTH_BOUND_LAT=\"0.248709418409192\" NORTH_BOUND_LAT=\"1.45211393765928\" WEST_BOUND_LON=\"3.00196631343025\""+
                    " EAST_BOUND_LON=\"5.37561409614254\""+
                    " EPOCH=\"0\" LANGUAGE_ID=\"en-US\" GENERATOR=\"CSTRANSLIB 2.4.6.40416\""+
                    ">\r\n"+
	                    "\t<TRANSFORM NAME=\"HTDP WGS84(ITRF2008) to NAD83(2011)\" SOUTH_BOUND_LAT=\"0.248709418409192\""+
                        " NORTH_BOUND_LAT=\"1.45211393765928\" WEST_BOUND_LON=\"3.00196631343025\" EAST_BOUND_LON=\"5.37561409614254\" selected=\"true\""+
                        ">\r\n" +
		                    "\t\t<MDL_HTDP PAR_EPOCH_SOURCE=\"0\" PAR_EPOCH_TARGET=\"0\" PAR_FLATTENING_SOURCE=\"0.00335281066474748\""+
                            " PAR_FLATTENING_TARGET=\"0.00335281068118232\" PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE_SOURCE=\"0\""+
                            " PAR_PRIME_MERIDIAN_GREENWICH_LONGITUDE_TARGET=\"0\" PAR_REFERENCE_FRAME_SOURCE=\"15\""+
                            " PAR_REFERENCE_FRAME_TARGET=\"1\" PAR_SEMI_MAJOR_AXIS_SOURCE=\"6378137\" PAR_SEMI_MAJOR_AXIS_TARGET=\"6378137\""+
                            " forward=\"true\"/>\r\n" +
	                    "\t</TRANSFORM>\r\n" +
                    "</TRANSFORM_LIST>";
            }

            // Every branch ends here, including the unmatched one. How the XML and name become a
            // CoordSys is handled by CoordSysList.
            return CoordSysList.GetOrAddCoordSys(cstStr, csName);
        }
		/// <summary>
		/// Returns the factory's transform list from the fixed source CSG_WGS_84 to the target
		/// given by AID, AZN, AVID, AVZN and AG. The source zone and vertical fields are left
		/// empty, the language is en-US, and the epoch is AEpoch, 2010.0 unless the caller passes
		/// another value.
		/// </summary>
		public static string GetTransList(string AID, string AZN, string AVID, string AVZN, string AG, double AEpoch=2010.0)
        {
            // Any null argument returns an empty string without touching the factory. Empty
            // strings pass this check and reach fetchTransList.
            if (AID == null || AZN == null || AVID == null || AVZN == null || AG == null)
            {
                return "";
            }
            else
            {
                // The first call here may create the factory. If the geodata folder is missing,
                // GetTransFactory throws ArgumentException, and that exception reaches the caller
                // instead of an empty string.
                if (GetTransFactory()!=null)
                {
                    // A null result from fetchTransList becomes an empty string, so a normal
                    // return is always a non-null string.
                    return GetTransFactory().fetchTransList("CSG_WGS_84", "", "", "", "", AID,AZN,AVID,AVZN,AG,"en-US",AEpoch) ?? "";
                }
                else return "";
            }
        }

        /// <summary>
        /// Frees the shared factory if one exists. The field is not cleared, so a later
        /// GetTransFactory returns this same instance rather than building a new one.
        /// </summary>
        public static void FreeTranFactory()
        {
            if (TransFactory != null)
            {
                TransFactory.Free();
            }
        }
        
        /// <summary>
        /// Returns the cached factory when present. Otherwise it checks the geodata folder, builds
        /// a factory from that path and stores it for later calls.
        /// </summary>
        public static ReportsDLL.CSTransFactoryCommon GetTransFactory()
        {
            if (TransFactory != null)
            {
                return TransFactory;
            }

            // The folder is checked only when the factory is first built; once the factory exists,
            // the folder is not looked at again.
            string geoDataFolder = ReportsDLL.FilePathUtility.GetGeoDataFullPath();
            if (!Directory.Exists(geoDataFolder))
            {
                // The folder path is passed as ArgumentException's second argument, which sets
                // ParamName, so the path does not appear in Message.
                throw new ArgumentException("GeoData folder not exists ", geoDataFolder);
            }

            if (TransFactory == null)
            {
                TransFactory = new ReportsDLL.CSTransFactoryCommon(geoDataFolder);
            }
            
            return TransFactory;
        }
    }
}
