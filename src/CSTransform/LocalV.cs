/*
 * Holds one process-wide boolean flag, false by default, read and written through the static CSTF
 * property.
 */
using ReportsDLL;
using CSTransform;

namespace CSTransform
{       
	class LocalVars 
	{
  
        private static bool CSTransFactory = false;
    
        public static bool CSTF
        {
            get { return CSTransFactory; }
            set { CSTransFactory = value; }  
        }
             
    }
}
