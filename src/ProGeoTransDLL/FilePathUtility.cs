using System;
using System.IO;

namespace ReportsDLL
{
    public class FilePathUtility
    {
        /// <summary>
        /// These are mutable statics: changing them redirects every path getter below from then on.
        /// </summary>
        public static string GeoDataFolder = @"GeoData";
        public static string CoordinateSystemDB = "progeocsdb.db3";

        /// <summary>
        /// Returns full file name of location of GeoData folder
        /// </summary>
        /// <returns>full file name of location of GeoData folder</returns>
        public static string GetGeoDataFullPath()
        {
            // The result ends with a separator, e.g. base "/app/" gives "/app/GeoData/".
            // CSTransFactoryCommon trims it before native init.
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GeoDataFolder)) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Returns full file name of DB3
        /// </summary>
        /// <returns>full file name of DB3</returns>
        public static string GetCoordinateSystemDBFullFileName()
        {
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GeoDataFolder, CoordinateSystemDB));
        }

        /// <summary>
        /// Returns full file name for the location of the Localization folder
        /// </summary>
        /// <returns>full file name of the Localization folder.</returns>
        public static string GetLocalizationPath()
        {
            // Unlike the GeoData paths, this is not normalized through GetFullPath, but it still
            // ends with a separator.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localization") + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Returns full file name for location of the Templates folder containing TRF Reports
        /// </summary>
        /// <returns>full file name of ../Templates</returns>
        public static string GetTemplateFolder()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");
        }

        /// <summary>
        /// Returns the full file name of a report template in the Templates folder
        /// </summary>
        public static string GetTemplateReportFileName(string ARepName)
        {
            // A rooted ARepName makes Path.Combine return it unchanged, ignoring the Templates
            // folder.
            return Path.Combine(GetTemplateFolder(), ARepName);
        }

        /// <summary>
        /// Copies a temporary file to its destination and deletes the temporary file
        /// </summary>
        public static void CopyAndDeleteTempFile(string ATFN, string AFN)
        {
            // An existing destination is overwritten. If the copy throws, the temporary file is
            // kept.
            File.Copy(ATFN, AFN, true);
            if (File.Exists(ATFN))
            {
                File.Delete(ATFN);
            }
        }
    }
}
