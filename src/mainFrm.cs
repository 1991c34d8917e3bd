/*
 * The main MDI window of the client. It hosts child windows for hubs, favorites and the public hub
 * list, and keeps a side list with one item per child so that selecting an item brings that window
 * forward. Three static hub counters feed a status-bar label, and setting any of them through its
 * property rebuilds the label, on the UI thread even when called from another one. On load it
 * opens favorites marked for auto-connect, and every size change stores the maximized state in the
 * client settings.
 */
namespace QDC
{
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Net.Sockets;

    public class mainFrm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Static, so the counts are shared by every instance; writing these fields directly skips
        /// the label refresh, which only the properties trigger.
        /// </summary>
        public static short hubcountuser = 0;
        public static short hubcountreg = 0;
        public static short hubcountop = 0;

        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel lblHubs;
        private System.Windows.Forms.ImageList tabsImgList;
        private NETXP.Controls.Bars.CommandBarManager commandBarManager1;
        private NETXP.Controls.Bars.CommandBarDock commandBarDockBottom;
        private NETXP.Controls.Bars.CommandBarDock commandBarDockLeft;
        private NETXP.Controls.Bars.CommandBarDock commandBarDockRight;
        private NETXP.Controls.Bars.CommandBarDock commandBarDockTop;
        private NETXP.Controls.Bars.CommandBar cBMain;
        private NETXP.Controls.Bars.CommandBarButtonItem btnReconnect;
        public DotNetLib.Windows.Forms.ContainerListView HubList;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader1;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader2;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader3;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader containerListViewColumnHeader4;
        private System.Windows.Forms.Splitter splitter1;
        private NETXP.Controls.Bars.CommandBarButtonItem btnHublist;
        private NETXP.Controls.Bars.CommandBarSeparatorItem Separator1;
        private NETXP.Controls.Bars.CommandBarButtonItem btnFavs;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mQuickConnect;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mViewFavorites;
        private System.Windows.Forms.ToolStripMenuItem mSettings;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.ComponentModel.IContainer components;


        public mainFrm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// The setter stores into the shared static field and then rebuilds lblHubs; the other two
        /// counters follow the same pattern.
        /// </summary>
        public short HubCountUser
        {
            get
            {
                return(hubcountuser);
            }
            set
            {
                hubcountuser = value;
                SetHubsLabel();
            }
        }

        public short HubCountReg
        {
            get
            {
                return(hubcountreg);
            }
            set
            {
                hubcountreg = value;
                SetHubsLabel();
            }
        }

        public short HubCountOp
        {
            get
            {
                return(hubcountop);
            }
            set
            {
                hubcountop = value;
                SetHubsLabel();
            }
        }

        /// <summary>
        /// When called off the UI thread it re-enters itself through Invoke on the status strip, so
        /// the label is written only on the thread that owns it. For example, counts 3, 1 and 0
        /// give "Hubs: 3/1/0".
        /// </summary>
        public void SetHubsLabel()
        {
            if (statusStrip1.InvokeRequired)
            {
                Handlers.VoidParameterCallback d = new Handlers.VoidParameterCallback(SetHubsLabel);
                statusStrip1.Invoke(d);
            }
            else
            {
                lblHubs.Text = "Hubs: " + HubCountUser + "/" + HubCountReg + "/" + HubCountOp;
            }
        }

        /// <summary>
        /// Called from Dispose(true) to free the container that owns components such as the image
        /// list.
        /// </summary>
        private void ReleaseComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mainFrm));
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mQuickConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.mSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mViewFavorites = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblHubs = new System.Windows.Forms.ToolStripStatusLabel();
            this.tabsImgList = new System.Windows.Forms.ImageList(this.components);
            this.commandBarManager1 = new NETXP.Controls.Bars.CommandBarManager();
            this.commandBarDockBottom = new NETXP.Controls.Bars.CommandBarDock();
            this.commandBarDockLeft = new NETXP.Controls.Bars.CommandBarDock();
            this.commandBarDockRight = new NETXP.Controls.Bars.CommandBarDock();
            this.commandBarDockTop = new NETXP.Controls.Bars.CommandBarDock();
            this.cBMain = new NETXP.Controls.Bars.CommandBar();
            this.btnHublist = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.Separator1 = new NETXP.Controls.Bars.CommandBarSeparatorItem();
            this.btnReconnect = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.HubList = new DotNetLib.Windows.Forms.ContainerListView();
            this.containerListViewColumnHeader1 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader2 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader3 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.containerListViewColumnHeader4 = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.btnFavs = new NETXP.Controls.Bars.CommandBarButtonItem();
            this.mainMenu.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.commandBarDockTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cBMain)).BeginInit();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.SystemColors.Control;
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.mainMenu.Size = new System.Drawing.Size(898, 24);
            this.mainMenu.TabIndex = 3;
            this.mainMenu.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mQuickConnect,
            this.mSettings});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // mQuickConnect
            // 
            this.mQuickConnect.Name = "mQuickConnect";
            this.mQuickConnect.Size = new System.Drawing.Size(171, 22);
            this.mQuickConnect.Text = "Connect To Hub...";
            this.mQuickConnect.Click += new System.EventHandler(this.mQuickConnect_Click);
            // 
            // mSettings
            // 
            this.mSettings.Name = "mSettings";
            this.mSettings.Size = new System.Drawing.Size(171, 22);
            this.mSettings.Text = "Settings...";
            this.mSettings.Click += new System.EventHandler(this.mSettings_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mViewFavorites});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // mViewFavorites
            // 
            this.mViewFavorites.Name = "mViewFavorites";
            this.mViewFavorites.Size = new System.Drawing.Size(147, 22);
            this.mViewFavorites.Text = "Favorite Hubs";
            this.mViewFavorites.Click += new System.EventHandler(this.mViewFavorites_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.lblHubs});
            this.statusStrip1.Location = new System.Drawing.Point(0, 318);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(898, 22);
            this.statusStrip1.TabIndex = 5;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(814, 17);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // lblHubs
            // 
            this.lblHubs.Name = "lblHubs";
            this.lblHubs.Size = new System.Drawing.Size(69, 17);
            this.lblHubs.Text = "Hubs: 0/0/0";
            this.lblHubs.Click += new System.EventHandler(this.toolStripLabel1_Click);
            // 
            // tabsImgList
            // 
            this.tabsImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tabsImgList.ImageStream")));
            this.tabsImgList.TransparentColor = System.Drawing.Color.Transparent;
            this.tabsImgList.Images.SetKeyName(0, "black-server.ico");
            this.tabsImgList.Images.SetKeyName(1, "NewMessage.ico");
            this.tabsImgList.Images.SetKeyName(2, "Hub.ico");
            this.tabsImgList.Images.SetKeyName(3, "favorites.ico");
            // 
            // commandBarManager1
            // 
            this.commandBarManager1.BottomDock = this.commandBarDockBottom;
            this.commandBarManager1.Form = this;
            this.commandBarManager1.LeftDock = this.commandBarDockLeft;
            this.commandBarManager1.RightDock = this.commandBarDockRight;
            this.commandBarManager1.TopDock = this.commandBarDockTop;
            // 
            // commandBarDockBottom
            // 
            this.commandBarDockBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.commandBarDockBottom.Location = new System.Drawing.Point(0, 340);
            this.commandBarDockBottom.Manager = this.commandBarManager1;
            this.commandBarDockBottom.Name = "commandBarDockBottom";
            this.commandBarDockBottom.Size = new System.Drawing.Size(898, 0);
            this.commandBarDockBottom.TabIndex = 15;
            this.commandBarDockBottom.Text = "CommandBarDock";
            // 
            // commandBarDockLeft
            // 
            this.commandBarDockLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.commandBarDockLeft.Location = new System.Drawing.Point(0, 49);
            this.commandBarDockLeft.Manager = this.commandBarManager1;
            this.commandBarDockLeft.Name = "commandBarDockLeft";
            this.commandBarDockLeft.Size = new System.Drawing.Size(0, 291);
            this.commandBarDockLeft.TabIndex = 12;
            this.commandBarDockLeft.Text = "CommandBarDock";
            // 
            // commandBarDockRight
            // 
            this.commandBarDockRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.commandBarDockRight.Location = new System.Drawing.Point(898, 49);
            this.commandBarDockRight.Manager = this.commandBarManager1;
            this.commandBarDockRight.Name = "commandBarDockRight";
            this.commandBarDockRight.Size = new System.Drawing.Size(0, 291);
            this.commandBarDockRight.TabIndex = 13;
            this.commandBarDockRight.Text = "CommandBarDock";
            // 
            // commandBarDockTop
            // 
            this.commandBarDockTop.Controls.Add(this.cBMain);
            this.commandBarDockTop.Location = new System.Drawing.Point(0, 24);
            this.commandBarDockTop.Manager = this.commandBarManager1;
            this.commandBarDockTop.Name = "commandBarDockTop";
            this.commandBarDockTop.Size = new System.Drawing.Size(898, 25);
            this.commandBarDockTop.TabIndex = 14;
            this.commandBarDockTop.Text = "CommandBarDock";
            // 
            // cBMain
            // 
            this.cBMain.AllowClose = false;
            this.cBMain.BackColor = System.Drawing.Color.Transparent;
            this.cBMain.CustomizeText = "&Customize Toolbar...";
            this.cBMain.ID = 50408856;
            this.cBMain.Items.AddRange(new NETXP.Controls.Bars.CommandBarItem[] {
            this.btnHublist,
            this.Separator1,
            this.btnReconnect,
            this.btnFavs});
            this.cBMain.Location = new System.Drawing.Point(0, 0);
            this.cBMain.Margins.Bottom = 1;
            this.cBMain.Margins.Left = 1;
            this.cBMain.Margins.Right = 1;
            this.cBMain.Margins.Top = 1;
            this.cBMain.Name = "cBMain";
            this.cBMain.Size = new System.Drawing.Size(100, 25);
            this.cBMain.TabIndex = 0;
            this.cBMain.TabStop = false;
            this.cBMain.Text = "Command Bar";
            this.cBMain.Click += new System.EventHandler(this.cBMain_Click);
            // 
            // btnHublist
            // 
            this.btnHublist.Image = ((global::System.Drawing.Image)(resources.GetObject("btnHublist.Image")));
            this.btnHublist.Text = "Public Hubs";
            this.btnHublist.Click += new System.EventHandler(this.btnHublist_Click);
            // 
            // btnReconnect
            // 
            this.btnReconnect.Image = ((global::System.Drawing.Image)(resources.GetObject("btnReconnect.Image")));
            this.btnReconnect.Text = "Reconnect";
            this.btnReconnect.Click += new System.EventHandler(this.btnReconnect_Click);
            // 
            // HubList
            // 
            this.HubList.Columns.AddRange(new DotNetLib.Windows.Forms.ContainerListViewColumnHeader[] {
            this.containerListViewColumnHeader1,
            this.containerListViewColumnHeader2,
            this.containerListViewColumnHeader3,
            this.containerListViewColumnHeader4});
            this.HubList.ColumnSortColor = System.Drawing.Color.Transparent;
            this.HubList.DefaultItemHeight = 20;
            this.HubList.Dock = System.Windows.Forms.DockStyle.Left;
            this.HubList.ItemTracking = true;
            this.HubList.Location = new System.Drawing.Point(0, 49);
            this.HubList.Name = "HubList";
            this.HubList.SelectedImageList = this.tabsImgList;
            this.HubList.Size = new System.Drawing.Size(215, 269);
            this.HubList.TabIndex = 17;
            this.HubList.SelectedItemsChanged += new System.EventHandler(this.HubList_SelectedItemsChanged);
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
            this.containerListViewColumnHeader2.Text = "Address";
            this.containerListViewColumnHeader2.Width = 140;
            // 
            // containerListViewColumnHeader3
            // 
            this.containerListViewColumnHeader3.CustomSortTag = null;
            this.containerListViewColumnHeader3.DisplayIndex = 2;
            this.containerListViewColumnHeader3.Tag = null;
            this.containerListViewColumnHeader3.Text = "Usercount";
            // 
            // containerListViewColumnHeader4
            // 
            this.containerListViewColumnHeader4.CustomSortTag = null;
            this.containerListViewColumnHeader4.DisplayIndex = 3;
            this.containerListViewColumnHeader4.Tag = null;
            this.containerListViewColumnHeader4.Text = "PMs";
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(215, 49);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(1, 269);
            this.splitter1.TabIndex = 19;
            this.splitter1.TabStop = false;
            // 
            // btnFavs
            // 
            this.btnFavs.Image = ((global::System.Drawing.Image)(resources.GetObject("btnFavs.Image")));
            this.btnFavs.Text = null;
            this.btnFavs.Click += new System.EventHandler(this.mViewFavorites_Click);
            // 
            // mainFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(898, 340);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.HubList);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.commandBarDockLeft);
            this.Controls.Add(this.commandBarDockRight);
            this.Controls.Add(this.commandBarDockTop);
            this.Controls.Add(this.commandBarDockBottom);
            this.Controls.Add(this.mainMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "mainFrm";
            this.Text = "QDC";
            this.Load += new System.EventHandler(this.mainFrm_Load);
            this.SizeChanged += new System.EventHandler(this.mainFrm_SizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.mainFrm_FormClosing);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.commandBarDockTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cBMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
#endregion

        /// <summary>
        /// Converts the stored ARGB integers into colors for the side list, then asks each MDI
        /// child to recolor itself. The cast assumes every child is a ClientChildForm, so any other
        /// child would throw here.
        /// </summary>
        public void DoColors()
        {
            int i;
            ClientChildForm fc;

            this.HubList.BackColor = Color.FromArgb(GlobalSettings.HublistBackgroundColor);
            this.HubList.ItemSelectedColor = Color.FromArgb(GlobalSettings.DefaultListSelectColor);
            this.HubList.ForeColor = Color.FromArgb(GlobalSettings.DefaultForeColor);

            for(i = 0; i < this.MdiChildren.Length; i++)
            {
                fc = (ClientChildForm)this.MdiChildren[i];
                fc.DoColors();
            }
        }

        /// <summary>
        /// The dialog is disposed explicitly because a form shown with ShowDialog is not disposed
        /// when it closes.
        /// </summary>
        private void mQuickConnect_Click(object sender, System.EventArgs e)
        {
            frmQuickConnect frm_quickconnect = new frmQuickConnect();
            frm_quickconnect.ShowDialog();
            frm_quickconnect.Dispose();
        }

        /// <summary>
        /// Keeps one favorites window: the first click creates it, adds its side-list item with
        /// image 3 and parents it to this form, and later clicks only focus the existing one.
        /// </summary>
        private void mViewFavorites_Click(object sender, System.EventArgs e)
        {

            if(Window.FavsWindow == null)
            {
                Window.FavsWindow = new frmFavs();
                Window.FavsWindow.WindowItem = new DotNetLib.Windows.Forms.ContainerListViewItem("Favorite Hubs");
                Window.FavsWindow.WindowItem.ImageIndex = 3;
                this.HubList.Items.Add(Window.FavsWindow.WindowItem);
                Window.FavsWindow.MdiParent = this;
                Window.FavsWindow.Show();
            }
            else
            {
                Window.FavsWindow.Select();
            }


        }

        private void mSettings_Click(object sender, System.EventArgs e)
        {
            frmSettings frm_settings = new frmSettings();
            frm_settings.ShowDialog();
            frm_settings.Dispose();

        }

        /// <summary>
        /// The Disposing check skips saving while the form is torn down; otherwise every resize
        /// writes the settings, recording only whether the window is maximized.
        /// </summary>
        private void mainFrm_SizeChanged(object sender, System.EventArgs e)
        {
            if(!this.Disposing)
            {
                if(WindowState == FormWindowState.Maximized)
                {
                    GlobalSettings.MainWindowMaximize = true;
                    GlobalSettings.SaveClientSettings();
                }
                else
                {
                    GlobalSettings.MainWindowMaximize = false;
                    GlobalSettings.SaveClientSettings();
                }
            }
        }



        /// <summary>
        /// Focuses the first hub window whose hostname equals s with exact, case-sensitive
        /// comparison and returns true, or returns false if none matches. Called from another
        /// thread, it runs on the UI thread through Invoke and passes that result back.
        /// </summary>
        public bool HubAlreadyOpen(string s)
        {

            if(this.InvokeRequired)
            {
                Handlers.StringParameterBooleanCallback d = new Handlers.StringParameterBooleanCallback(HubAlreadyOpen);
                object[] args = new object[1] { s };
                return (bool)this.Invoke(d, args);
            }
            else
            {
                int i;
                frmHub fh = null;

                for(i = 0; i < this.MdiChildren.Length; i++)
                {
                    // Children that are not hub windows, such as favorites or the public hub list,
                    // fail this cast and are skipped.
                    try
                    {
                        fh = (frmHub)this.MdiChildren[i];
                    }
                    catch(Exception)
                    {
                        continue;
                    }

                    if(fh.hostname == s)
                    {
                        fh.Select();
                        return true;
                    }

                }
                return false;
            }
        }

        /// <summary>
        /// Reconnects the active child when it is a hub window; if no child is active or another
        /// kind is active, the exception is swallowed and nothing happens.
        /// </summary>
        private void btnReconnect_Click(object sender, System.EventArgs e)
        {
            frmHub fh = null;

            try
            {
                fh = (frmHub)this.ActiveMdiChild;
                fh.Reconnect();
            }
            catch(Exception)
            {

            }

        }

        /// <summary>
        /// Reads the counters through the shared main-window reference rather than this instance
        /// and shows them on three lines.
        /// </summary>
        private void toolStripLabel1_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show("User: " + Window.MainWindow.HubCountUser + "\r\nReg: " +
                 Window.MainWindow.HubCountReg + "\r\nOp: " + Window.MainWindow.HubCountOp);
        }

        /// <summary>
        /// Each favorite with AutoConnect set is opened using its stored address, nick and
        /// password.
        /// </summary>
        private void mainFrm_Load(object sender, System.EventArgs e)
        {
            foreach(FavoriteHub fav in GlobalSettings.Favorites.Values)
            {
                if(fav.AutoConnect)
                    frmHub.Open(fav.HubAddress, fav.UserNick, fav.UserPass);
            }
        }

        private void mainFrm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {

        }

        private void cBMain_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Finds the child whose WindowItem is the first selected item, brings it forward and then
        /// gives focus back to the list. An item showing image 1, keyed NewMessage.ico, is switched
        /// back to image 0 once viewed.
        /// </summary>
        private void HubList_SelectedItemsChanged(object sender, System.EventArgs e)
        {
            int i;
            ClientChildForm fc;

            for(i = 0; i < this.MdiChildren.Length; i++)
            {
                fc = (ClientChildForm)this.MdiChildren[i];
                if((HubList.SelectedItems.Count > 0) && (fc.WindowItem.Equals(HubList.SelectedItems[0])))
                {
                    fc.Select();
                    this.HubList.Select();
                    if(HubList.SelectedItems[0].ImageIndex == 1) HubList.SelectedItems[0].ImageIndex = 0;
                    break;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose (bool b)
        {
			// With b true the managed components are released first, and the finally block still
			// runs the base disposal if that release throws.
			if (b)
			{
				try
				{
					ReleaseComponents();
				}
				finally
				{
					// Always call the base method.
					base.Dispose (true);
				}
			}
			else
			{
				base.Dispose (false);
			}
        }

        /// <summary>
        /// Every click opens a new public-hubs window with its own side-list item using image 2;
        /// unlike favorites, there is no single-instance check.
        /// </summary>
        private void btnHublist_Click(object sender, System.EventArgs e)
        {
            DotNetLib.Windows.Forms.ContainerListViewItem windowItem = new DotNetLib.Windows.Forms.ContainerListViewItem("Public Hubs");
            windowItem.ImageIndex = 2;
            frmHublist frm_hl = new frmHublist();
            frm_hl.WindowItem = windowItem;
            this.HubList.Items.Add(windowItem);
            frm_hl.MdiParent = this;
            frm_hl.Show();
        }
    }

    /// <summary>
    /// Static slots shared across forms. MainWindow must be set before the status label is clicked,
    /// because that handler reads the counters through it.
    /// </summary>
    struct Window
    {
        public static frmFavs FavsWindow;
        public static mainFrm MainWindow;
    }
}
