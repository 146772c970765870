/*
 * Checks the Load... button on the format list. Each test opens sample.xml, waits for the raw log,
 * types a stylesheet path into the file dialog through ReportWindow.LoadXSLT, and then checks the
 * list entry, the applied page or the error box. xUnit builds a new instance for each test, so
 * each test gets its own window and its own temporary folder from the field initializers.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IEDiagEXE.Tests
{
    public class LoadXSLTTests
    {
        private readonly ReportWindow window = new ReportWindow(Path.Combine("data", "sample.xml"));
        /// <summary>
        /// The folder has a random name, so stylesheets written here cannot clash with files from
        /// another test or run.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        private ComboBox Formats => window.Find<ComboBox>("cboxListOfXSLTs");

        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void AChosenFileJoinsTheListOnceAndIsApplied()
        {
            string sites = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:output method='text'/>"
                + "<xsl:template match='/'><xsl:for-each select='//Site'>[<xsl:value-of select='.'/>]</xsl:for-each></xsl:template></xsl:stylesheet>";
            string path = WriteFile("Sites.xsl", sites);
            // This is the same stylesheet under a name that differs only in case. The test expects
            // loading it to add no second entry and to select the entry loaded first, which was
            // appended at index count.
            string pathOtherCase = WriteFile("SITES.XSL", sites);
            window.WaitForPage("<IEDiagLog>");
            int count = Formats.Items.Count;

            window.LoadXSLT(path);
            Assert.Equal(count + 1, Formats.Items.Count);
            Assert.Equal("Sites.xsl  (" + path + ")", Formats.GetItemText(Formats.SelectedItem));

            // Moving the selection away first means the SelectedIndex check after the second load
            // proves that the load chose the existing entry.
            Formats.SelectedIndex = 0;
            window.LoadXSLT(pathOtherCase);
            Assert.Equal(count + 1, Formats.Items.Count);
            Assert.Equal(count, Formats.SelectedIndex);

            window.Click("btnApplyXSL");
            // The stylesheet prints each Site element as [text], so the page must hold the three
            // sites of sample.xml in their order.
            window.WaitForPage("[http://intranet][http://wiki.corp][https://update.microsoft.com]");
            window.Form.Close();
        }

        [Fact]
        public void AFileThatIsNoXSLTransformGivesTheErrorBox()
        {
            string path = WriteFile("NotXSL.xslt", "<html><body>not a transform</body></html>");
            window.WaitForPage("<IEDiagLog>");
            window.LoadXSLT(path);

            string strMessage = ReportWindow.AnswerMessageBox("Failed to apply transform", () => window.Click("btnApplyXSL"));

            Assert.Equal("Failed to apply transform \"" + path + "\"\n(invalid XSL?)", strMessage);
            window.Form.Close();
        }
    }
}
