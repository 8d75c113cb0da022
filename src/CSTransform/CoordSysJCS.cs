/*
 * Loads coordinate systems from an XML file deserialized into JCS.Document and returns those that
 * initialize. Root-level entries come first, then each folder depth-first through the recursive
 * AddCSFolderToList, with a folder's own entries ahead of its subfolders. Each entry becomes a
 * CoordSys through GetCoorSys, with datum XML from GetDatum, and entries that fail are freed and
 * left out.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using JCS;

namespace CSTransform
{
    class CoordSysJCS
    {

        private static void AddCSFolderToList(List<CoordSys> res, JCS.FolderType Folder)
        {
            if (Folder.CoordSys != null)
            {
                foreach (JCS.CoordSys CS in Folder.CoordSys)
                {
                    CoordSys NewCS = new CoordSys();

                    if ((NewCS.GetCoorSys(CS.name, GetDatum(CS.datum))))
                        res.Add(NewCS);
                    else
                        NewCS.Free();
                }

            }
            if (Folder.Folder != null)
            {
                foreach (JCS.FolderType Sub in Folder.Folder)
                    AddCSFolderToList(res, Sub);
            }
        }


        public static List<CoordSys> GetCoordSys(string JCSFN)
        {
            List<CoordSys> res = new List<CoordSys>();

            using StreamReader reader = new StreamReader(JCSFN);
            XmlSerializer serializer = new XmlSerializer(typeof(JCS.Document));

            JCS.Document Doc = (JCS.Document)serializer.Deserialize(reader);

            if (Doc == null)
                return res;

            CoordinateSystems coordsys = Doc.CoordinateSystems;

            if (coordsys.CoordSys != null)
            {
                foreach (JCS.CoordSys CS in coordsys.CoordSys)
                {
                    CoordSys NewCS = new CoordSys();

                    if ((NewCS.GetCoorSys(CS.name, GetDatum(CS.datum))))
                        res.Add(NewCS);
                    else
                        NewCS.Free();
                }

            }
            if (coordsys.Folder != null)
            {
                foreach (JCS.FolderType Folder in coordsys.Folder)
                    AddCSFolderToList(res, Folder);
            }

            reader.Close();
            return res;
        }
 

        /// <summary>
        /// Returns the first item whose runtime type's simple name equals ClassName, or null.
        /// </summary>
        public static object GetObjectByClassName(object[] Items, string ClassName)
        {
            object Result = null;
            foreach (object item in Items)
            {
                if (item.GetType().Name == ClassName)
                    return item;
            }   
            return Result;
        }


        public static string GetDatum(object datum)
        {      
            // datum must hold an XmlNode array. Only the first node is examined: its parent's
            // inner XML, the whole datum content, is returned, or an empty string when the array
            // is empty or that node has no parent.
            XmlNode[] Datum = (System.Xml.XmlNode[])datum;
            foreach (System.Xml.XmlNode Val in Datum)
            {
                if(Val.ParentNode != null)
                    return Val.ParentNode.InnerXml;
                else 
                    return "";
            }
            return "";
        }

    }
}
