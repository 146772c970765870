using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IEDiagEXE.Tests
{
    /// <summary>
    /// Drives the report window as a user would: opened as Program opens it, controls found by name
    /// </summary>
    internal class ReportWindow
    {
        public readonly Form Form;

        static ReportWindow()
        {
            // The page engine stand-in from stubs/, which Mono's WebBrowser loads by this setting
            Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");
        }

        public ReportWindow(string strLogFileName)
        {
            Form = Program.CreateMainReport(strLogFileName);
            Form.Show();
            // This lets the form create its controls and run posted work before the test goes on.
            Application.DoEvents();
        }

        public T Find<T>(string name) where T : Control
        {
            // Find searches nested controls too. If no control has the name, indexing [0] throws.
            return (T)Form.Controls.Find(name, true)[0];
        }

        public void Click(string name)
        {
            Find<Button>(name).PerformClick();
        }

        public WebBrowser Browser => Find<WebBrowser>("objMainReportBrowser");

        /// <summary>Waits, as the message loop runs, until the browser shows a page holding the text</summary>
        public void WaitForPage(string text)
        {
            // The Document check comes first, because there is no DocumentText before the first
            // page loads.
            WaitFor(() => Browser.Document != null && Browser.DocumentText.Contains(text));
        }

        public static void WaitFor(Func<bool> condition)
        {
            // After 10 seconds the final Assert fails the test rather than letting it hang.
            DateTime until = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // The condition is checked once more, so a success at the deadline still passes.
            Assert.True(condition());
        }

        /// <summary>
        /// Does the action, and answers the modal window titled strTitle that it opens
        /// </summary>
        public static void Answer(string strTitle, Action<Form> answer, Action action)
        {
            bool bAnswered = false;
            // A WinForms timer ticks on the UI thread. The modal loop of the window that action
            // opens keeps pumping, so the answer runs inside that loop while action() is still
            // blocked.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open.Visible && open.Text == strTitle && !bAnswered)
                    {
                        // Setting the flag and stopping the timer before answering keeps a late
                        // tick from answering twice.
                        bAnswered = true;
                        timer.Stop();
                        answer(open);
                        return;
                    }
                }
            };
            timer.Start();
            action();
            timer.Dispose();
            // The test fails if no window with this title became visible.
            Assert.True(bAnswered, "no window \"" + strTitle + "\" opened");
        }

        /// <summary>Presses the button of the dialog that bears the text</summary>
        private static void Press(Form dialog, string strText)
        {
            // Only direct child controls are searched, and every button with matching text is
            // clicked.
            foreach (Control control in dialog.Controls)
            {
                if (control is Button && control.Text == strText)
                    ((Button)control).PerformClick();
            }
        }

        /// <summary>Presses Load... and, in the file dialog it opens, types the path and presses Open</summary>
        public void LoadXSLT(string path)
        {
            Answer("Open XSL Format File", dialog =>
            {
                foreach (Control control in dialog.Controls)
                {
                    // The path is typed into the dialog's editable (DropDown) combo box.
                    if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
                        control.Text = path;
                }
                Press(dialog, "Open");
            }, () => Click("btnLoadXSLT"));
        }

        /// <summary>Does the action, presses OK on the message box it opens, and returns the box's text</summary>
        public static string AnswerMessageBox(string strTitle, Action action)
        {
            string strMessage = null;
            Answer(strTitle, box =>
            {
                // Mono's message box draws its text itself, from this field
                strMessage = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                Press(box, "OK");
            }, action);
            return strMessage;
        }
    }
}
