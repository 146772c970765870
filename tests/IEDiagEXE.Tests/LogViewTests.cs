/*
 * Checks how a log is first shown: raw in the browser, what Apply does on a text log, and the box
 * that a malformed XML log raises while the window is being built.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IEDiagEXE.Tests
{
    public class LogViewTests
    {
        [Fact]
        public void AnXMLLogShowsRawInTheBrowserInTenPointText()
        {
            ReportWindow window = new ReportWindow(Path.Combine("data", "sample.xml"));

            window.WaitForPage("<Zone ID=\"4\" Name=\"Restricted sites\" Level=\"High\"/>");
            // Body.Style is only kept as a string by the page engine from stubs, so this reads
            // back what the report window set on the body.
            ReportWindow.WaitFor(() => "font-size:10pt" == window.Browser.Document.Body.Style);
            window.Form.Close();
        }

        [Fact]
        public void ATextLogShowsRawInTheBrowserAndFormattingItGivesTheErrorBox()
        {
            // GetTempFileName creates an empty file, but adding .txt gives a new path, and that
            // extension makes Program open the log as TXT.
            string path = Path.GetTempFileName() + ".txt";
            File.WriteAllText(path, "IEDiag log\nmshtml.dll 7.0.6000.16414");
            ReportWindow window = new ReportWindow(path);

            window.WaitForPage("IEDiag log\nmshtml.dll 7.0.6000.16414");

            // A text log is no XML to format
            window.Find<ComboBox>("cboxListOfXSLTs").SelectedIndex = 3;
            string strMessage = ReportWindow.AnswerMessageBox("Failed to apply transform", () => window.Click("btnApplyXSL"));
            Assert.Equal("Failed to apply transform \"Files\"\n(invalid logfile?)", strMessage);
            window.Form.Close();
        }

        [Fact]
        public void AMalformedXMLLogGivesTheErrorBox()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<IEDiagLog><AddOns></IEDiagLog>");
            ReportWindow window = null;

            // The box opens inside the constructor, so the window is assigned within the action,
            // and it is set once the box has been answered.
            string strMessage = ReportWindow.AnswerMessageBox("Error loading Logfile", () => window = new ReportWindow(path));

            Assert.Equal("Failed to load file:" + path, strMessage);
            window.Form.Close();
        }
    }
}
