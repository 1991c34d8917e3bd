/*
 * Downloads a public hub list from the address chosen in the combo box and shows one row per hub
 * in a multi-column list view, with hub and user totals in the status bar. Load fills the combo
 * from GlobalSettings.HublistAddressList, selects the first entry and queues GetHubs on the thread
 * pool; Refresh queues the same work. GetHubs fetches the address over HTTP, picks a decoder by
 * the address suffix, and hands the text to GenerateHubList for XML or GenerateOldHubList for
 * pipe-separated lines. Those parsers and SetStatus marshal themselves onto the UI thread with
 * Invoke before touching any control.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DotNetLib.Windows.Forms;
using ICSharpCode.SharpZipLib.BZip2;
using QDC.Parsing;
using QDC.Handlers;

namespace QDC
{
    /// <summary>
    /// DoColors overrides the base form's colour hook, and WindowItem, used in Load and FormClosed,
    /// comes from the ClientChildForm base.
    /// </summary>
    public class frmHublist : ClientChildForm
    {
        #region Members
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DotNetLib.Windows.Forms.ContainerListView lvHubs;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader1;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader2;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader3;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader4;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader5;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader6;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader7;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader8;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader9;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader10;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader11;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ImageList HublistDropdown;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.ComboBox cbHubLists;
        private System.Windows.Forms.ToolStripStatusLabel lblHubs;
        private System.Windows.Forms.ToolStripStatusLabel lblUsers;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructor
        public frmHublist()
        {
            InitializeComponent();
        }
        #endregion

        private System.Threading.Thread HublistThread;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The eleven list columns are added in the same order as the array indices that both
        /// parsers fill, so index 0 is Name, 1 Description, 2 Usercount, 3 Address and so on.
        /// Usercount, column index 2, is set to sort as an integer and descending by default. The
        /// button, Load and FormClosed handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHublist));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvHubs = new DotNetLib.Windows.Forms.ContainerListView();
            this.containerListViewColumnHeader1 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader2 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader3 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader4 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader5 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader6 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader7 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader8 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader9 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader10 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader11 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbHubLists = new System.Windows.Forms.ComboBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.HublistDropdown = new System.Windows.Forms.ImageList(this.components);
            this.lblHubs = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblUsers = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.lblHubs,
            this.lblUsers});
            this.statusStrip1.Location = new System.Drawing.Point(0, 217);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(870, 24);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblStatus
            // 
            this.lblStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(763, 19);
            this.lblStatus.Spring = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.lvHubs);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.Size = new System.Drawing.Size(870, 217);
            this.splitContainer1.SplitterDistance = 155;
            this.splitContainer1.TabIndex = 1;
            // 
            // lvHubs
            // 
            this.lvHubs.Columns.AddRange(new DotNetLib.Windows.Forms.ContainerListViewColumnHeader[] {
            this.containerListViewColumnHeader1,
            this.containerListViewColumnHeader2,
            this.containerListViewColumnHeader3,
            this.containerListViewColumnHeader4,
            this.containerListViewColumnHeader5,
            this.containerListViewColumnHeader6,
            this.containerListViewColumnHeader7,
            this.containerListViewColumnHeader8,
            this.containerListViewColumnHeader9,
            this.containerListViewColumnHeader10,
            this.containerListViewColumnHeader11});
            this.lvHubs.ColumnSortColor = System.Drawing.Color.Transparent;
            this.lvHubs.DefaultItemHeight = 20;
            this.lvHubs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvHubs.Location = new System.Drawing.Point(0, 0);
            this.lvHubs.Name = "lvHubs";
            this.lvHubs.Size = new System.Drawing.Size(870, 155);
            this.lvHubs.TabIndex = 0;
            // 
            // containerListViewColumnHeader1
            // 
            this.containerListViewColumnHeader1.CustomSortTag = null;
            this.containerListViewColumnHeader1.Tag = null;
            this.containerListViewColumnHeader1.Text = "Name";
            this.containerListViewColumnHeader1.Width = 300;
            // 
            // containerListViewColumnHeader2
            // 
            this.containerListViewColumnHeader2.CustomSortTag = null;
            this.containerListViewColumnHeader2.DisplayIndex = 1;
            this.containerListViewColumnHeader2.Tag = null;
            this.containerListViewColumnHeader2.Text = "Description";
            this.containerListViewColumnHeader2.Width = 250;
            // 
            // containerListViewColumnHeader3
            // 
            this.containerListViewColumnHeader3.CustomSortTag = null;
            this.containerListViewColumnHeader3.DefaultSortOrder = System.Windows.Forms.SortOrder.Descending;
            this.containerListViewColumnHeader3.DisplayIndex = 2;
            this.containerListViewColumnHeader3.SortDataType = DotNetLib.Windows.Forms.SortDataType.Integer;
            this.containerListViewColumnHeader3.Tag = null;
            this.containerListViewColumnHeader3.Text = "Usercount";
            // 
            // containerListViewColumnHeader4
            // 
            this.containerListViewColumnHeader4.CustomSortTag = null;
            this.containerListViewColumnHeader4.DisplayIndex = 3;
            this.containerListViewColumnHeader4.Tag = null;
            this.containerListViewColumnHeader4.Text = "Address";
            this.containerListViewColumnHeader4.Width = 180;
            // 
            // containerListViewColumnHeader5
            // 
            this.containerListViewColumnHeader5.CustomSortTag = null;
            this.containerListViewColumnHeader5.DisplayIndex = 4;
            this.containerListViewColumnHeader5.Tag = null;
            this.containerListViewColumnHeader5.Text = "Country";
            // 
            // containerListViewColumnHeader6
            // 
            this.containerListViewColumnHeader6.CustomSortTag = null;
            this.containerListViewColumnHeader6.DisplayIndex = 5;
            this.containerListViewColumnHeader6.Tag = null;
            this.containerListViewColumnHeader6.Text = "Share Size";
            this.containerListViewColumnHeader6.Width = 120;
            // 
            // containerListViewColumnHeader7
            // 
            this.containerListViewColumnHeader7.CustomSortTag = null;
            this.containerListViewColumnHeader7.DisplayIndex = 6;
            this.containerListViewColumnHeader7.Tag = null;
            this.containerListViewColumnHeader7.Text = "Min Share";
            // 
            // containerListViewColumnHeader8
            // 
            this.containerListViewColumnHeader8.CustomSortTag = null;
            this.containerListViewColumnHeader8.DisplayIndex = 7;
            this.containerListViewColumnHeader8.Tag = null;
            this.containerListViewColumnHeader8.Text = "Min Slots";
            // 
            // containerListViewColumnHeader9
            // 
            this.containerListViewColumnHeader9.CustomSortTag = null;
            this.containerListViewColumnHeader9.DisplayIndex = 8;
            this.containerListViewColumnHeader9.Tag = null;
            this.containerListViewColumnHeader9.Text = "Max Hubs";
            // 
            // containerListViewColumnHeader10
            // 
            this.containerListViewColumnHeader10.CustomSortTag = null;
            this.containerListViewColumnHeader10.DisplayIndex = 9;
            this.containerListViewColumnHeader10.Tag = null;
            this.containerListViewColumnHeader10.Text = "Max Users";
            // 
            // containerListViewColumnHeader11
            // 
            this.containerListViewColumnHeader11.CustomSortTag = null;
            this.containerListViewColumnHeader11.DisplayIndex = 10;
            this.containerListViewColumnHeader11.Tag = null;
            this.containerListViewColumnHeader11.Text = "Rating";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbHubLists);
            this.groupBox1.Controls.Add(this.btnRefresh);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Location = new System.Drawing.Point(317, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(541, 52);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Hublists";
            // 
            // cbHubLists
            // 
            this.cbHubLists.FormattingEnabled = true;
            this.cbHubLists.Location = new System.Drawing.Point(6, 19);
            this.cbHubLists.Name = "cbHubLists";
            this.cbHubLists.Size = new System.Drawing.Size(324, 21);
            this.cbHubLists.TabIndex = 3;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(441, 19);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(90, 21);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(336, 19);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(99, 21);
            this.button1.TabIndex = 1;
            this.button1.Text = "Configure";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // HublistDropdown
            // 
            this.HublistDropdown.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("HublistDropdown.ImageStream")));
            this.HublistDropdown.TransparentColor = System.Drawing.Color.Transparent;
            this.HublistDropdown.Images.SetKeyName(0, "Hub.ico");
            // 
            // lblHubs
            // 
            this.lblHubs.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblHubs.Name = "lblHubs";
            this.lblHubs.Size = new System.Drawing.Size(48, 19);
            this.lblHubs.Text = "0 Hubs";
            // 
            // lblUsers
            // 
            this.lblUsers.Name = "lblUsers";
            this.lblUsers.Size = new System.Drawing.Size(44, 19);
            this.lblUsers.Text = "0 Users";
            // 
            // frmHublist
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(870, 241);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmHublist";
            this.Text = "Public Hubs";
            this.Load += new System.EventHandler(this.frmHublist_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmHublist_FormClosed);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

            /// <summary>
            /// GetHubs calls this from a pool thread, so the call re-enters itself through Invoke,
            /// which blocks the worker until the UI thread has set the label.
            /// </summary>
            private void SetStatus(string text)
        {
            if (this.InvokeRequired)
            {
                StringParameterCallback d = new StringParameterCallback(SetStatus);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                lblStatus.Text = text;
            }
        }

        /// <summary>
        /// This rebuilds the combo from the settings list, clearing it first so that repeated calls
        /// after the Configure dialog do not add duplicate entries.
        /// </summary>
        private void GetHubListAddresses() { 
            cbHubLists.Items.Clear();

            for (int i = 0; i < GlobalSettings.HublistAddressList.Count; i++)
            {
                    cbHubLists.Items.Add(GlobalSettings.HublistAddressList[i]);
            }
        }
        /// <summary>
        /// This finds each "&lt;Hub " tag and reads every attribute by searching forward from just
        /// past the tag start for the attribute name, then taking the text up to the next quote.
        /// Values go into fixed slots: 0 Name, 1 Description, 2 Users, 3 Address, 4 Country, 6
        /// Minshare, 8 Maxhubs and 9 Maxusers. Slots 5, 7 and 10 stay null, so Share Size, Min
        /// Slots and Rating are left empty.
        /// </summary>
        private void GenerateHubList(string s)
        {
            if (lvHubs.InvokeRequired)
            {
                StringParameterCallback d = new StringParameterCallback(GenerateHubList);
                lvHubs.Invoke(d, new object[] { s });
            }
            else
            {
                lvHubs.Items.Clear();
                lvHubs.BeginUpdate();
                int nPosEntry = 0;
                int tusers = 0;

                while (true)
                {
                    // IndexOf returns -1 once no tag remains, which ends the loop, and a match at
                    // index 0 ends it as well.
                    nPosEntry = s.IndexOf("<Hub ", nPosEntry);
                    if (nPosEntry <= 0)
                        break;

                    int start;
                    int end;
                    string[] array = new string[11];

                    start = s.IndexOf("Name=\"", nPosEntry + 5);
                    // Adding 6, the length of Name=" with its quote, moves start onto the first
                    // character of the value. For Name="Foo" found at 100, start becomes 106, the
                    // closing quote is at 109, and the substring of length 3 is Foo.
                    start = start + 6;
                    end = s.IndexOf("\"", start);

                    array[0] = QDC.Parsing.Parsing.UnescapeXML(s.Substring(start, end - start));

                    start = s.IndexOf("Address=\"", nPosEntry + 5);
                    start = start + 9;
                    end = s.IndexOf("\"", start);

                    array[3] = s.Substring(start, end - start);

                    start = s.IndexOf("Description=\"", nPosEntry + 5);
                    start = start + 13;
                    end = s.IndexOf("\"", start);

                    array[1] = QDC.Parsing.Parsing.UnescapeXML(s.Substring(start, end - start));

                    start = s.IndexOf("Country=\"", nPosEntry + 5);
                    start = start + 9;
                    end = s.IndexOf("\"", start);

                    array[4] = QDC.Parsing.Parsing.UnescapeXML(s.Substring(start, end - start));

                    start = s.IndexOf("Users=\"", nPosEntry + 5);
                    start = start + 7;
                    end = s.IndexOf("\"", start);

                    array[2] = s.Substring(start, end - start);
                    // A user count that is not a whole number adds 0 to the status-bar total, but
                    // its raw text is still shown in the row.
                    tusers += QDC.Parsing.Parsing.IsWholeNumber(array[2]) ? Convert.ToInt32(array[2]) : 0;

                    start = s.IndexOf("Minshare=\"", nPosEntry + 5);
                    start = start + 10;
                    end = s.IndexOf("\"", start);

                    array[6] = s.Substring(start, end - start);

                    start = s.IndexOf("Maxhubs=\"", nPosEntry + 5);
                    start = start + 9;
                    end = s.IndexOf("\"", start);

                    array[8] = s.Substring(start, end - start);

                    start = s.IndexOf("Maxusers=\"", nPosEntry + 5);
                    start = start + 10;
                    end = s.IndexOf("\"", start);

                    array[9] = s.Substring(start, end - start);

                    // Moving past the 5-character "<Hub " makes the next IndexOf find the
                    // following tag instead of matching this one again.
                    nPosEntry = nPosEntry + 6;
                    ContainerListViewItem item = new ContainerListViewItem(array[0]);
                    // Ten sub-items fill columns 1 to 10 from array[1] to array[10], and the item
                    // text itself holds column 0, the name.
                    ContainerListViewSubItem[] subItems = new ContainerListViewSubItem[10];
                    for (int ndx = 0; ndx < subItems.Length; ndx++)
                    {
                        subItems[ndx] = new ContainerListViewSubItem(ndx);
                        subItems[ndx].Text = array[ndx + 1];
                        item.SubItems.Add(subItems[ndx]);
                    }
                    lvHubs.Items.Add(item);

                }
            // The rows are sorted by column index 2, the integer-typed Usercount column.
            lvHubs.Sort(2, false, false);
            lvHubs.EndUpdate();
            lblUsers.Text = tusers + " Users";
            lblHubs.Text = lvHubs.Items.Count + " Hubs";
        }
        }
        /// <summary>
        /// The older format has one hub per line, as name|address|description|users, and any extra
        /// fields are ignored. Lines are split on one or more CRs followed by one or more LFs. For
        /// "Hub|host:411|Desc|42", Hub goes to the Name column, host:411 to Address (column 3),
        /// Desc to Description and 42 to Usercount.
        /// </summary>
        private void GenerateOldHubList(string s)
        {
            if (lvHubs.InvokeRequired)
            {
                StringParameterCallback d = new StringParameterCallback(GenerateOldHubList);
                lvHubs.Invoke(d, new object[] { s });
            }
            else
            {
                int tUsers = 0;
                lvHubs.Items.Clear();
                lvHubs.BeginUpdate();
                // Escaping is needed because a bare | in a regex means alternation, which would
                // split between every character.
                string pat = Regex.Escape("|");

                string[] lines = Regex.Split(s, @"\r+\n+");
                if (lines != null)
                {
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string[] fields = Regex.Split(lines[i], pat);
                        // Lines with fewer than four fields, such as an empty last line, are
                        // skipped and are counted neither as hubs nor as users.
                        if (fields.Length >= 4)
                        {
                            string[] array = new string[11];
                            array[0] = fields[0];
                            array[3] = fields[1];
                            array[1] = fields[2];
                            array[2] = fields[3];
                            tUsers += QDC.Parsing.Parsing.IsWholeNumber(array[2]) ? Convert.ToInt32(array[2]) : 0;

                            ContainerListViewItem cListItem = new ContainerListViewItem(array[0]);
                            ContainerListViewSubItem[] cListSubItems = new ContainerListViewSubItem[10];
                            for (int ndx = 0; ndx < cListSubItems.Length; ndx++)
                            {
                                cListSubItems[ndx] = new ContainerListViewSubItem(ndx);
                                cListSubItems[ndx].Text = array[ndx + 1];
                                cListItem.SubItems.Add(cListSubItems[ndx]);
                            }
                            lvHubs.Items.Add(cListItem);
                        }
                    }
                }
                lvHubs.Sort(2, false, false);
                lvHubs.EndUpdate();
                lblHubs.Text = lvHubs.Items.Count + " Hubs";
                lblUsers.Text = tUsers + " Users";
            }
        }
        /// <summary>
        /// The combo text is read here on the UI thread and passed in as the work item's state, so
        /// the pool thread never reads the combo itself. Nothing is fetched when no addresses are
        /// configured.
        /// </summary>
        private void frmHublist_Load(object sender, EventArgs e)
        {
            WindowItem.Text = this.Text;
            GetHubListAddresses();
            if (cbHubLists.Items.Count > 0)
                cbHubLists.SelectedItem = cbHubLists.Items[0];

            DoColors();

            if (cbHubLists.Items.Count > 0)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(GetHubs), cbHubLists.Text);
            }
        }

        /// <summary>
        /// The address list is reloaded only when the dialog returns OK. The dialog is disposed
        /// explicitly because a form shown with ShowDialog is not disposed when it closes.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ConfigureHublists ch = new ConfigureHublists();
            if (ch.ShowDialog() == DialogResult.OK)
            {
                GetHubListAddresses();
            }
            ch.Dispose();
        }

        private void GetHubs(object hublist)
        {
            string strHost = (string)hublist;
            if (strHost != "")
            {
                if (!strHost.StartsWith("http://"))
                    strHost = "http://" + strHost;

                SetStatus("Attempting to retrieve list from " + strHost);

                string inBuf;
                StreamReader sr;
                System.IO.Stream st = null;
                BZip2InputStream bz2Stream = null;
                WebResponse ws = null;
                HttpWebRequest Web = (HttpWebRequest)WebRequest.Create(new Uri(strHost));
                Web.AllowAutoRedirect = false;
                Web.Method = "GET";
                Web.ProtocolVersion = new Version("1.0");
                Web.Timeout = 20000;

                // The response is closed in finally on every path, including the early returns
                // taken when the BZip2 stream cannot be created.
                try
                {
                    ws = Web.GetResponse();
                    st = ws.GetResponseStream();
                    if (st != null)
                    {
                        // The suffix picks the format: .xml.bz2 and .config.bz2 are decompressed
                        // first, then .xml text goes to the XML parser and .config text to the
                        // line parser. The text is decoded with Encoding.Default, the system's
                        // default code page.
                        if (strHost.EndsWith(".xml.bz2"))
                        {
                            try
                            {
                                bz2Stream = new BZip2InputStream(st);
                            }
                            catch (Exception ex)
                            {
                                SetStatus(ex.Message + " - " + strHost);
                                return;
                            }
                            sr = new StreamReader(bz2Stream, System.Text.Encoding.Default);
                            inBuf = sr.ReadToEnd();
                            GenerateHubList(inBuf);
                            SetStatus("Hublist successfully retrieved from " + strHost);
                        }
                        else if (strHost.EndsWith(".config.bz2"))
                        {
                            try
                            {
                                bz2Stream = new BZip2InputStream(st);
                            }
                            catch (Exception ex)
                            {
                                SetStatus(ex.Message + " - " + strHost);
                                return;
                            }
                            sr = new StreamReader(bz2Stream, System.Text.Encoding.Default);
                            inBuf = sr.ReadToEnd();
                            GenerateOldHubList(inBuf);
                            SetStatus("Hublist successfully retrieved from " + strHost);
                        }
                        else if (strHost.EndsWith(".xml"))
                        {
                            sr = new StreamReader(st, System.Text.Encoding.Default);
                            inBuf = sr.ReadToEnd();
                            GenerateHubList(inBuf);
                            SetStatus("Hublist successfully retrieved from " + strHost);
                        }
                        else if (strHost.EndsWith(".config"))
                        {
                            sr = new StreamReader(st, System.Text.Encoding.Default);
                            inBuf = sr.ReadToEnd();
                            GenerateOldHubList(inBuf);
                            SetStatus("Hublist successfully retrieved from " + strHost);
                        }
                        else
                        {
                            SetStatus("The requested file is in an unknown format. - " + strHost);
                        }
                    }
                }
                catch (System.Exception ebase)
                {
                    // Errors such as timeouts, name lookup failures or error status codes raised
                    // by GetResponse end up in the status bar. This is skipped once the form is
                    // disposed, since SetStatus would then Invoke on a destroyed form.
                    if (!this.IsDisposed)
                        SetStatus(ebase.Message);
                }
                finally
                {
                    if (ws != null)
                        ws.Close();
                }
            }

        }

        /// <summary>
        /// The settings hold colours as packed ARGB integers, which FromArgb turns back into Color
        /// values.
        /// </summary>
        public override void DoColors()
        {
            lvHubs.BackColor = Color.FromArgb(GlobalSettings.DefaultListBackgroundColor);
            lvHubs.ItemSelectedColor = Color.FromArgb(GlobalSettings.DefaultListSelectColor);
            lvHubs.ForeColor = Color.FromArgb(GlobalSettings.DefaultForeColor);
        }

        /// <summary>
        /// Closing the form removes its entry from the main window's HubList.
        /// </summary>
        private void frmHublist_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Window.MainWindow.HubList.Items.Remove(WindowItem);
        }

        /// <summary>
        /// This fetches whatever text the combo currently shows, which may be an address typed by
        /// hand rather than a saved one.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (cbHubLists.Items.Count > 0)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(GetHubs), cbHubLists.Text);
            }
        }
    }
}
