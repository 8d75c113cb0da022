/*
 * Keeps a process-wide cache of coordinate systems in three parallel lists, where one index holds
 * a system, its display label and its datum code. FillKeyAndValues loads them once, from a
 * database file or the base set. GetOrAddCoordSys finds systems by datum and appends newly loaded
 * ones. Free releases them all and empties the lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace CSTransform
{
    class CoordSysList
    {
        /// <summary>
        /// The three lists share indexes, so they must always be appended and cleared together.
        /// </summary>
        private static List<string> FavoritesKeys = new();
        private static List<string> FavoritesValues = new();
        private static List<CoordSys> Favorites = new();
        public static string FavoritesValueSelected = "";

        private static void AddCStoFavorites(CoordSys cs)
        {
            Favorites.Add(cs);
            FavoritesValues.Add(cs.Name + "(" + CoordSys.GetCSTypeByID((int)(cs.Type)) + ")");
            FavoritesKeys.Add(cs.Datum);
        }

        /// <summary>
        /// Заполняем выпадающие списки из файла БД или из типовых при первом запуске(если нет файла БД)
        /// </summary>
        /// <param name="AFileDB">если пусто то берем базовый файл данных</param>
        public static void FillKeyAndValues(string AFileDB)
        {
            // Filling is skipped once any entry exists. A system added by GetOrAddCoordSys before
            // the first fill therefore blocks loading until Free is called.
            if (FavoritesKeys.Count > 0) 
                return;
            FavoritesKeys.Clear();
            FavoritesValues.Clear();
            Favorites.Clear();
            if (!File.Exists(AFileDB))
            {
                foreach (CoordSys cs in CoordSysBasic.GetBaseCoordSys())
                {
                    AddCStoFavorites(cs);
                }
                // The name NoSetFavValSel fills the lists but keeps the current selection.
                if (FavoritesKeys.Count > 0 & AFileDB != "NoSetFavValSel")
                    FavoritesValueSelected = FavoritesKeys.First();
                return;
            }
            foreach (CoordSys cs in CoordSysJCS.GetCoordSys(AFileDB))
            {
                AddCStoFavorites(cs);
            }
            if (FavoritesKeys.Count > 0 & AFileDB != "NoSetFavValSel")
            {
                FavoritesValueSelected = FavoritesKeys.First();
            }
        }

        public static string[] GetFavoritesKeys()
        {
            return FavoritesKeys.ToArray();
        }

        public static string[] GetFavoritesValues()
        {
            return FavoritesValues.ToArray();
        }

        public static CoordSys GetOrAddCoordSys(string ADatum, string AName = "")
        {
            if (AName == null) AName = string.Empty;
            if (ADatum == "")
                return null;
            // Lookup uses the datum only, and AName matters just for loading.
            int ind = FavoritesKeys.IndexOf(ADatum);
            if (ind > -1)
                return Favorites[ind];
            CoordSys newCS = new();
            if (newCS.GetCoorSys(AName, ADatum))
            {
                AddCStoFavorites(newCS);
                return newCS;
            }
            // A failed system is released and not cached, so a later call with the same datum
            // tries again.
            newCS.Free();
            return null;
        }

        public static void Free()
        {
            foreach (CoordSys cs in Favorites)
            {
                cs.Free();
            }
            FavoritesKeys.Clear();
            FavoritesValues.Clear();
            Favorites.Clear();
        }
    }
}
