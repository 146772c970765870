/*
 * Applies each built-in report to sample.xml through the format list and the Apply button, then
 * checks the report's heading and one record in the page. Each test starts from a fresh window
 * that shows the raw log.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IEDiagEXE.Tests
{
    public class ReportTests
    {
        private readonly ReportWindow window = new ReportWindow(Path.Combine("data", "sample.xml"));

        private ComboBox Formats => window.Find<ComboBox>("cboxListOfXSLTs");

        /// <summary>
        /// Selects the format, clicks Apply and waits until the page holds the text. Every report
        /// check goes through this order of steps.
        /// </summary>
        private void Apply(int index, string text)
        {
            Formats.SelectedIndex = index;
            window.Click("btnApplyXSL");
            window.WaitForPage(text);
        }

        [Theory]
        [InlineData(1, "All Enabled and Disabled Add-Ons", "<td>{53707962-6F74-2D53-2644-206D7942484F}</td>")]
        [InlineData(2, "Events", "<td>Faulting application iexplore.exe, faulting module olddl.dll</td>")]
        [InlineData(3, "Files", "<td>7.0.6000.16414</td>")]
        [InlineData(4, "Zone View", "<td>http://intranet<br>http://wiki.corp<br></td>")]
        public void ABuiltInReportShowsTheLogsRecordsThenNoFormattingTheRawLog(int index, string strReport, string strRecord)
        {
            window.WaitForPage("<IEDiagLog>");
            Assert.Equal(strReport, Formats.GetItemText(Formats.Items[index]));

            Apply(index, "<h1>" + strReport + "</h1>");
            Assert.Contains(strRecord, window.Browser.DocumentText);

            // Index 0, no formatting, must bring the raw log back after a report.
            Apply(0, "<IEDiagLog>");
            window.Form.Close();
        }

        [Fact]
        public void TheAddOnsReportListsTheEnabledOnesBeforeTheDisabled()
        {
            window.WaitForPage("<IEDiagLog>");
            Apply(1, "<h1>All Enabled and Disabled Add-Ons</h1>");

            string page = window.Browser.DocumentText;
            Assert.True(page.IndexOf("Shockwave Flash Object") < page.IndexOf("Old Download Helper"));
            window.Form.Close();
        }
    }
}
