/*
 * Checks the state of the window right after it opens: the file line, the format list for an
 * existing, a missing and a neighbouring file, and the Close button.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IEDiagEXE.Tests
{
    public class StartTests
    {
        [Fact]
        public void ShowsTheLogsPathAndSizeAndTheFormatsThenCloses()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<IEDiagLog/>");
            ReportWindow window = new ReportWindow(path);
            ComboBox formats = window.Find<ComboBox>("cboxListOfXSLTs");

            // The 12 is the file's size in bytes: "<IEDiagLog/>" is 12 ASCII characters, and
            // WriteAllText adds no byte order mark.
            Assert.Equal(path + " (12)", window.Find<TextBox>("txtFilenameAndSize").Text);
            Assert.Equal("<No Formatting>", formats.GetItemText(formats.Items[0]));

            window.Click("btnClose");
            // Close on a form shown without a modal loop also disposes it, so IsDisposed shows
            // that the button closed the window.
            Assert.True(window.Form.IsDisposed);
        }

        [Fact]
        public void AMissingLogIsNotFoundAndNoFormatIsOffered()
        {
            string path = Path.Combine(Path.GetTempPath(), "no-such-iediag-log.xml");
            ReportWindow window = new ReportWindow(path);

            Assert.Equal(path + " Not found.", window.Find<TextBox>("txtFilenameAndSize").Text);
            // With no log to format, the list stays empty, not even holding <No Formatting>.
            Assert.Empty(window.Find<ComboBox>("cboxListOfXSLTs").Items);
            window.Form.Close();
        }

        [Fact]
        public void XSLFilesBesideTheProgramAreListedAfterTheBuiltInReports()
        {
            // An empty file is enough, since only its place in the list is checked and it is never
            // applied.
            string path = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Beside.xsl");
            File.WriteAllText(path, "");
            try
            {
                ReportWindow window = new ReportWindow(Path.Combine("data", "sample.xml"));
                ComboBox formats = window.Find<ComboBox>("cboxListOfXSLTs");

                // Index 0 is <No Formatting> and 1 to 4 are the built-in reports, so the first
                // file beside the program comes at 5.
                Assert.Equal("Beside.xsl  (" + path + ")", formats.GetItemText(formats.Items[5]));
                window.Form.Close();
            }
            finally
            {
                // Deleting the file in finally keeps it out of the lists of later tests, even when
                // an assertion fails.
                File.Delete(path);
            }
        }
    }
}
