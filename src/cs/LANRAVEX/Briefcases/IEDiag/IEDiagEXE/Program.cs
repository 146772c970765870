using System;
using System.IO;
using System.Windows.Forms;
using IEDiagDLL;

namespace IEDiagEXE
{
    internal static class Program
    {
        /// <summary>
        /// Show the report of the logfile named on the command line
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // With no argument, only the usage line is printed and no window opens.
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: IEDiagEXE.exe <logfile>");
                return;
            }

            Application.Run(CreateMainReport(args[0]));
        }

        /// <summary>
        /// Report window for a logfile: a .txt file is a raw text log, anything else XML
        /// </summary>
        /// <param name="strLogFileName">Filename of the logfile to display</param>
        internal static MainReport CreateMainReport(string strLogFileName)
        {
            MainReport mainReport = new MainReport();
            mainReport.LogFileName = strLogFileName;
            // The extension is lowercased, so "LOG.TXT" is also a text log. A name with no
            // extension gives an empty extension and so counts as XML.
            mainReport.LogType = (".txt" == Path.GetExtension(strLogFileName).ToLower()) ? IEDiagLogType.TXT : IEDiagLogType.XML;
            return mainReport;
        }
    }
}
