/*
 * Parses the command line of the report program and hands it to one of the IJReports methods,
 * using their result as the exit code. The first argument picks the mode: /TEST needs seven
 * arguments, /NGS and /NGSECS take data and export lists, and any other first argument is a
 * template path, with optional defaults starting at the fourth argument. Too few arguments print
 * Usage and give 1, and any exception is printed and logged and gives 2.
 */
using System;
using System.IO;
using static ReportsDLL.ReportAdds;

namespace ReportsDLL
{
    // Командная строка программы report над IJReports
    public class MSConsoleMain
    {
        public const string Usage =
            "report <template> <json[;json...]> <export[;export...] | /D | /R> [defaults]\n" +
            "report /NGS <json[;json...]> <export[;export...] | /D | /R> [defaults]\n" +
            "report /NGSECS <json[;json...]> <export[;export...] | /D | /R> [defaults]\n" +
            "report /TEST <template> <json> <JCS file> <reptype> <lang> <export>\n" +
            "defaults: a JSON file of TRReportDefaultVars, or JCS [UnitType [TimeType [AngleType [AngleRound [LengthRound]]]]]";

        // Код завершения: результат вызова (0; 3 нет шаблона; 4 списки разной длины), 1 - мало параметров, 2 - исключение
        public static int ConsoleMain(IJReports AReports, string[] args)
        {
            int res = 1;
            // Compared upper-cased, so /test and /ngs are accepted too.
            string form = args.Length > 0 ? args[0].ToUpper() : "";
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(JReports.LogFileName));
                // A non-numeric reptype makes int.Parse throw, which ends in exit code 2.
                if (args.Length >= 7 && form == "/TEST")
                    res = AReports.TestExport(args[1], args[2], args[3], int.Parse(args[4]), args[5], args[6]);
                else if (args.Length >= 3 && form != "/TEST")
                {
                    TRReportDefaultVars ADV = new TRReportDefaultVars("");
                    JReports.ReadDefVars(args, 3, ref ADV);
                    JReports.LoadFonts();
                    if (form == "/NGS")
                        res = AReports.NGSReport(args[1], args[2], ADV);
                    else if (form == "/NGSECS")
                        res = AReports.NGSReportECS(args[1], args[2], ADV);
                    else
                        res = AReports.Report(args[0], args[1], args[2], ADV);
                }
                else
                    Console.WriteLine(Usage);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                File.AppendAllText(JReports.LogFileName, "\n" + ex.Message);
                res = 2;
            }
            // Set as well as returned, so the process ends with this code even when the caller
            // ignores the return value.
            Environment.ExitCode = res;
            return res;
        }
    }
}
