// Stand-in for Stimulsoft Reports (Stimulsoft.Base): only the members that report calls.
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stimulsoft.Base
{
    public static class StiFontCollection
    {
        // The names of the font files handed to the engine
        public static List<string> FontFiles { get; } = new List<string>();

        public static void AddFontFile(string fileName)
        {
            FontFiles.Add(fileName);
        }
    }

    public static class StiJsonToDataSetConverter
    {
        // A JSON object of arrays: one DataTable for each array, one column for each member of its objects
        public static DataSet GetDataSetFromFile(string path)
        {
            DataSet dataSet = new DataSet();
            JObject root = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            foreach (JProperty array in root.Properties().Where(p => p.Value is JArray))
            {
                DataTable table = dataSet.Tables.Add(array.Name);
                foreach (JObject item in array.Value.OfType<JObject>())
                {
                    DataRow row = table.NewRow();
                    foreach (JProperty field in item.Properties())
                    {
                        if (!table.Columns.Contains(field.Name))
                            table.Columns.Add(field.Name, typeof(object));
                        row[field.Name] = field.Value is JValue value ? value.Value ?? DBNull.Value : field.Value.ToString();
                    }
                    table.Rows.Add(row);
                }
            }
            return dataSet;
        }
    }
}
