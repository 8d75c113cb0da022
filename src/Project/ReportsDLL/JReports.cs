/*
 * Builds Stimulsoft reports from an .mrt template and JSON data files, and exports each rendered
 * report to a file whose extension picks the export format. The static Report method is the main
 * path. It checks the template and splits the semicolon-separated lists of JSON and output files.
 * It then loads and localizes the template and registers the default variables and functions from
 * ReportAdds. For each JSON file it registers the data as "JSONReport", optionally attaches a
 * sub-report, then compiles, renders and exports through a temp file. ReportVars builds the
 * user-requested dictionary variables from static defaults that the caller's values can overwrite.
 * The report paths free CoordSysList and the localization functions in finally blocks.
 */
using CoordShow;
using CSTransform;
using TimeFunc;
using Newtonsoft.Json;
using static ReportsDLL.ReportAdds;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace ReportsDLL
{
    // Класс для работы форм. отчётов
    public class JReports : IJReports
    {
        // имя лог-файла для вывода диагностики в лог-файл *.exe.log
        public static string LogFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "SydeRixOffice", "reports_exception.log");
        // Переменная форматов вывода в txt
        private static Stimulsoft.Report.Export.StiTxtExportSettings TxtExportSettings = null;

        // Окружение прочитать предопределённые переменные из файла args[iBeg] если он есть
        // иначе прочитать значения из параметров args[iBeg]...
        internal static void ReadDefVars(string[] args, int iBeg, ref TRReportDefaultVars ADV)
        {
            // If there is no argument at iBeg, ADV is returned unchanged.
            if (args.Length <= iBeg)
                return;
            // только, если файл в первом параметре существует, то грузим переменные из файла args[0]
            try
            {
                // When args[iBeg] names an existing file, the whole struct is replaced by the JSON
                // content. Int fields marked DefaultValue(-1) that are absent from the JSON become
                // -1 through DefaultValueHandling.Populate. Fields without that attribute keep
                // their type default, so strings stay null rather than "".
                if (File.Exists(args[iBeg]))
                {
                    TRReportDefaultVars DV = JsonConvert.DeserializeObject<TRReportDefaultVars>(File.ReadAllText(args[iBeg]));
                    ADV = DV;
                    return;
                }
            }
            catch (Exception ex)
            {
                // A read or parse failure is only logged. Control then falls through and treats
                // args[iBeg] as a coordinate system name.
                File.AppendAllText(LogFileName, "\n" + ex.Message);
            }

            // иначе берем переменные из параметров
            if (args.Length > iBeg)
                ADV.JCS = args[iBeg];
            // Positional form: iBeg+1 is the unit type, +2 the time type, +3 the angle type, +4
            // the angle rounding and +5 the length rounding. Missing or non-integer values leave
            // the field as it was. Example: args {"X","3","abc"} with iBeg 0 gives JCS "X" and
            // UnitType 3, and TimeType is untouched.
            if (args.Length > iBeg + 1 && Int32.TryParse(args[iBeg + 1], out int AUnitType))
                ADV.UnitType = AUnitType;
            if (args.Length > iBeg + 2 && Int32.TryParse(args[iBeg + 2], out int ATimeType))
                ADV.TimeType = ATimeType;
            if (args.Length > iBeg + 3 && Int32.TryParse(args[iBeg + 3], out int AAngleType))
                ADV.AngleType = AAngleType;
            if (args.Length > iBeg + 4 && Int32.TryParse(args[iBeg + 4], out int AAngleRound))
                ADV.AngleRound = AAngleRound;
            if (args.Length > iBeg + 5 && Int32.TryParse(args[iBeg + 5], out int ALengthRound))
                ADV.LengthRound = ALengthRound;
        }

        // Получить имя файла для AKey
        // Путь к шаблону определяет ReportStorageConfiguration.GetTemplatePathByName
        public static string GetTemplatePathByName(string AKey)
        {
            // Same delegation as GetTemplateReportFileName, so both names resolve a key to the
            // same template path.
            return FilePathUtility.GetTemplateReportFileName(AKey);
        }
        // Добавить все шрифты из папки templates\ttf
        public static void LoadFonts()
        {
            // Установка шрифтов для просмотра mrt отчетов.
            // Файлы загружаем с SydeRixOffice\резерв шаблонов\templates\ttf
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuMathTeXGyre.ttf")));
            // Each DejaVu file is resolved under the ttf subfolder of the template location and
            // registered in StiFontCollection, so reports can render with these fonts. Adding a
            // font means adding one more line of this form.
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSans-Bold.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSans-BoldOblique.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSans-ExtraLight.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSans-Oblique.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSans.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSansCondensed-Bold.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSansCondensed-BoldOblique.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSansCondensed-Oblique.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSansCondensed.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSansMono-Bold.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSansMono-BoldOblique.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSansMono-Oblique.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSansMono.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSerif-Bold.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSerif-BoldItalic.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSerif-Italic.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSerif.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSerifCondensed-Bold.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSerifCondensed-BoldItalic.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSerifCondensed-Italic.ttf")));
            Stimulsoft.Base.StiFontCollection.AddFontFile(GetTemplateReportFileName(Path.Combine("ttf", "DejaVuSerifCondensed.ttf")));
        }

        /// <summary>
        /// Passes this instance and the raw arguments on to MSConsoleMain.ConsoleMain.
        /// </summary>
        public void ConsoleMain(string[] args)
        {
            MSConsoleMain.ConsoleMain(this, args);
        }

        /* Тестирование модуля */
        public int TestExport(string smrt, string sjson, string AJCS, int reptype, string lang, string ExpFN)
        {
            try
            {
                // Создаем отчет
                Stimulsoft.Report.StiReport report = new Stimulsoft.Report.StiReport();
                report.Load(smrt);
                // Подключаем источник данных jsonreport.json
                report.Dictionary.Databases.Clear();
                // The data is registered under the name "JSONReport", so the template's data
                // sources must refer to that name.
                report.RegData("JSONReport", Stimulsoft.Base.StiJsonToDataSetConverter.GetDataSetFromFile(sjson));
                // Synchronize rebuilds the report dictionary from the newly registered DataSet
                // after the old databases were cleared.
                report.Dictionary.Synchronize();
                LocalizationJR.Localization.setLocalization(report, lang);
                TRReportDefaultVars ADV = new TRReportDefaultVars(AJCS);
                // AWin is true unless reptype is 2. In that case the CoordSys variable takes its
                // items from data columns; see AddCoordSys.
                AddDefaultVars(report, ADV, reptype != 2);
                AddDefaultFunc();

                // reptype 2 renders without a progress window and writes plain text to ExpFN,
                // keeping blank lines and long lines. Any other reptype only renders and writes
                // nothing.
                if (reptype == 2)
                {
                    report.Render(false);
                    Stimulsoft.Report.Export.StiTxtExportSettings Settings = new Stimulsoft.Report.Export.StiTxtExportSettings() { KillSpaceLines = false, CutLongLines = false };
                    report.ExportDocument(Stimulsoft.Report.StiExportFormat.Text, ExpFN, Settings);
                }
                else
                    report.Render();
            }
            finally
            {
                // Runs even when loading or rendering throws. The exception still reaches the
                // caller, so 0 is returned only on success.
                CoordSysList.Free();
                LocalizationJR.LocalizationFunc.Free();
            }
            return 0;
        }

        /// <summary>
        /// Return codes: 3 if the template file is missing, 4 if the file lists do not fit the
        /// mode, otherwise 0. A non-null mySettings overrides every other source of export
        /// settings.
        /// </summary>
        public static int Report(string ATempl, string AJSONFNs, string AExpFNs, TRReportDefaultVars ADV, Stimulsoft.Report.Export.StiPageRangeExportSettings mySettings = null)
        {
            if (!File.Exists(ATempl))
                return 3;
            try
            {
                char[] ch = new char[1] { ';' };
                // Splitting drops empty entries, so "a.json;;b.json" yields two names and a
                // trailing ';' adds nothing.
                string[] strJFN = AJSONFNs.Split(ch, StringSplitOptions.RemoveEmptyEntries);
                string[] strEFN = AExpFNs.Split(ch, StringSplitOptions.RemoveEmptyEntries);

                // "/D" and "/R" are special output values that produce no file and use only the
                // first JSON name. In every other case the two lists must pair up one to one. For
                // example, "a.json;b.json" with "a.pdf" returns 4.
                if (AExpFNs == "/D" || AExpFNs == "/R")
                {
                    if (strJFN.Length == 0)
                        return 4;
                }
                else
                {
                    if (strJFN.Length != strEFN.Length)
                        return 4;
                }

                // Создаем отчет
                Stimulsoft.Report.StiReport report = new Stimulsoft.Report.StiReport();
                // Localization is applied before Load here, while TestExport applies it after
                // loading and registering data.
                LocalizationJR.Localization.setLocalization(report, ADV.Lang);
                report.Load(ATempl);
                // Добавляем переменные и функции по-умолчанию
                AddDefaultVars(report, ADV, AExpFNs == "/D" || AExpFNs == "/R");
                AddDefaultFunc();

                if (AExpFNs == "/D" || AExpFNs == "/R")
                {
                    // Only strJFN[0] is used, and unlike the export loop its existence is not
                    // checked first.
                    report.Dictionary.Databases.Clear();
                    report.RegData("JSONReport", Stimulsoft.Base.StiJsonToDataSetConverter.GetDataSetFromFile(strJFN[0]));
                    report.Dictionary.Synchronize();
                    // /D returns right after the data is registered and nothing is rendered. /R
                    // renders with the default Render overload and exports nothing. The finally
                    // block runs in both cases.
                    if (AExpFNs == "/D")
                        return 0;
                    report.Render();
                }
                else
                    for (int i = 0; i < strJFN.Length; i++)
                        if (File.Exists(strJFN[i]))
                        {
                            // Reached only for JSON files that exist. Missing ones are skipped
                            // with no output file, and the method still returns 0. The same report
                            // object is reused, so the previous file's databases are cleared
                            // before the new data is registered.
                            report.Dictionary.Databases.Clear();
                            report.RegData("JSONReport", Stimulsoft.Base.StiJsonToDataSetConverter.GetDataSetFromFile(strJFN[i]));
                            report.Dictionary.Synchronize();

                            // Checked for every JSON file, yet the sub-report data always comes
                            // from ADV.SubReportJSON, so each output gets the same sub-report
                            // data. If the sub-report template is missing, this step is skipped.
                            if (ADV.SubReport != "")
                            {
                                // Подключаем источник данных для субрепорта
                                string reportPath = JReports.GetTemplatePathByName(ADV.SubReport);
                                if (File.Exists(reportPath))
                                {
                                    Stimulsoft.Report.StiReport subReport = new Stimulsoft.Report.StiReport();
                                    subReport.Load(reportPath);
                                    subReport.Dictionary.Databases.Clear();
                                    subReport.RegData("JSONReport", Stimulsoft.Base.StiJsonToDataSetConverter.GetDataSetFromFile(ADV.SubReportJSON));
                                    subReport.Dictionary.Synchronize();
                                    // Подключаем его к основному отчету вместо субрепорта прошлого файла
                                    report.SubReports.Clear();
                                    report.SubReports.Add(subReport);
                                }
                            }
                            
                            // Рассчитать структуру
                            report.Compile();
                            // Compile runs before Render(false), which renders without a progress
                            // window.
                            report.Render(false);

                            // Устанавливаем в зависимости от пользовательской настройки или от расширения файла
                            Stimulsoft.Report.Export.StiPageRangeExportSettings Settings;
                            // Settings priority: the explicit mySettings, then the output file
                            // extension when ExportFormat is -1, otherwise the ExportFormat index.
                            // The export format itself always comes from the extension. So an
                            // ".xlsx" output exports as Excel2007 even if ExportFormat selects
                            // settings meant for another format.
                            if (mySettings != null)
                                Settings = mySettings;
                            else if (ADV.ExportFormat == -1)
                                Settings = GetSettingsByExt(Path.GetExtension(strEFN[i]));
                            else
                                Settings = JReports.GetSettingsBySaveFormat(ADV.ExportFormat);

                            // Экспорт
                            string tempFile = Path.GetTempFileName();
                            // The export goes to a fresh temp file first. CopyAndDeleteTempFile
                            // then puts the result at the requested output path.
                            report.ExportDocument(GetStiExportFormatByExt(Path.GetExtension(strEFN[i])), tempFile, Settings);

                            FilePathUtility.CopyAndDeleteTempFile(tempFile, strEFN[i]);
                        }
            }
            finally
            {
                CoordSysList.Free();
                LocalizationJR.LocalizationFunc.Free();
            }
            return 0;


        }
        /// <summary>
        /// Repeats the template existence check and calls the static overload without mySettings.
        /// Settings therefore come from ADV.ExportFormat or the output extension.
        /// </summary>
        public int Report(string ATempl, string AJSONFNs, string AExpFNs, TRReportDefaultVars ADV)
        {
            if (!File.Exists(ATempl))
                return 3;
            return JReports.Report(ATempl, AJSONFNs, AExpFNs, ADV);
        }

        // По расширению получить настройку вывода
        private static Stimulsoft.Report.Export.StiPageRangeExportSettings GetSettingsByExt(string AExt)
        {
            // Delegates the extension-to-settings lookup to AuxDataDLL.
            return AuxDataDLL.ReportExportSettings.ExportSettings.GetSettingsByExt(AExt);
        }
        // По формату сохранения получить настройку вывода
        private static Stimulsoft.Report.Export.StiPageRangeExportSettings GetSettingsBySaveFormat(int AExportFormat)
        {
            // Delegates the format-index-to-settings lookup to AuxDataDLL.
            return AuxDataDLL.ReportExportSettings.ExportSettings.GetSettingsBySaveFormat(AExportFormat);
        }

        /// <summary>
        /// Expects the leading dot, as Path.GetExtension returns it, and compares
        /// case-insensitively, so ".PDF" matches. Any extension not listed here, including ".htm",
        /// ".jpg" and an empty one, falls back to Text.
        /// </summary>
        internal static Stimulsoft.Report.StiExportFormat GetStiExportFormatByExt(string AExt)
        {
            if (String.Compare(AExt, ".txt", true) == 0)
                return Stimulsoft.Report.StiExportFormat.Text;
            if (String.Compare(AExt, ".csv", true) == 0)
                return Stimulsoft.Report.StiExportFormat.Csv;
            if (String.Compare(AExt, ".html", true) == 0)
                return Stimulsoft.Report.StiExportFormat.Html;
            if (String.Compare(AExt, ".pdf", true) == 0)
                return Stimulsoft.Report.StiExportFormat.Pdf;
            if (String.Compare(AExt, ".docx", true) == 0)
                return Stimulsoft.Report.StiExportFormat.Word2007;
            if (String.Compare(AExt, ".xlsx", true) == 0)
                return Stimulsoft.Report.StiExportFormat.Excel2007;
            if (String.Compare(AExt, ".ods", true) == 0)
                return Stimulsoft.Report.StiExportFormat.Ods;
            if (String.Compare(AExt, ".odt", true) == 0)
                return Stimulsoft.Report.StiExportFormat.Odt;
            if (String.Compare(AExt, ".jpeg", true) == 0)
                return Stimulsoft.Report.StiExportFormat.ImageJpeg;
            return Stimulsoft.Report.StiExportFormat.Text;
        }

        // Ведомость ngs
        public int NGSReport(string AJSONFNs, string AExpFNs, TRReportDefaultVars ADV)
        {
            // Clears the caller's JCS on purpose, so NGSReportECS always substitutes its fixed
            // coordinate system name.
            ADV.JCS = "";
            return NGSReportECS(AJSONFNs, AExpFNs, ADV);
        }
        // Получить имя файла для AKey
        public static string GetTemplateReportFileName(string ARepName)
        {
            return FilePathUtility.GetTemplateReportFileName(ARepName);
        }
        public int NGSReportECS(string AJSONFNs, string AExpFNs, TRReportDefaultVars ADV)
        {
            // Uses the fixed template NGS.mrt and returns 3 if it cannot be found.
            string ngs = GetTemplateReportFileName("NGS.mrt");
            if (!File.Exists(ngs))
                return 3;
            // Переменная форматов вывода в txt
            TxtExportSettings = new Stimulsoft.Report.Export.StiTxtExportSettings()
            {
                PutFeedPageCode = false,
                KillSpaceLines = false,
                CutLongLines = false,
                Encoding = Encoding.GetEncoding(0)
            };
            // An empty JCS is replaced by this literal string before it reaches
            // CoordSysList.FillKeyAndValues through AddCoordSys.
            if (ADV.JCS == "")
                ADV.JCS = "NoSetFavValSel";
            // The text settings override any extension-based settings for every output. The format
            // is still picked from each output's extension.
            return Report(ngs, AJSONFNs, AExpFNs, ADV, TxtExportSettings);
        }
    }

    //-----------------------------------------------------------------------
    // структура переменных по-умолчанию для отчетов
    //-----------------------------------------------------------------------
    public class ReportAdds
    {
        // Категория переменных по-умолчанию
        public const string Category = "SOLVIVIAFuncions";

        // Структура дефолтных переменных при запуске
        public struct TRReportDefaultVars
        {
            // Имя системы координат на карте
            public string JCS;
            // Тип единиц измерений
            [DefaultValue(-1)]
            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
            public int UnitType;
            // Тип отображения временных отметок
            [DefaultValue(-1)]
            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
            public int TimeType;
            // Тип отображения просмотрщика времени выполнения
            [DefaultValue(-1)]
            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
            public int ViewTimeType;
            // Тип отображения углов
            [DefaultValue(-1)]
            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
            public int AngleType;
            // Округление показывать до знака по углу
            [DefaultValue(-1)]
            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
            public int AngleRound;
            // Округление показывать до знака по расстоянию
            [DefaultValue(-1)]
            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
            public int LengthRound;


            /// <summary>
            /// Culture name passed to LocalizationJR.Localization.setLocalization before the
            /// template is loaded.
            /// </summary>
            public string Lang;
            /// <summary>
            /// Written into the ProjectEpoch report variable as a double. Unlike the int fields it
            /// has no -1 marker and does not update any static default.
            /// </summary>
            public double ProjectEpoch;
            // Формат сохранения
            [DefaultValue(-1)]
            [JsonProperty(DefaultValueHandling = DefaultValueHandling.Populate)]
            public int ExportFormat;
            // Имя шаблона субрепорта
            public string SubReport;
            // Имя файла JSON для субрепорта
            public string SubReportJSON;
            /// <summary>
            /// Временная зона
            /// Стандартная единица UTC измерения времени и даты. 
            /// Вот некоторые из наиболее часто используемых кодов, одобренных ISO.
            /// CEST — Central European Summer Time — один час
            /// UTC — Coordinated Universal Time — без разницы с UTC
            /// EST — перевести на час назад от UTC для Eastern Standard Time
            /// EDT — Eastern Daylight Time
            /// </summary>
            public string TimeZone;

            /// <summary>
            /// An int of -1 means "not set". The ReportVars Add methods then keep their current
            /// static default instead of overwriting it. Calling new TRReportDefaultVars() with no
            /// arguments uses the struct's implicit parameterless constructor instead. That leaves
            /// ints at 0, which would overwrite defaults, and leaves strings null.
            /// </summary>
            public TRReportDefaultVars(string AJCS = "", int AUnit = -1, int ATime = -1,
                int AViewTime = -1, int AAngle = -1, int AAngleRound = -1, int ALengthRound = -1, 
                int AExportFormat = -1, double APrjEpoch = 0.0, string ALang = "en-US", string ATimeZone = "UTC") // Заполнить дефолтными переменными
            {
                JCS = AJCS;
                UnitType = AUnit;
                TimeType = ATime;
                ViewTimeType = AViewTime;
                TimeZone = ATimeZone;
                AngleType = AAngle;
                AngleRound = AAngleRound;
                LengthRound = ALengthRound;
                
                ProjectEpoch = APrjEpoch;
                Lang = ALang;
                ExportFormat = AExportFormat;
                // Субрепорт не задан
                SubReport = "";
                SubReportJSON = "";
            }
        }

        // Добавить все переменные отчета значениями по-умолчанию
        public static void AddDefaultVars(Stimulsoft.Report.StiReport reportD, TRReportDefaultVars ADV, bool AWin)
        {
            // A null report is ignored without any error.
            if (reportD == null)
                return;
            // Fills the key and value lists that the following Add calls read, so these fills must
            // come before them.
            ReportTime.FillKeyAndValues();
            TRGetStringByTypeFormat.FillKeyAndValues();
            ReportVars.AddTimeType(reportD,ADV.TimeType);
            ReportVars.AddViewTimeType(reportD, ADV.ViewTimeType);
            ReportVars.AddTimeFormat(reportD);
            // AWin is passed straight through to choose column-based items for CoordSys.
            ReportVars.AddCoordSys(reportD,ADV.JCS,AWin);
            ReportVars.AddUnitType(reportD, ADV.UnitType);
            ReportVars.AddAngleType(reportD, ADV.AngleType);
            ReportVars.AddAngleRound(reportD, ADV.AngleRound);
            ReportVars.AddLengthRound(reportD, ADV.LengthRound);
            ReportVars.AddPrjEpoch(reportD, ADV.ProjectEpoch);
            // Вызываем один раз, чтобы проинициализировать поля
            TimeZoneCommonFunc.SetTimeZone(ADV.TimeZone);
        }

        /// <summary>
        /// Registers the custom functions that report expressions can call. Every run path here
        /// calls it right after AddDefaultVars.
        /// </summary>
        public static void AddDefaultFunc() {
            ReportFunc.AddDateTimeConverter();
            ReportFunc.AddCoordConverter();
            ReportFunc.AddCoordConverterByEpoch();
            ReportFunc.AddGetVarKeyName();
            ReportFunc.AddGetNameCoordSys();
            ReportFunc.AddGetNameCoordSysByCoord();
            ReportFunc.AddNad832011UTMByCoord();
            ReportFunc.AddNad832011CoordSys();
            ReportFunc.AddCoordConverterByEpoch_D();
            ReportFunc.AddGetStringValueByType();
            ReportFunc.AddGetLonEW();
            ReportFunc.AddGetHeightTypeCoordSys();
            ReportFunc.AddAxisNameCoordSys();
            ReportFunc.AddCoordErrors();
            ReportFunc.AddErrorNameCoordSys();
            ReportFunc.AddUnitNames();
            ReportFunc.AddScaleFactors();
            ReportFunc.AddVectorGeoFunc();
        }
    }

    // Класс для работы с дефолтными переменными при работе с отчетами
    class ReportVars
    {

        // Добавление Variable строкового типа
        private static Stimulsoft.Report.Dictionary.StiVariable CreateReportVariableStd(Stimulsoft.Report.StiReport reportD, string Name, string Alias, string Desc, string Key, string[] Keys, string[] Values)
        {
            // Null key or value arrays are treated as empty lists.
            string[] K = Keys == null ? new string[] { } : Keys;
            string[] V = Values == null ? new string[] { } : Values;
            // Selection First makes the dialog preselect the first item, which is why a found Key
            // is moved to the front below.
            var variable = new Stimulsoft.Report.Dictionary.StiVariable()
            {
                Name = Name,
                Alias = Alias,
                Description = Desc,
                Type = typeof(string),
                RequestFromUser = true,
                Selection = Stimulsoft.Report.Dictionary.StiSelectionMode.First
            };
            variable.DialogInfo.SortDirection = Stimulsoft.Report.Dictionary.StiVariableSortDirection.None;
            // With an empty Key the lists are used as given, so their first entry becomes the
            // default.
            if (Key == "")
            {
                variable.DialogInfo.Keys = K;
                variable.DialogInfo.Values = V;
            }
            else
            {
                List<string> Keyl = new List<string>(K);
                int Ind = Keyl.IndexOf(Key);
                // A Key not in the list becomes the variable's own Value, and FromVariable
                // selection makes the dialog start from that value.
                if (Ind == -1)
                {
                    variable.Value = Key;
                    variable.Selection = Stimulsoft.Report.Dictionary.StiSelectionMode.FromVariable;
                    variable.DialogInfo.Keys = K;
                    variable.DialogInfo.Values = V;
                }
                else
                {
                    // A found Key and the value at the same index are both moved to the front, and
                    // the value gets a leading space. Example: keys {"0","1","2"}, values
                    // {"A","B","C"} and Key "1" give keys {"1","0","2"} and values {" B","A","C"}.
                    Keyl.Remove(Key);
                    Keyl.Insert(0, Key);
                    variable.DialogInfo.Keys = Keyl.ToArray();
                    Keyl = new List<string>(V);
                    string Val = Keyl[Ind];
                    Keyl.Remove(Val);
                    Keyl.Insert(0, " " + Val);
                    variable.DialogInfo.Values = Keyl.ToArray();
                }
            }
            // The user may only choose from the listed items, not type a value of their own.
            variable.DialogInfo.AllowUserValues = false;
            reportD.Dictionary.Variables.Add(variable);
            return variable;
        }

        // Добавление Variable строкового типа
        private static Stimulsoft.Report.Dictionary.StiVariable CreateReportVariableBase(Stimulsoft.Report.StiReport reportD, string Name, string Alias, string Desc, string Value)
        {
            // Free-text string variable with no item list, used for the rounding values.
            var variable = new Stimulsoft.Report.Dictionary.StiVariable()
            {
                Name = Name,
                Alias = Alias,
                Description = Desc,
                Type = typeof(string),
                Value = Value,
                RequestFromUser = true
            };
            reportD.Dictionary.Variables.Add(variable);
            return variable;
        }

        public static void AddTimeFormat(Stimulsoft.Report.StiReport reportD)
        {
            // The default key is ReportTime.DefaultFormatString. The shown values come from
            // GetFormatsSamples for the report's GlobalizationManager culture.
            var variable = CreateReportVariableStd(reportD, "TimeFormat", ReportTime.formatName_lang, "Set my time format", ReportTime.DefaultFormatString, ReportTime.formats, ReportTime.GetFormatsSamples(reportD.GlobalizationManager.Culture));
        }

        /// <summary>
        /// A value other than -1 is written to the static ReportTime.DefaultType, so a later call
        /// passing -1 keeps it unless something resets it. The key is the enum's integer as text:
        /// ATime 2 gives key "2", which is looked up in types_Key.
        /// </summary>
        public static void AddTimeType(Stimulsoft.Report.StiReport reportD, int ATime = -1)
        {
            if (ATime != -1)
                ReportTime.DefaultType = (TETimeType)ATime;
            var variable = CreateReportVariableStd(reportD, "TimeType", ReportTime.typeName_lang, "Set my time type", ((int)ReportTime.DefaultType).ToString(), ReportTime.types_Key, ReportTime.types_Values);
        }

        /// <summary>
        /// Same -1 rule for the static ReportTime.DefaultViewType. Its key is looked up in
        /// viewTypes_Key.
        /// </summary>
        public static void AddViewTimeType(Stimulsoft.Report.StiReport reportD, int AViewTime = -1)
        {
            if (AViewTime != -1)
                ReportTime.DefaultViewType = (TETimeViewType)AViewTime;
            var variable = CreateReportVariableStd(reportD, "ViewTimeType", ReportTime.viewTypeName_lang, "Set my view time type", ((int)ReportTime.DefaultViewType).ToString(), ReportTime.viewTypes_Key, ReportTime.viewTypes_Values);
        }
        /// <summary>
        /// Same -1 rule for the static DefaultUnitType. The key is the enum's integer, looked up in
        /// TEUnitType_Key.
        /// </summary>
        public static void AddUnitType(Stimulsoft.Report.StiReport reportD, int AUnit = -1)
        {
            if (AUnit != -1)
                TRGetStringByTypeFormat.DefaultUnitType = (TEUnitType)AUnit;
            var variable = CreateReportVariableStd(reportD, "UnitType", TRGetStringByTypeFormat.TEUnitTypeName_lang, "Set my unit type", ((int)TRGetStringByTypeFormat.DefaultUnitType).ToString(), TRGetStringByTypeFormat.TEUnitType_Key, TRGetStringByTypeFormat.TEUnitType_Values);
        }
        /// <summary>
        /// Same -1 rule for the static DefaultAngleType, with its key looked up in TEAngleType_Key.
        /// </summary>
        public static void AddAngleType(Stimulsoft.Report.StiReport reportD, int AAngle = -1)
        {
            if (AAngle != -1)
                TRGetStringByTypeFormat.DefaultAngleType = (TEAngleType)AAngle;
            var variable = CreateReportVariableStd(reportD, "AngleType", TRGetStringByTypeFormat.TEAngleTypeName_lang, "Set my angle type", ((int)TRGetStringByTypeFormat.DefaultAngleType).ToString(), TRGetStringByTypeFormat.TEAngleType_Key, TRGetStringByTypeFormat.TEAngleType_Values);
        }
        public static void AddCoordSys(Stimulsoft.Report.StiReport reportD, string AJCS, bool AWin)
        {
            // Must run first, because it sets up the favourites lists and the selected value that
            // the next line reads for AJCS.
            CoordSysList.FillKeyAndValues(AJCS);
            var variable = CreateReportVariableStd(reportD, "CoordSys", CoordSys.CoordSystem_Name_lang, "Set my coordinate system", CoordSysList.FavoritesValueSelected, CoordSysList.GetFavoritesKeys(), CoordSysList.GetFavoritesValues());
            if (AWin) 
            {   // Пробовал в DB, но плохо работает выбор по умолчанию и нужно, чтобы выводилось условное обозначение для компактного вида
                // Items then come from data columns: keys from CoordinateSystems.Datum and labels
                // from CoordinateSystems.Name. The registered data therefore needs a
                // CoordinateSystems source for this dialog to fill.
                variable.DialogInfo.ItemsInitializationType = Stimulsoft.Report.Dictionary.StiItemsInitializationType.Columns;
                variable.DialogInfo.KeysColumn = "CoordinateSystems.Datum";
                variable.DialogInfo.ValuesColumn = "CoordinateSystems.Name";
            }
        }
        /// <summary>
        /// Same -1 rule for the static DefaultAngleRound. It is stored as a free-text string
        /// without a choice list.
        /// </summary>
        public static void AddAngleRound(Stimulsoft.Report.StiReport reportD, int AAngleRound = -1)
        {
            if (AAngleRound != -1)
                TRGetStringByTypeFormat.DefaultAngleRound = AAngleRound;
            var variable = CreateReportVariableBase(reportD, "AngleRound", TRGetStringByTypeFormat.TEAngleRoundName_lang, "Set my AngleRound type", TRGetStringByTypeFormat.DefaultAngleRound.ToString());
        }
        /// <summary>
        /// Same -1 rule for the static DefaultLengthRound, also stored as free text.
        /// </summary>
        public static void AddLengthRound(Stimulsoft.Report.StiReport reportD, int ALengthRound = -1)
        {
            if (ALengthRound != -1)
                TRGetStringByTypeFormat.DefaultLengthRound = ALengthRound;
            var variable = CreateReportVariableBase(reportD, "LengthRound", TRGetStringByTypeFormat.TELengthRoundName_lang, "Set my LengthRound type", TRGetStringByTypeFormat.DefaultLengthRound.ToString());
        }
        public static void AddPrjEpoch(Stimulsoft.Report.StiReport reportD, double AProjEpoch = 0.0)
        {
            // Built directly rather than through a helper because the type is double. The value
            // comes from double.ToString(), which follows the current culture, so 2010.5 may
            // appear as "2010,5".
            var variable = new Stimulsoft.Report.Dictionary.StiVariable()
            {
                Name = "ProjectEpoch",
                Alias = TRGetStringByTypeFormat.TEProjectEpochName_lang,
                Description = "Set my ProjectEpoch type",
                Type = typeof(double),
                Value = AProjEpoch.ToString(),
                RequestFromUser = true
            };
            reportD.Dictionary.Variables.Add(variable);
        }
    }
}
