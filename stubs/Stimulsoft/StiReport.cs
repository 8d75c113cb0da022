// Stand-in for Stimulsoft Reports (Stimulsoft.Report): only the members that report calls.
// A template is plain text; rendering expands each {expression} (see README: the engine stand-in).
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Export;

namespace Stimulsoft.Report
{
    public enum StiExportFormat { Text, Csv, Html, Pdf, Word2007, Excel2007, Ods, Odt, ImageJpeg }

    public class StiGlobalizationManager
    {
        public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;
    }

    public class StiReport
    {
        private static readonly Regex Expression = new Regex(@"\{([^{}]*)\}");
        private static readonly Regex ColumnRef = new Regex(@"(?<![\w""])([A-Za-z_]\w*)\.[A-Za-z_]\w*");

        private string template = "";

        public StiDictionary Dictionary { get; } = new StiDictionary();
        public StiGlobalizationManager GlobalizationManager { get; } = new StiGlobalizationManager();
        public List<StiReport> SubReports { get; } = new List<StiReport>();
        public string RenderedText { get; private set; } = "";

        public void Load(string path)
        {
            // Reads the template as plain text, unlike Stimulsoft, which loads a report definition
            // file.
            template = File.ReadAllText(path);
        }

        public void RegData(string name, DataSet dataSet)
        {
            Dictionary.Databases[name] = dataSet;
        }

        /// <summary>
        /// Does nothing here, unlike Stimulsoft, which compiles the report into code before
        /// rendering.
        /// </summary>
        public void Compile() { }

        // For viewing: renders and shows the text
        public void Render()
        {
            Render(false);
            // Prints the rendered text to the console, unlike Stimulsoft, whose Render only builds
            // the rendered pages.
            Console.Write(RenderedText);
        }

        /// <summary>
        /// The showProgress argument is ignored here, unlike Stimulsoft, where it controls the
        /// progress display.
        /// </summary>
        public void Render(bool showProgress)
        {
            List<string> lines = new List<string>();
            foreach (string line in template.Split('\n'))
            {
                DataTable table = ColumnRef.Matches(string.Join(" ", Expression.Matches(line).Select(m => m.Groups[1].Value)))
                    .Select(m => FindTable(m.Groups[1].Value)).FirstOrDefault(t => t != null);
                if (table == null)
                    lines.Add(RenderLine(line, null));
                else
                    foreach (DataRow row in table.Rows)
                        lines.Add(RenderLine(line, row));
            }
            foreach (StiReport subReport in SubReports)
            {
                subReport.Render(false);
                lines.Add(subReport.RenderedText);
            }
            RenderedText = string.Join("\n", lines);
        }

        public void ExportDocument(StiExportFormat format, string fileName, StiPageRangeExportSettings settings)
        {
            // Writes the rendered text whatever the format, using only the encoding of text
            // settings, unlike Stimulsoft, which produces a file in the requested format with all
            // the given settings.
            Encoding encoding = (settings as StiTxtExportSettings)?.Encoding ?? new UTF8Encoding(false);
            File.WriteAllText(fileName, RenderedText, encoding);
        }

        private string RenderLine(string line, DataRow row)
        {
            return Expression.Replace(line, m =>
            {
                int pos = 0;
                object value = Evaluate(m.Groups[1].Value, ref pos, row);
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            });
        }

        private object Evaluate(string s, ref int pos, DataRow row)
        {
            SkipSpaces(s, ref pos);
            int start = pos;
            if (s[pos] == '"')
            {
                int end = s.IndexOf('"', pos + 1);
                pos = end + 1;
                return s.Substring(start + 1, end - start - 1);
            }
            while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || "_.-+".Contains(s[pos])))
                pos++;
            string word = s.Substring(start, pos - start);
            SkipSpaces(s, ref pos);
            if (word.Length > 0 && (char.IsDigit(word[0]) || word[0] == '-' || word[0] == '+'))
                return double.Parse(word, CultureInfo.InvariantCulture);
            if (pos < s.Length && s[pos] == '(')
            {
                List<object> args = new List<object>();
                pos++;
                SkipSpaces(s, ref pos);
                while (s[pos] != ')')
                {
                    args.Add(Evaluate(s, ref pos, row));
                    if (s[pos] == ',')
                        pos++;
                }
                pos++;
                SkipSpaces(s, ref pos);
                return Call(word, args.ToArray());
            }
            if (word == "this")
                return this;
            int dot = word.IndexOf('.');
            if (dot > 0)
            {
                DataTable table = FindTable(word.Substring(0, dot)) ?? throw new Exception("Unknown data source: " + word);
                DataRow current = row != null && row.Table == table ? row : table.Rows.Count > 0 ? table.Rows[0] : null;
                object value = current?[word.Substring(dot + 1)];
                return value == null || value == DBNull.Value ? "" : value;
            }
            StiVariable variable = Dictionary.Variables[word] ?? throw new Exception("Unknown variable: " + word);
            return variable.GetValue();
        }

        private DataTable FindTable(string name)
        {
            return Dictionary.Databases.Values.Select(dataSet => dataSet.Tables[name]).FirstOrDefault(t => t != null);
        }

        private static void SkipSpaces(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
                pos++;
        }

        // As compiled report code would: the public static method of the registered type whose parameter count matches
        private static object Call(string name, object[] args)
        {
            Type type = StiFunctions.GetFunctionType(name) ?? throw new Exception("Unknown function: " + name);
            IEnumerable<MethodInfo> methods = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Where(m => m.Name == name && m.GetParameters().Length == args.Length)
                .OrderByDescending(m => m.GetParameters().Zip(args, (p, a) => p.ParameterType.IsInstanceOfType(a)).Count(same => same));
            foreach (MethodInfo method in methods)
            {
                object[] converted;
                try
                {
                    converted = method.GetParameters().Zip(args, (p, a) => p.ParameterType.IsInstanceOfType(a) ? a
                        : Convert.ChangeType(a, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException)
                {
                    continue;
                }
                return method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, converted, null);
            }
            throw new Exception("No function " + name + " takes these " + args.Length + " arguments");
        }
    }
}
