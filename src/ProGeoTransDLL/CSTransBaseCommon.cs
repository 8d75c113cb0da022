/*
 * Wraps one native transformation object that a CSTransFactoryCommon builds from an initialization
 * string, and keeps its handle in Transformation. The constructor strips non-ASCII characters from
 * the string before the factory builds the object. IsCreated reports whether a handle came back,
 * forward and forward_t run the native forward transform, and Free releases the handle, so Free
 * has to be the last call.
 */
using System;
using System.Linq;
using System.Text;

namespace ReportsDLL
{
    using static ProGeoTrans;
    internal class CSTransBaseCommon
    {
        static string ASCIIEncodeAngle(string initStr)
        {
            // The degree sign is removed first, then every other non-ASCII character is dropped,
            // because each byte of its UTF-8 encoding is above 127. For example, "55°30′N" becomes
            // "5530N".
            return Encoding.ASCII.GetString(
                        Encoding.UTF8.GetBytes(initStr.Replace("\u00B0", ""))
                        .Where(b => b <= 127)
                        .ToArray());
        }
        private ProGeoTransBasePtr Transformation;

        public CSTransBaseCommon(CSTransFactoryCommon Trans, string initString)
        { 
            Transformation.Handle = Trans.createTransBase(ASCIIEncodeAngle(initString));
        }

        public bool IsCreated()
        {
            return Transformation.Handle != IntPtr.Zero;
        }

        public void Free()
        {
            pro_geo_trans_base_free(Transformation.Handle);
        }
        public bool forward(double xIn, double yIn, double zIn,
                                out double xOut, out double yOut, out double zOut)
        {
            // The time input is fixed at 0, and the time output is thrown away.
            double tIn = 0.0;
            double tOut;

            return this.forward_t(xIn, yIn, zIn, ref tIn, out xOut, out yOut, out zOut, out tOut);
        }

        public bool forward_t(double xIn, double yIn, double zIn,
                        ref double tIn,
                        out double xOut, out double yOut, out double zOut,
                        out double tOut)
        {

            bool ret = pro_geo_trans_base_forward(this.Transformation.Handle,
                                                xIn, yIn, zIn, ref tIn,
                                                out xOut, out yOut, out zOut, out tOut) == 0;

            // A nonzero native status turns the three coordinates into NaN, so callers that ignore
            // the return value still see the failure in the values; tOut keeps whatever the native
            // call wrote.
            if (!ret)
            {
                xOut = double.NaN;
                yOut = double.NaN;
                zOut = double.NaN;
            }

            return ret;
        }
    }
}
