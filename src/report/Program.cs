using ReportsDLL;
using Templates;

namespace garvimex;
static class Program {
  /// <summary>
  /// The main entry point for the application.
  /// </summary>
  [STAThread]
  static void Main(string[] args) {
    // Command-line arguments are passed to ConsoleMain unchanged.
    new JReports().ConsoleMain(args);
  }
}
