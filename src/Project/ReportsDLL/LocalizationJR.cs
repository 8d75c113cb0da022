/*
 * Sets a report's culture and loads translated texts from a per-language JSON file into the *_lang
 * static fields of the classes in TextHolders, while Free copies the English base fields back. A
 * JSON property named typeName sets typeName_lang on every holder that declares it, and names
 * matching no field are skipped.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CoordShow;
using CSTransform;
using Newtonsoft.Json.Linq;
using ReportsDLL;
using TimeFunc;

namespace LocalizationJR
{
    // Локализация отчетов: культура отчета и тексты *_lang из Localization/<lang>.json
    public class Localization
    {
        // Классы, тексты которых переводятся
        internal static readonly Type[] TextHolders = { typeof(CoordSys), typeof(TRGetStringByTypeFormat), typeof(ReportTime) };

        public static void setLocalization(Stimulsoft.Report.StiReport report, string lang)
        {
            if (string.IsNullOrEmpty(lang))
                lang = "en-US";
            report.GlobalizationManager.Culture = new CultureInfo(lang);
            string langFile = Path.Combine(FilePathUtility.GetLocalizationPath(), lang + ".json");
            // A missing file keeps the texts of the previous language rather than English; Free
            // resets them.
            if (!File.Exists(langFile))
                return;
            foreach (JProperty text in JObject.Parse(File.ReadAllText(langFile)).Properties())
                foreach (Type holder in TextHolders)
                {
                    FieldInfo field = holder.GetField(text.Name + "_lang", BindingFlags.Public | BindingFlags.Static);
                    // The JSON value is converted to the field's own type, so an array fills a
                    // string[] field and a string fills a string field.
                    field?.SetValue(null, text.Value.ToObject(field.FieldType));
                }
        }
    }

    public class LocalizationFunc
    {
        // Вернуть английские тексты
        public static void Free()
        {
            foreach (Type holder in Localization.TextHolders)
                foreach (FieldInfo field in holder.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.Name.EndsWith("_lang")))
                    field.SetValue(null, holder.GetField(field.Name.Substring(0, field.Name.Length - 5)).GetValue(null));
        }
    }
}
