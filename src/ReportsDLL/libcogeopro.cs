/*
 * Declares the P/Invoke entry points of the native libcogeopro.so library. These cover a
 * transformation context, per-transformation handles with forward and inverse point transforms,
 * datum and ellipsoid lookup from XML, and geodesic problems, lines and polygon areas on an
 * ellipsoid. Native objects cross the boundary only as IntPtr handles, so managed code never owns
 * their memory, and callers must pair each init or lookup with its free call. Every import uses
 * StdCall, most string parameters marshal as UTF-8, and PtrToStringUTF8 turns returned text
 * pointers into managed strings.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ReportsDLL
{
    public static class ProGeoTrans
    {
        /// <summary>
        /// Every import shares this name, so renaming or moving the native library means changing
        /// only this constant.
        /// </summary>
        const string DllName = "libcogeopro.so";
        /// <summary>
        /// These are bit values that can be combined with |. GEOD_ARCMODE is bit 0 (value 1) and
        /// GEOD_LONG_UNROLL is bit 15 (value 32768), and both must be cast to uint before being
        /// passed as a flags argument.
        /// </summary>
        [Flags]
        public enum ProGeodesicFlags : uint
        {
            GEOD_NOFLAGS = 0,
            GEOD_ARCMODE = 1 << 0,
            GEOD_LONG_UNROLL = 1 << 15
        };
        /// <summary>
        /// Each member has its own bit from 7 to 14, plus some of the low bits 0–4, which several
        /// members share.
        /// </summary>
        public enum ProGeodesicMask : uint
        {
            GEOD_NONE = 0U,
            GEOD_LATITUDE = 1U << 7,
            GEOD_LONGITUDE = (1U << 8) | (1U << 3),
            GEOD_AZIMUTH = 1U << 9,
            /// <summary>
            /// DISTANCE, DISTANCE_IN, REDUCEDLENGTH and GEODESICSCALE all include bit 0. For
            /// example, DISTANCE is 1024 | 1 = 1025, so testing for a member means comparing (value
            /// &amp; mask) with the whole mask rather than with zero.
            /// </summary>
            GEOD_DISTANCE = (1U << 10) | (1U << 0),
            GEOD_DISTANCE_IN = (1U << 11) | (1U << 0) | (1U << 1),
            GEOD_REDUCEDLENGTH = (1U << 12) | (1U << 0) | (1U << 2),
            GEOD_GEODESICSCALE = (1U << 13) | (1U << 0) | (1U << 2),
            GEOD_AREA = (1U << 14) | (1U << 4),
            /// <summary>
            /// 0x7F80 | 0x1F = 0x7F9F sets bits 7–14 and 0–4, so every other member is contained in
            /// GEOD_ALL.
            /// </summary>
            GEOD_ALL = 0x7F80U | 0x1FU
        };
        /// <summary>
        /// This one-field sequential struct holds the context handle. A default instance has Handle
        /// = IntPtr.Zero until it is assigned.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ProGeoTransPtr
        {
            public IntPtr Handle;
        };
        /// <summary>
        /// The returned handle is the pgt argument of the calls below and is released with
        /// pro_geo_trans_free.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geo_trans_init([MarshalAs(UnmanagedType.LPUTF8Str)] string path); // "UTF-8 const char* - Pointer to UTF-8 character data"

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geo_trans_free(IntPtr pgt);

        /// <summary>
        /// Each of these four returns an unmanaged pointer. Declaring the return as IntPtr stops
        /// the marshaller from freeing that memory, so converting or releasing it is up to the
        /// caller.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geo_trans_bin_data_path(IntPtr pgt);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geo_trans_progeocsdb_path(IntPtr pgt);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geo_trans_progeopoly_path(IntPtr pgt);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geo_trans_progeospat_path(IntPtr pgt);

        /// <summary>
        /// Takes the context plus a vertical system id, its zone and a language id, and returns a
        /// raw pointer, just as pro_geo_trans_fetch_trans_list does.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geo_trans_fetch_geoids(IntPtr pgt, [MarshalAs(UnmanagedType.LPUTF8Str)] string vertical_system_id, [MarshalAs(UnmanagedType.LPUTF8Str)] string vertical_system_zn, [MarshalAs(UnmanagedType.LPUTF8Str)] string language_id);

        /// <summary>
        /// The eleven UTF-8 strings come in this order: source CS id and zone, source vertical
        /// system id and zone, source geoid, the same five for the target, then the language,
        /// followed by epoch. A null string is passed as a null pointer, and CSTransFactoryCommon
        /// reads the result with PtrToStringUTF8.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geo_trans_fetch_trans_list(
                            IntPtr pgt,
                            [MarshalAs(UnmanagedType.LPUTF8Str)] string src_cs_id,
                            [MarshalAs(UnmanagedType.LPUTF8Str)] string src_cs_zn,
                            [MarshalAs(UnmanagedType.LPUTF8Str)] string src_vs_id,
                            [MarshalAs(UnmanagedType.LPUTF8Str)] string src_vs_zn,
                            [MarshalAs(UnmanagedType.LPUTF8Str)] string src_geoid_id,
                            [MarshalAs(UnmanagedType.LPUTF8Str)] string tgt_cs_id,
                            [MarshalAs(UnmanagedType.LPUTF8Str)] string tgt_cs_zn,
                            [MarshalAs(UnmanagedType.LPUTF8Str)] string tgt_vs_id,
                            [MarshalAs(UnmanagedType.LPUTF8Str)] string tgt_vs_zn,
                            [MarshalAs(UnmanagedType.LPUTF8Str)] string tgt_geoid_id,
                            [MarshalAs(UnmanagedType.LPUTF8Str)] string lang_id,
                            double epoch);
        /// <summary>
        /// The same single-handle layout as ProGeoTransPtr, used for one transformation, as in
        /// CSTransBaseCommon.Transformation.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ProGeoTransBasePtr
        {
            public IntPtr Handle;
        };

        /// <summary>
        /// Builds a transformation on context pgt from an XML string. Both CSTransBaseCommon and
        /// Get_scale_factors_and_convergence reach this call through createTransBase.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geo_trans_base_init(IntPtr pgt, [MarshalAs(UnmanagedType.LPUTF8Str)] string xml); // "UTF-8 const char* - Pointer to UTF-8 character data"

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geo_trans_base_free(IntPtr pgtb);

        /// <summary>
        /// tIn is passed by address because it is ref. Both managed callers treat the int status as
        /// success only when it is 0.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int pro_geo_trans_base_forward(IntPtr pgtb,
                            double xIn, double yIn, double zIn, ref double tIn,
                            out double xOut, out double yOut, out double zOut, out double tOut);

        /// <summary>
        /// The argument layout matches forward. The factory reads xOut and yOut as latitude and
        /// longitude in radians, and discards zOut and tOut.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int pro_geo_trans_base_inverse(IntPtr pgtb,
                                double xIn, double yIn, double zIn, ref double tIn,
                                out double xOut, out double yOut, out double zOut, out double tOut);

        /// <summary>
        /// Takes only the transformation handle and returns an enum value, not an int status.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern ProTimeAffinityEnum pro_geo_trans_base_time_affinity(IntPtr pgtb);

        /// <summary>
        /// Takes an ellipsoid handle, such as the one from pro_geo_datum_info_ellipsoid. Because
        /// the function returns void, results come back only through the out parameters.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geodesic_direct(
                                    IntPtr ell,
                                    double lat1, double lon1, double azi1, double s12,
                                    out double plat2, out double plon2, out double pazi2);

        /// <summary>
        /// flags is a uint, so ProGeodesicFlags values need a cast. The eight out values are
        /// written in the listed order, after the double return value is produced.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern double pro_geodesic_gendirect(
                                    IntPtr ell,
                                    double lat1, double lon1, double azi1,
                                    uint flags, double s12_a12,
                                    out double plat2, out double plon2, out double pazi2,
                                    out double ps12, out double pm12, out double pM12, out double pM21, out double pS12);

        /// <summary>
        /// The factory calls this with latitudes and longitudes in degrees, and reads ps12 as the
        /// distance and pazi1 as the azimuth at the first point.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geodesic_inverse(
                                    IntPtr ell,
                                    double lat1, double lon1, double lat2, double lon2,
                                    out double ps12, out double pazi1, out double pazi2);

        /// <summary>
        /// Same inputs as pro_geodesic_inverse with four extra out values. StdCall passes the
        /// arguments by position, so their order has to match the native declaration exactly.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern double pro_geodesic_geninverse(
                                    IntPtr ell,
                                    double lat1, double lon1, double lat2, double lon2,
                                    out double ps12, out double pazi1, out double pazi2,
                                    out double pm12, out double pM12, out double pM21, out double pS12);

        /// <summary>
        /// caps is a uint, so ProGeodesicMask values need a cast. The returned IntPtr is the l
        /// argument taken by the getters and the position calls.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geodesicline_init
                            (IntPtr ell,
                            double lat1, double lon1,
                            double azi1,
                            uint caps);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geodesicline_free(IntPtr l);

        /// <summary>
        /// Each getter takes the line handle and returns a single double without modifying anything
        /// through out parameters.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern double pro_geodesicline_get_starting_latitude(IntPtr l);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern double pro_geodesicline_get_starting_longitude(IntPtr l);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern double pro_geodesicline_get_starting_azimuth(IntPtr l);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern double pro_geodesicline_get_equatorial_radius(IntPtr l);
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern double pro_geodesicline_get_flattening(IntPtr l);
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern double pro_geodesicline_get_sine_of_starting_azimuth(IntPtr l);
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern double pro_geodesicline_get_cosine_of_starting_azimuth(IntPtr l);
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern double pro_geodesicline_get_arc_length_to_reference_point(IntPtr l);
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern double pro_geodesicline_get_distance_to_reference_point(IntPtr l);

        /// <summary>
        /// Builds a line handle from a start point, an azimuth and s12, with caps as a uint.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geodesic_directline(
                                    IntPtr ell,
                                    double lat1, double lon1, double azi1, double s12,
                                    uint caps);

        /// <summary>
        /// Like pro_geodesic_directline, except that the uint flags value decides how s12_a12 is
        /// passed through to native code.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geodesic_gendirectline(
                                    IntPtr ell,
                                    double lat1, double lon1, double azi1,
                                    uint flags, double s12_a12,
                                    uint caps);
        /// <summary>
        /// Builds a line handle from two end points instead of a start azimuth.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geodesic_inverseline(
                                    IntPtr ell,
                                    double lat1, double lon1, double lat2, double lon2,
                                    uint caps);

        /// <summary>
        /// Given line handle l and s12, fills a point and an azimuth through the out parameters.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geodesic_position(
                                    IntPtr l,
                                    double s12,
                                    out double plat2, out double plon2, out double pazi2);

        /// <summary>
        /// The flagged form of pro_geodesic_position, returning a double plus eight out values in
        /// the listed order.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern double pro_geodesic_genposition(
                                    IntPtr l,
                                    uint flags,
                                    double s12_a12,
                                    out double plat2, out double plon2, out double pazi2,
                                    out double ps12, out double pm12, out double pM12, out double pM21, out double pS12);

        /// <summary>
        /// Changes a value stored on line l; nothing is returned.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geodesic_setdistance(IntPtr l, double s13);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geodesic_gensetdistance(IntPtr l, uint flags, double s13_a13);

        /// <summary>
        /// polylinep is an int, so a boolean is given as 1 or 0. The returned IntPtr is the p
        /// argument of the polygon calls below.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geodesic_polygon_init(int polylinep);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geodesic_polygon_free(IntPtr p);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geodesic_polygon_clear(IntPtr p);

        /// <summary>
        /// Every polygon call after init takes the ellipsoid handle first and the polygon handle
        /// second. Because both are IntPtr, swapping them still compiles.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geodesic_polygon_addpoint(IntPtr ell, IntPtr p, double lat, double lon);
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geodesic_polygon_addedge(IntPtr ell, IntPtr p, double azi, double s);
        /// <summary>
        /// reverse and sign are ints, so true and false have to be passed as 1 and 0. The two
        /// results arrive in pA and pP alongside the uint return.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern uint pro_geodesic_polygon_compute(IntPtr ell, IntPtr p, int reverse, int sign, out double pA, out double pP);
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern uint pro_geodesic_polygon_testpoint(IntPtr ell, IntPtr p, double lat, double lon, int reverse, int sign, out double pA, out double pP);
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern uint pro_geodesic_polygon_testedge(IntPtr ell, IntPtr p, double azi, double s, int reverse, int sign, out double pA, out double pP);
        /// <summary>
        /// [In] copies the arrays to native code without copying them back. n is the count native
        /// code is given, so it must not exceed the length of either array.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geodesic_polygonarea(IntPtr ell, [In] double[] lats, [In] double[] lons, int n, out double pA, out double pP);


        /// <summary>
        /// PRO_SOURCE is 0 and PRO_TARGET is 1. Every call in CSTransFactoryCommon asks for
        /// PRO_TARGET.
        /// </summary>
        [Flags]
        public enum ProEndPointEnum { PRO_SOURCE, PRO_TARGET };
        /// <summary>
        /// Unlike the other string imports this one uses LPStr. Both factory methods pass it the
        /// caller's xml string unchanged.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geo_datum_info_init([MarshalAs(UnmanagedType.LPStr)] string xml);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_geo_datum_info_free(IntPtr di);

        /// <summary>
        /// Returns an ellipsoid handle for the chosen end. The factory frees it with
        /// pro_ellipsoid_free before freeing the datum info that produced it.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr pro_geo_datum_info_ellipsoid(IntPtr di, ProEndPointEnum s);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void pro_ellipsoid_free(IntPtr ell);

        // If the incoming IntPtr from DLL is null, return null string
        public static string? PtrToStringUTF8(IntPtr ptr)
        {
            // Marshal.PtrToStringUTF8 reads up to the first zero byte and builds a new managed
            // string, leaving the native memory untouched.
            if (ptr == IntPtr.Zero)
            {
                return null;
            }

            return Marshal.PtrToStringUTF8(ptr);
        }
    }
}
