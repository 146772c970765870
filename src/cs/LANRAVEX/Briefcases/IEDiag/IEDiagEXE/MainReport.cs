using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using IEDiagDLL;

namespace IEDiagEXE
{
    /// <summary>
    /// A form that displays a requested IEDiag report.
    /// 
    /// Allows the user to load an XSL transform to view the report, or view
    /// the report in an internal set of available reports formats
    /// </summary>
    internal class MainReport : Form
    {
        /// <summary>
        /// This tells which source an entry's path refers to: none, an embedded resource, or a file
        /// on disk.
        /// </summary>
        internal enum XSLTINFO_TYPE
        {
            None = 0,
            Resource = 1,
            File = 2
        }

        /// <summary>
        /// This is one entry in the format list. Its path field holds a manifest resource name for
        /// Resource entries, a full file path for File entries, and an empty string for None.
        /// </summary>
        protected class XSLTInfo
        {
            private string m_strFriendlyName;
            private string m_strXSLTPath;
            private XSLTINFO_TYPE m_XSLTInfoType;

            public XSLTInfo(string strFriendlyName, string strXSLTPath, XSLTINFO_TYPE xsltInfoType)
            {
                m_strFriendlyName = strFriendlyName;
                m_strXSLTPath = strXSLTPath;
                m_XSLTInfoType = xsltInfoType;
            }

            public string FriendlyName
            {
                get
                {
                    return m_strFriendlyName;
                }
                set
                {
                    m_strFriendlyName = value;
                }
            }

            /// <summary>
            /// The returned value is a resource name or a full file path, depending on
            /// XSLTInfoType.
            /// </summary>
            public string ResourceName
            {
                get
                {
                    return m_strXSLTPath;
                }
                set
                {
                    m_strXSLTPath = value;
                }
            }

            public XSLTINFO_TYPE XSLTInfoType
            {
                get
                {
                    return m_XSLTInfoType;
                }
                set
                {
                    m_XSLTInfoType = value;
                }
            }
        }

        /// <summary>
        /// The caller sets the log name and type before the form loads, and MainReport_Load reads
        /// them.
        /// </summary>
        private string m_strLogFileName;
        private IEDiagLogType m_IEDiagLogType;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.WebBrowser objMainReportBrowser;
        private System.Windows.Forms.ComboBox cboxListOfXSLTs;
        private System.Windows.Forms.Button btnApplyXSL;
        private System.Windows.Forms.TextBox txtFilenameAndSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnLoadXSLT;

        /// <summary>
        /// Constructor
        /// </summary>
        public MainReport()
        {
            InitializeComponent();

            // Set application icon
            //
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // The name must match the embedded icon's manifest resource name, which is the default
            // namespace followed by the file name.
            Stream iconFile = executingAssembly.GetManifestResourceStream(@"IEDiagEXE.MainApp.ico");
            Icon = new System.Drawing.Icon(iconFile);
        }

        /// <summary>
        /// Filename of the logfile to display
        /// </summary>
        public string LogFileName
        {
            set { m_strLogFileName = value; }
            get { return m_strLogFileName; }
        }

        /// <summary>
        /// The type of logfile to load (valid values: XML, TXT)
        /// </summary>
        internal IEDiagLogType LogType
        {
            set { m_IEDiagLogType = value; }
            get { return m_IEDiagLogType; }
        }

        /// <summary>
        /// Small helper to add an XSLT to the XSLT list box
        /// </summary>
        /// <param name="xsltInfo">XSLT Info object to add to the list</param>
        private void AddXSLTToListBox(XSLTInfo xsltInfo)
        {
            if (null == xsltInfo)
            {
                return;
            }

            cboxListOfXSLTs.Items.Add(xsltInfo);
        }

        /// <summary>
        /// Return XSLT Info object from filename path
        /// </summary>
        /// <param name="strFilenameFullPath">full path to filename of XSL file to open</param>
        /// <returns>XSLT Info object</returns>
        private XSLTInfo XSLTInfoFromFilename(string strFilenameFullPath)
        {
            XSLTInfo retval = null;
            String strFilenameOnly = "";

            if (!File.Exists(strFilenameFullPath))
            {
                return null;
            }

            strFilenameOnly = Path.GetFileName(strFilenameFullPath);

            // Example: "report.xslt  (C:\tools\report.xslt)", with two spaces before the
            // parenthesis.
            retval = new XSLTInfo(strFilenameOnly + "  (" + strFilenameFullPath + ")", strFilenameFullPath, XSLTINFO_TYPE.File);

            return retval;
        }

        /// <summary>
        /// Populate the list of selectable XSLs
        /// </summary>
        private void LoadXSLTListBox()
        {
            //
            // Add the embedded XSLTs
            //
            AddXSLTToListBox(new XSLTInfo("<No Formatting>", "", XSLTINFO_TYPE.None));
            // These names must match the embedded resource names exactly, or applying the entry
            // silently shows nothing.
            AddXSLTToListBox(new XSLTInfo("All Enabled and Disabled Add-Ons", "IEDiagEXE.ReportXSLT.EnabledAndDisabledAddOns.xslt", XSLTINFO_TYPE.Resource));
            AddXSLTToListBox(new XSLTInfo("Events", "IEDiagEXE.ReportXSLT.IEEvents.xslt", XSLTINFO_TYPE.Resource));
            AddXSLTToListBox(new XSLTInfo("Files", "IEDiagEXE.ReportXSLT.IEFiles.xslt", XSLTINFO_TYPE.Resource));
            AddXSLTToListBox(new XSLTInfo("Zone View", "IEDiagEXE.ReportXSLT.ZoneView.xslt", XSLTINFO_TYPE.Resource));

            //
            // Add any XSLs in the current app folder
            //
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            String strLocalFolder = Path.GetDirectoryName(executingAssembly.Location);

            // Get the XSL files only in this directory
            String[] strFiles = Directory.GetFiles(strLocalFolder, "*.xsl?");

            foreach (string strFile in strFiles)
            {
                // A file removed between listing and the existence check gives null, which
                // AddXSLTToListBox skips.
                AddXSLTToListBox(XSLTInfoFromFilename(strFile));
            }

            // Display the friendly name of each XSLT in the drop down
            cboxListOfXSLTs.DisplayMember = "FriendlyName";
        }

        /// <summary>
        /// Event - on form load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainReport_Load(object sender, EventArgs e)
        {
            // With no log file only the status text is set. The list stays empty, so the Apply
            // button returns at its null-selection check.
            if (!File.Exists(m_strLogFileName))
            {
                txtFilenameAndSize.Text = m_strLogFileName + " Not found.";
                return;
            }

            FileInfo fi = new FileInfo(m_strLogFileName);
            txtFilenameAndSize.Text = m_strLogFileName + " (" + fi.Length + ")";

            // The list must be filled before index 0 is selected, or the assignment throws. Index
            // 0 is "<No Formatting>".
            LoadXSLTListBox();
            cboxListOfXSLTs.SelectedIndex = 0;

            ShowLogFile(m_strLogFileName, m_IEDiagLogType);
        }

        /// <summary>
        /// Show the logfile
        /// </summary>
        /// <param name="strLogFileName">Filename of the logfile to display</param>
        /// <param name="logType">Type of logfile (only XML or TXT supported)</param>
        /// <returns></returns>
        private bool ShowLogFile(String strLogFileName, IEDiagLogType logType)
        {
            bool bRetVal = true;

            // Display each document type
            switch (logType)
            {
                case IEDiagLogType.XML:
                case IEDiagLogType.TXT:
                    {
                        // XML and TXT share one path, so either loader's failure gives the same
                        // message and returns false.
                        if (false == (IEDiagLogType.XML == logType ? ShowXMLLogFile(strLogFileName) : ShowTXTLogFile(strLogFileName)))
                        {
                            MessageBox.Show("Failed to load file:" + strLogFileName, "Error loading Logfile", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            bRetVal = false;
                        }
                        break;
                    }
                default:
                    {
                        MessageBox.Show("Can only load raw XML or raw Text version of a logfile", "Error loading Logfile", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        bRetVal = false; // unsupported log type
                        break;
                    }
            }
            return bRetVal;
        }

        /// <summary>
        /// Display a raw XML logfile in the browser.
        /// </summary>
        /// <param name="strLogFileName">Name of logfile</param>
        /// <returns>true is successful; false otherwise</returns>
        private bool ShowXMLLogFile(String strLogFileName)
        {
            // Load the XmlDocument with the XML.
            XmlDocument doc = new XmlDocument();

            try
            {
                // Clearing the resolver stops DTDs and external entities from being fetched. The
                // parsed document is only a well-formedness check and is then discarded.
                doc.XmlResolver = null;
                doc.PreserveWhitespace = true;
                doc.Load(strLogFileName);

                // The browser loads the file again from the path on its own. Only XmlException
                // counts as a failure in this method.
                objMainReportBrowser.Navigate(strLogFileName);
            }
            catch (XmlException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// display a raw text file
        /// </summary>
        /// <param name="strLogFileName">Name of logfile</param>
        /// <returns>true is successful; false otherwise</returns>
        private bool ShowTXTLogFile(String strLogFileName)
        {
            try
            {
                objMainReportBrowser.Navigate(strLogFileName);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Display file open dialog for the user to select an XSL file
        /// </summary>
        /// <returns>The XSLT object that is the user's selected XSLT</returns>
        private XSLTInfo GetXSLTFromUser()
        {
            //  Launch File-browser dialog to find the XSL file
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Open XSL Format File";
            openFileDialog.Filter = "Xslt File (*.xslt)|*.xslt|Xsl File  (*.xsl)|*.xsl|All Files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.FileName = "";

            DialogResult dialogResult = openFileDialog.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                String strFileName = openFileDialog.FileName;

                if (strFileName.Length > 0)
                {
                    // XSLTInfoFromFilename checks the file again and returns null if it no longer
                    // exists.
                    return XSLTInfoFromFilename(strFileName);
                }
            }

            return null;
        }

        /// <summary>
        /// Apply an XSL transform to the current logfile
        /// </summary>
        /// <param name="xmlReader">XML reader object with the transformation instructions</param>
        /// <param name="strFriendlyName">Name to display when reporting any errors</param>
        /// <returns></returns>
        private bool ApplyTransform(XmlTextReader xmlReader, String strFriendlyName)
        {
            // The argument enables debugging information for the compiled stylesheet.
            XslCompiledTransform myXslTransform = new XslCompiledTransform(true);
            if (null == myXslTransform)
                return false;
            try
            {
                // This clears the reader's resolver, so external entities in the stylesheet
                // document are not fetched while it is compiled.
                xmlReader.XmlResolver = null;
                myXslTransform.Load(xmlReader);
            }
            catch (Exception)
            {
                MessageBox.Show("Failed to apply transform \"" + strFriendlyName + "\"\n(invalid XSL?)", "Failed to apply transform", MessageBoxButtons.OK);
                return false;
            }

            MemoryStream OutputStream = new MemoryStream();
            if (null == OutputStream)
                return false;

            try
            {
                // The log is read from its path on every apply, so edits to the file show up the
                // next time a format is applied.
                myXslTransform.Transform(m_strLogFileName, null, OutputStream);
            }
            catch (Exception)
            {
                MessageBox.Show("Failed to apply transform \"" + strFriendlyName + "\"\n(invalid logfile?)", "Failed to apply transform", MessageBoxButtons.OK);
                return false;
            }
            // Rewind the stream after writing. Otherwise the browser starts reading at the end and
            // shows an empty page.
            OutputStream.Seek(0, SeekOrigin.Begin); // Rewind the stream

            // The browser reads from this stream, so it is handed over and not disposed here.
            objMainReportBrowser.DocumentStream = OutputStream;

            return true;
        }

        /// <summary>
        /// Displays an XML document in the report browser using the selected XSL transform.
        /// </summary>
        /// <returns>None</returns>
        private void FormatXMLDocument()
        {
            // Gest the name of the resource for the XSLT of interest
            String strResourceName = ((XSLTInfo)cboxListOfXSLTs.SelectedItem).ResourceName;

            // An empty ResourceName belongs only to the "<No Formatting>" entry, so that entry
            // returns here and never reaches the switch. A null browser Document means nothing has
            // loaded yet, so the raw XML is shown instead of a transform.
            if ("" == strResourceName || null == objMainReportBrowser.Document)
            {
                // Show logFile with no XSL applyed
                ShowXMLLogFile(m_strLogFileName);
                return;
            }

            // Load the XmlDocument with the XML.
            XmlTextReader myXMLReader;
            String strFriendlyName = "";

            switch (((XSLTInfo)cboxListOfXSLTs.SelectedItem).XSLTInfoType)
            {
                // This is reached only by a None entry with a non-empty path, because empty paths
                // return earlier.
                case XSLTINFO_TYPE.None:
                    {
                        ShowXMLLogFile(m_strLogFileName);
                        return;
                    }
                case XSLTINFO_TYPE.File:
                    {
                        // Load the reader with the data file.
                        try
                        {
                            myXMLReader = new XmlTextReader(strResourceName);
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Failed to load file:" + strResourceName, "Failed to load file", MessageBoxButtons.OK);
                            // This break leaves the switch and the method returns, so the browser
                            // keeps its previous content.
                            break;
                        }

                        strFriendlyName = strResourceName;
                        ApplyTransform(myXMLReader, strFriendlyName);
                        return;
                    }
                case XSLTINFO_TYPE.Resource:
                    {
                        // Read Transformation XML from resource
                        Assembly executingAssembly = Assembly.GetExecutingAssembly();
                        Stream xsltStream = executingAssembly.GetManifestResourceStream(strResourceName);

                        // A resource name with no matching embedded resource gives a null stream.
                        // Leaving the switch shows no message and keeps the current page.
                        if (null == xsltStream)
                            break;

                        myXMLReader = new XmlTextReader(xsltStream);
                        strFriendlyName = ((XSLTInfo)cboxListOfXSLTs.SelectedItem).FriendlyName;
                        // Apply transform to our loaded logfile and display the results.
                        ApplyTransform(myXMLReader, strFriendlyName);
                        return;
                    }
                default:
                    {
                        ShowXMLLogFile(m_strLogFileName);
                        return;
                    }
            }
        }
        /// <summary>
        /// Event - on close button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Event - on apply XSL button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApplyXSL_Click(object sender, EventArgs e)
        {
            // SelectedItem is null when the list was never filled.
            if (null == cboxListOfXSLTs.SelectedItem)
                return;

            FormatXMLDocument();
        }

        /// <summary>
        /// Event - on load XSLT button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLoadXSLT_Click(object sender, EventArgs e)
        {
            XSLTInfo newXSLTInfo = GetXSLTFromUser();
            if (null == newXSLTInfo)
                return;

            // Don't add duplicate entries
            foreach (XSLTInfo iterXSLTInfo in cboxListOfXSLTs.Items)
            {
                // This compares paths without regard to case, so "C:\X\A.XSLT" matches
                // "c:\x\a.xslt" and selects the existing entry. Embedded entries are compared by
                // resource name.
                if (newXSLTInfo.ResourceName.ToLower() == iterXSLTInfo.ResourceName.ToLower())
                {
                    // Select existing entry
                    cboxListOfXSLTs.SelectedItem = iterXSLTInfo;
                    return;
                }
            }

            // Not an existing entry so add it to the list box
            AddXSLTToListBox(newXSLTInfo);
            // Select the new entry
            cboxListOfXSLTs.SelectedItem = newXSLTInfo;
        }

        private void objMainReportBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // This runs after every load, both raw files and transform output, so the font size
            // applies to each page shown.
            objMainReportBrowser.Document.Body.Style = "font-size:10pt";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.objMainReportBrowser = new System.Windows.Forms.WebBrowser();
            this.cboxListOfXSLTs = new System.Windows.Forms.ComboBox();
            this.btnApplyXSL = new System.Windows.Forms.Button();
            this.txtFilenameAndSize = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnLoadXSLT = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClose.Location = new System.Drawing.Point(13, 422);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(103, 25);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // objMainReportBrowser
            // 
            this.objMainReportBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.objMainReportBrowser.Location = new System.Drawing.Point(12, 31);
            this.objMainReportBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.objMainReportBrowser.Name = "objMainReportBrowser";
            this.objMainReportBrowser.Size = new System.Drawing.Size(608, 385);
            this.objMainReportBrowser.TabIndex = 6;
            this.objMainReportBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.objMainReportBrowser_DocumentCompleted);
            // 
            // cboxListOfXSLTs
            // 
            this.cboxListOfXSLTs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboxListOfXSLTs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboxListOfXSLTs.FormattingEnabled = true;
            this.cboxListOfXSLTs.Location = new System.Drawing.Point(98, 4);
            this.cboxListOfXSLTs.Name = "cboxListOfXSLTs";
            this.cboxListOfXSLTs.Size = new System.Drawing.Size(457, 21);
            this.cboxListOfXSLTs.TabIndex = 7;
            // 
            // btnApplyXSL
            // 
            this.btnApplyXSL.Location = new System.Drawing.Point(12, 3);
            this.btnApplyXSL.Name = "btnApplyXSL";
            this.btnApplyXSL.Size = new System.Drawing.Size(79, 22);
            this.btnApplyXSL.TabIndex = 8;
            this.btnApplyXSL.Text = "Apply Format";
            this.btnApplyXSL.UseVisualStyleBackColor = true;
            this.btnApplyXSL.Click += new System.EventHandler(this.btnApplyXSL_Click);
            // 
            // txtFilenameAndSize
            // 
            this.txtFilenameAndSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilenameAndSize.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtFilenameAndSize.Location = new System.Drawing.Point(173, 429);
            this.txtFilenameAndSize.Name = "txtFilenameAndSize";
            this.txtFilenameAndSize.ReadOnly = true;
            this.txtFilenameAndSize.Size = new System.Drawing.Size(446, 13);
            this.txtFilenameAndSize.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(122, 429);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Log File:";
            // 
            // btnLoadXSLT
            // 
            this.btnLoadXSLT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoadXSLT.Location = new System.Drawing.Point(561, 3);
            this.btnLoadXSLT.Name = "btnLoadXSLT";
            this.btnLoadXSLT.Size = new System.Drawing.Size(59, 22);
            this.btnLoadXSLT.TabIndex = 11;
            this.btnLoadXSLT.Text = "Load...";
            this.btnLoadXSLT.UseVisualStyleBackColor = true;
            this.btnLoadXSLT.Click += new System.EventHandler(this.btnLoadXSLT_Click);
            // 
            // MainReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(632, 453);
            this.Controls.Add(this.btnLoadXSLT);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtFilenameAndSize);
            this.Controls.Add(this.btnApplyXSL);
            this.Controls.Add(this.cboxListOfXSLTs);
            this.Controls.Add(this.objMainReportBrowser);
            this.Controls.Add(this.btnClose);
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "MainReport";
            this.Text = "View Report";
            this.Load += new System.EventHandler(this.MainReport_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
