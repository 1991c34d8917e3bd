/*
 * Runs one hub connection in a window that has a main chat, a user list and a tab for each private
 * conversation. Open builds the window and its row in the main window's list, then calls Connect.
 * Connect starts a background thread that connects a TcpClient, reads Latin-1 text, cuts it at
 * each '|' and passes every command to HandleCommand. HandleCommand marshals onto the UI thread
 * before touching any control. It answers the login exchange, keeps the user list and operator
 * marks current, and routes private messages into tabs. SetCount keeps the main window's
 * user/registered/operator hub counters in step with the counted field.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DotNetLib.Windows.Forms;
using QDC.Data;
using QDC.Handlers;

namespace QDC
{
    public class frmHub : ClientChildForm
    {
        #region Members
        private System.Windows.Forms.TabControl tabs;
        private System.Windows.Forms.TabPage tabChat;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.RichTextBox txtChat;
        private System.Windows.Forms.TextBox txtInput;
        private DotNetLib.Windows.Forms.ContainerListView lvUsers;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader colNick;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader colShare;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader colDescription;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader colTag;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader colConnection;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader colEmail;
        private System.ComponentModel.IContainer components = null;
        #endregion

        // the protocol's bytes are characters one to one, as the lock and key need
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        /// <summary>
        /// Address in host:port form; it is the window title until $HubName arrives, and the
        /// window-list row text.
        /// </summary>
        public string hostname;
        /// <summary>
        /// Split out of the address by the Parsing helpers; Receive connects to these.
        /// </summary>
        private string host;
        private int port;
        /// <summary>
        /// Nick asked for; Connect falls back to DefaultUsername when it is null or empty.
        /// </summary>
        private string loginNick;
        private string password;
        /// <summary>
        /// Nick in use on the current connection; it becomes AlternateUsername after a
        /// $ValidateDenide.
        /// </summary>
        private string nick;
        /// <summary>
        /// True only when the hub asked for a password and a non-empty one was sent; it chooses a
        /// registered count over a user count.
        /// </summary>
        private bool registered;
        private int counted; // how the hub is counted in the main window: 0 not, 1 user, 2 registered, 3 operator
        /// <summary>
        /// Operator nicks from the last $OpList; ShowOp checks each user against it.
        /// </summary>
        private ArrayList ops = new ArrayList();
        /// <summary>
        /// Current connection. Each Connect replaces it and Disconnect sets it to null, so commands
        /// still arriving from an older TcpClient fail the check in HandleCommand and are dropped.
        /// </summary>
        private TcpClient client;

        #region Constructor
        /// <summary>
        /// Only records the address and login details; no network work starts until Connect.
        /// </summary>
        public frmHub(string hostname, string nick, string password)
        {
            InitializeComponent();
            this.hostname = hostname;
            this.host = QDC.Parsing.Parsing.GetAddr(hostname);
            this.port = QDC.Parsing.Parsing.GetPort(hostname);
            this.loginNick = nick;
            this.password = password;
            this.Text = hostname;
        }
        #endregion

        // opens a hub's window with its row in the window list, or brings it to the front when open
        public static void Open(string address, string nick, string password)
        {
            int port = QDC.Parsing.Parsing.GetPort(address);
            // GetPort gives -1 when the address has no port, so "host" becomes "host:411", the
            // same key as an address that gives :411.
            string hostname = QDC.Parsing.Parsing.GetAddr(address) + ":" + (port == -1 ? 411 : port);

            if (!Window.MainWindow.HubAlreadyOpen(hostname))
            {
                frmHub fh = new frmHub(hostname, nick, password);
                fh.WindowItem = new ContainerListViewItem(hostname);
                fh.WindowItem.ImageIndex = 0;
                fh.WindowItem.SubItems.Add(hostname);
                // The two "0" entries start the user count and the private-tab count that
                // Disconnect, AddUser, $Quit and OpenPM rewrite.
                fh.WindowItem.SubItems.Add("0");
                fh.WindowItem.SubItems.Add("0");
                Window.MainWindow.HubList.Items.Add(fh.WindowItem);
                fh.MdiParent = Window.MainWindow;
                fh.Show();
                // Called last, once WindowItem is set, because the handlers and Disconnect write
                // to its subitems.
                fh.Connect();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabs = new System.Windows.Forms.TabControl();
            this.tabChat = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.txtChat = new System.Windows.Forms.RichTextBox();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.lvUsers = new DotNetLib.Windows.Forms.ContainerListView();
            this.colNick = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.colShare = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.colDescription = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.colTag = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.colConnection = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.colEmail = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.tabs.SuspendLayout();
            this.tabChat.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabs
            // 
            this.tabs.Controls.Add(this.tabChat);
            this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabs.Location = new System.Drawing.Point(0, 0);
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.Size = new System.Drawing.Size(760, 400);
            this.tabs.TabIndex = 0;
            // 
            // tabChat
            // 
            this.tabChat.Controls.Add(this.splitContainer1);
            this.tabChat.Location = new System.Drawing.Point(4, 22);
            this.tabChat.Name = "tabChat";
            this.tabChat.Size = new System.Drawing.Size(752, 374);
            this.tabChat.TabIndex = 0;
            this.tabChat.Text = "Main Chat";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.txtChat);
            this.splitContainer1.Panel1.Controls.Add(this.txtInput);
            this.splitContainer1.Panel2.Controls.Add(this.lvUsers);
            this.splitContainer1.Size = new System.Drawing.Size(752, 374);
            this.splitContainer1.SplitterDistance = 480;
            this.splitContainer1.TabIndex = 0;
            // 
            // txtChat
            // 
            this.txtChat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtChat.Location = new System.Drawing.Point(0, 0);
            this.txtChat.Name = "txtChat";
            this.txtChat.ReadOnly = true;
            this.txtChat.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.txtChat.Size = new System.Drawing.Size(480, 354);
            this.txtChat.TabIndex = 1;
            this.txtChat.Text = "";
            // 
            // txtInput
            // 
            this.txtInput.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtInput.Location = new System.Drawing.Point(0, 354);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(480, 20);
            this.txtInput.TabIndex = 0;
            this.txtInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInput_KeyDown);
            // 
            // lvUsers
            // 
            this.lvUsers.Columns.AddRange(new DotNetLib.Windows.Forms.ContainerListViewColumnHeader[] {
            this.colNick,
            this.colShare,
            this.colDescription,
            this.colTag,
            this.colConnection,
            this.colEmail});
            this.lvUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvUsers.Location = new System.Drawing.Point(0, 0);
            this.lvUsers.Name = "lvUsers";
            this.lvUsers.Size = new System.Drawing.Size(268, 374);
            this.lvUsers.TabIndex = 0;
            this.lvUsers.DoubleClick += new System.EventHandler(this.lvUsers_DoubleClick);
            // 
            // colNick
            // 
            this.colNick.Text = "Nick";
            this.colNick.Width = 120;
            // 
            // colShare
            // 
            this.colShare.Text = "Share";
            this.colShare.Width = 80;
            // 
            // colDescription
            // 
            this.colDescription.Text = "Description";
            this.colDescription.Width = 150;
            // 
            // colTag
            // 
            this.colTag.Text = "Tag";
            this.colTag.Width = 150;
            // 
            // colConnection
            // 
            this.colConnection.Text = "Connection";
            // 
            // colEmail
            // 
            this.colEmail.Text = "E-Mail";
            this.colEmail.Width = 100;
            // 
            // frmHub
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 400);
            this.Controls.Add(this.tabs);
            this.Name = "frmHub";
            this.Load += new System.EventHandler(this.frmHub_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmHub_FormClosed);
            this.tabs.ResumeLayout(false);
            this.tabChat.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void frmHub_Load(object sender, EventArgs e)
        {
            DoColors();
            if (GlobalSettings.HubWindowMaximize)
                this.WindowState = FormWindowState.Maximized;
        }

        private void frmHub_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disconnect closes the socket, which ends the reader's Read. The thread's final
            // HandleCommand call then either fails on the closed window or is ignored because
            // client is null.
            Disconnect();
            Window.MainWindow.HubList.Items.Remove(WindowItem);
        }

        public override void DoColors()
        {
            txtChat.BackColor = Color.FromArgb(GlobalSettings.ChatBackgroundColor);
            txtChat.ForeColor = Color.FromArgb(GlobalSettings.DefaultForeColor);
            txtInput.BackColor = Color.FromArgb(GlobalSettings.ChatBackgroundColor);
            txtInput.ForeColor = Color.FromArgb(GlobalSettings.DefaultForeColor);
            lvUsers.BackColor = Color.FromArgb(GlobalSettings.UserlistBackgroundColor);
            lvUsers.ForeColor = Color.FromArgb(GlobalSettings.DefaultForeColor);
            lvUsers.ItemSelectedColor = Color.FromArgb(GlobalSettings.DefaultListSelectColor);
            // Tab 0 is the main chat. Each later tab holds, as its only control, the PMTabPage
            // that OpenPM built.
            for (int i = 1; i < tabs.TabPages.Count; i++)
                ((PMTabPage)tabs.TabPages[i].Controls[0]).DoColors();
        }

        public void Reconnect()
        {
            // Disconnect sets client to null first, so commands still coming from the old thread
            // fail the connection check.
            Disconnect();
            Connect();
        }

        private void Connect()
        {
            nick = (loginNick == null || loginNick == "") ? GlobalSettings.DefaultUsername : loginNick;
            // A new login counts as a plain user hub until a password is sent in answer to
            // $GetPass.
            registered = false;
            AddChat("*** Connecting to " + hostname);
            client = new TcpClient();
            Thread receiver = new Thread(new ParameterizedThreadStart(Receive));
            receiver.IsBackground = true;
            // The socket goes to the thread as its parameter. The thread keeps its own reference,
            // so its commands can be told apart from a newer connection's.
            receiver.Start(client);
        }

        private void Disconnect()
        {
            if (client != null)
                client.Close();
            client = null;
            // Takes this hub out of the main window's counters; a later $Hello counts it again.
            SetCount(0);
            lvUsers.Items.Clear();
            WindowItem.SubItems[2].Text = "0";
        }

        // the worker thread: connects, then hands each command of the stream to the window
        private void Receive(object connection)
        {
            TcpClient c = (TcpClient)connection;
            try
            {
                // The connect blocks here, on the worker thread rather than the UI thread.
                c.Connect(host, port);
                NetworkStream stream = c.GetStream();
                byte[] buffer = new byte[4096];
                // Holds a command not yet ended by '|', carried over to the next read.
                string rest = "";
                int n, end;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // Latin-1 maps each byte to one char, so a command split across two reads
                    // joins back exactly.
                    rest += Latin1.GetString(buffer, 0, n);
                    while ((end = rest.IndexOf('|')) >= 0)
                    {
                        // With rest "$HubName X|$Hel", "$HubName X" is handled and "$Hel" waits
                        // for more bytes. An empty piece between two '|' arrives as "" and shows
                        // as an empty chat line.
                        HandleCommand(c, rest.Substring(0, end));
                        rest = rest.Substring(end + 1);
                    }
                }
            }
            catch (Exception)
            {
            }
            try
            {
                // A clean close (Read returns 0), a refused connect and a read error all end in
                // this one null report.
                HandleCommand(c, null);
            }
            catch (Exception)
            {
                // the window is closed
            }
        }

        private void Send(string command)
        {
            try
            {
                byte[] bytes = Latin1.GetBytes(command);
                // After Disconnect client is null, and the exception this causes is swallowed like
                // any other send error.
                client.GetStream().Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                // a lost connection is told by the receiving thread
            }
        }

        // one command from the hub; null when the connection is lost
        private void HandleCommand(object connection, string cmd)
        {
            // Invoke blocks the reader until the UI thread has handled the command, so commands
            // are handled in stream order.
            if (this.InvokeRequired)
            {
                ObjectWithStringParameterCallback d = new ObjectWithStringParameterCallback(HandleCommand);
                this.Invoke(d, new object[] { connection, cmd });
                return;
            }
            if (connection != client)
                return; // from a connection that was dropped

            if (cmd == null)
            {
                Disconnect();
                AddChat("*** Connection lost");
            }
            else if (cmd.StartsWith("$Lock "))
            {
                // "$Lock ABC Pk=xyz" leaves "ABC"; a lock without " Pk=" is used whole.
                string lck = cmd.Substring(6);
                if (lck.IndexOf(" Pk=") >= 0)
                    lck = lck.Substring(0, lck.IndexOf(" Pk="));
                // The key and the nick validation go out in one write.
                Send("$Key " + QDC.Parsing.Parsing.LockToKey(lck) + "|$ValidateNick " + nick + "|");
            }
            else if (cmd.StartsWith("$HubName "))
            {
                this.Text = cmd.Substring(9);
                WindowItem.Text = this.Text;
            }
            else if (cmd.StartsWith("$ValidateDenide"))
            {
                // The alternate nick is tried once. If it is denied too, the denial is only
                // reported.
                if (nick == GlobalSettings.AlternateUsername)
                {
                    AddChat("*** The nick " + nick + " is taken");
                }
                else
                {
                    nick = GlobalSettings.AlternateUsername;
                    Send("$ValidateNick " + nick + "|");
                }
            }
            else if (cmd == "$GetPass")
            {
                registered = (password != null && password != "");
                if (registered)
                    Send("$MyPass " + password + "|");
                else
                    AddChat("*** The hub asks for a password");
            }
            else if (cmd == "$BadPass")
            {
                AddChat("*** Wrong password");
            }
            else if (cmd == "$Hello " + nick && counted == 0)
            {
                SetCount(registered ? 2 : 1);
                ExtUsrData me = new ExtUsrData(nick);
                me.Description = GlobalSettings.DefaultDescription;
                // The H: counts are read after SetCount, so they already include this hub.
                me.Tag = "<QDC V:" + GlobalSettings.Version + ",M:P,H:" + Window.MainWindow.HubCountUser + "/"
                    + Window.MainWindow.HubCountReg + "/" + Window.MainWindow.HubCountOp + ",S:0>";
                me.Connection = GlobalSettings.Connection;
                me.Flag = 1;
                me.Email = "";
                // Version, nick-list request and our own info go out in one write.
                Send("$Version 1,0091|$GetNickList|$MyINFO $ALL " + me + "|");
            }
            else if (cmd.StartsWith("$MyINFO "))
            {
                // AddUser replaces any existing row with the same nick.
                AddUser(ExtUsrData.Create(cmd));
            }
            else if (cmd.StartsWith("$OpList "))
            {
                // "$OpList a$$b$$" gives ["a", "b"]; RemoveEmptyEntries drops the empty piece
                // after the trailing "$$".
                ops = new ArrayList(cmd.Substring(8).Split(new string[] { "$$" }, StringSplitOptions.RemoveEmptyEntries));
                // Every row's bold mark is reapplied against the new list.
                foreach (ListViewItem item in lvUsers.Items)
                    ShowOp(item);
                // A hub not yet greeted stays uncounted. An op list without our nick leaves the
                // count as it is.
                if (ops.Contains(nick) && counted != 0)
                    SetCount(3);
            }
            else if (cmd.StartsWith("$Quit "))
            {
                // Rows are found by the Name that AddUser gave them, the nick.
                ListViewItem item = lvUsers.Items[cmd.Substring(6)];
                if (item != null)
                {
                    lvUsers.Items.Remove(item);
                    ((ExtUsrData)item.Tag).ChangeOnline(false);
                    WindowItem.SubItems[2].Text = lvUsers.Items.Count.ToString();
                }
            }
            else if (cmd.StartsWith("$To: "))
            {
                // $To: <me> From: <sender> $<<sender>> <text>
                int from = cmd.IndexOf(" From: ");
                // With "$To: me From: bob $<bob> hi", the sender runs from from+7 for text-from-8
                // chars, giving "bob", and "<bob> hi" is appended to that tab.
                int text = cmd.IndexOf('$', from);
                OpenPM(cmd.Substring(from + 7, text - from - 8)).PMTextBox.AppendText(cmd.Substring(text + 1) + "\n");
                // Icon 1 marks the window-list row while another child window is active.
                if (Window.MainWindow.ActiveMdiChild != this)
                    WindowItem.ImageIndex = 1;
            }
            else if (!cmd.StartsWith("$"))
            {
                AddChat(cmd);
            }
        }

        private void AddChat(string line)
        {
            txtChat.AppendText(line + "\n");
        }

        private void AddUser(ExtUsrData user)
        {
            // The old row is looked up before the new one is added, so a repeated $MyINFO replaces
            // the row instead of doubling it.
            ListViewItem old = lvUsers.Items[user.Nick];
            TabPage page = PMTab(user.Nick);
            ContainerListViewItem item = new ContainerListViewItem(user.Nick);

            item.Name = user.Nick;
            item.Tag = user;
            item.SubItems.Add(user.ShareSize.Formatted);
            item.SubItems.Add(user.Description);
            item.SubItems.Add(user.Tag);
            item.SubItems.Add(user.Connection);
            item.SubItems.Add(user.Email);
            // Needs item.Tag, which is set just above.
            ShowOp(item);
            if (old != null)
                lvUsers.Items.Remove(old);
            lvUsers.Items.Add(item);
            WindowItem.SubItems[2].Text = lvUsers.Items.Count.ToString();

            if (page != null)
            {
                // page.Tag holds the status callback that OpenPM built, and it moves to the new
                // data object.
                user.OnlineChange = (BooleanParameterCallback)page.Tag;
                // Only a user with no old row is announced as back, so an info update for a listed
                // user says nothing.
                if (old == null)
                    user.ChangeOnline(true);
            }
        }

        private void ShowOp(ListViewItem item)
        {
            ExtUsrData user = (ExtUsrData)item.Tag;
            user.Op = ops.Contains(user.Nick);
            // Bold marks an operator.
            item.Font = new Font(lvUsers.Font, user.Op ? FontStyle.Bold : FontStyle.Regular);
        }

        // counts this hub in the main window's "Hubs: u/r/o" as the given kind, in place of the last
        private void SetCount(int kind)
        {
            mainFrm main = Window.MainWindow;
            if (counted == 1) main.HubCountUser--;
            if (counted == 2) main.HubCountReg--;
            if (counted == 3) main.HubCountOp--;
            if (kind == 1) main.HubCountUser++;
            if (kind == 2) main.HubCountReg++;
            if (kind == 3) main.HubCountOp++;
            // From counted 2 to kind 3, HubCountReg drops by one and HubCountOp rises by one; kind
            // 0 only removes.
            counted = kind;
        }

        private TabPage PMTab(string who)
        {
            // Starts at 1 to skip the main chat; private tabs are matched by their text, the nick.
            for (int i = 1; i < tabs.TabPages.Count; i++)
            {
                if (tabs.TabPages[i].Text == who)
                    return tabs.TabPages[i];
            }
            return null;
        }

        // the user's private-message tab, opened when there is none
        private PMTabPage OpenPM(string who)
        {
            TabPage page = PMTab(who);
            if (page == null)
            {
                PMTabPage pm = new PMTabPage();
                pm.Dock = DockStyle.Fill;
                pm.ChatTextBox.KeyDown += delegate(object sender, KeyEventArgs e)
                {
                    if (e.KeyCode == Keys.Enter)
                    {
                        // Suppressing the key keeps Enter out of the input box.
                        e.SuppressKeyPress = true;
                        // Same "$To: ... From: ... $<nick> text" form that HandleCommand reads for
                        // incoming messages.
                        Send("$To: " + who + " From: " + nick + " $<" + nick + "> " + pm.ChatTextBox.Text + "|");
                        pm.PMTextBox.AppendText("<" + nick + "> " + pm.ChatTextBox.Text + "\n");
                        pm.ChatTextBox.Clear();
                    }
                };
                page = new TabPage(who);
                page.Controls.Add(pm);
                // Kept in page.Tag so AddUser can hand it to a later ExtUsrData for the same nick.
                page.Tag = new BooleanParameterCallback(delegate(bool online)
                {
                    pm.PMStatusStrip.Items.Clear();
                    pm.PMStatusStrip.Items.Add(who + (online ? " is back on the hub" : " has left the hub"));
                });
                // A user already listed gets the callback now; later arrivals get it in AddUser.
                if (lvUsers.Items[who] != null)
                    ((ExtUsrData)lvUsers.Items[who].Tag).OnlineChange = (BooleanParameterCallback)page.Tag;
                tabs.TabPages.Add(page);
                // Counts the private tabs only, leaving out the main chat.
                WindowItem.SubItems[3].Text = (tabs.TabPages.Count - 1).ToString();
            }
            return (PMTabPage)page.Controls[0];
        }

        private void lvUsers_DoubleClick(object sender, EventArgs e)
        {
            if (lvUsers.SelectedItems.Count > 0)
                tabs.SelectedTab = (TabPage)OpenPM(lvUsers.SelectedItems[0].Name).Parent;
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && txtInput.Text != "")
            {
                e.SuppressKeyPress = true;
                // Main chat goes out as "<nick> text|".
                Send("<" + nick + "> " + txtInput.Text + "|");
                txtInput.Clear();
            }
        }
    }
}
