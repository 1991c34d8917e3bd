/*
 * Shows the favorite hubs held in GlobalSettings.Favorites and lets the user add, remove and
 * connect to them. The list is rebuilt from the shared collection on load and after every change.
 * Each change is saved at once through GlobalSettings.SaveFavorites. Rows are named by hub name,
 * which is the key used to find the favorite again for Remove and Connect. Connect, and a
 * double-click on the list, hand the favorite's address, nick and password to frmHub.Open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DotNetLib.Windows.Forms;

namespace QDC
{
    public class frmFavs : ClientChildForm
    {
        #region Members
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DotNetLib.Windows.Forms.ContainerListView lvFavs;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader colName;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader colAddress;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader colDescription;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader colNick;
        private DotNetLib.Windows.Forms.ContainerListViewColumnHeader colAutoConnect;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtNick;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.CheckBox chkAutoConnect;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnConnect;
        #endregion

        public frmFavs()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvFavs = new DotNetLib.Windows.Forms.ContainerListView();
            this.colName = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.colAddress = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.colDescription = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.colNick = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.colAutoConnect = new DotNetLib.Windows.Forms.ContainerListViewColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtNick = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkAutoConnect = new System.Windows.Forms.CheckBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.lvFavs);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Controls.Add(this.btnRemove);
            this.splitContainer1.Panel2.Controls.Add(this.btnConnect);
            this.splitContainer1.Size = new System.Drawing.Size(700, 330);
            this.splitContainer1.SplitterDistance = 180;
            this.splitContainer1.TabIndex = 0;
            // 
            // lvFavs
            // 
            this.lvFavs.Columns.AddRange(new DotNetLib.Windows.Forms.ContainerListViewColumnHeader[] {
            this.colName,
            this.colAddress,
            this.colDescription,
            this.colNick,
            this.colAutoConnect});
            this.lvFavs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFavs.Location = new System.Drawing.Point(0, 0);
            this.lvFavs.Name = "lvFavs";
            this.lvFavs.Size = new System.Drawing.Size(700, 180);
            this.lvFavs.TabIndex = 0;
            this.lvFavs.DoubleClick += new System.EventHandler(this.btnConnect_Click);
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 150;
            // 
            // colAddress
            // 
            this.colAddress.Text = "Address";
            this.colAddress.Width = 150;
            // 
            // colDescription
            // 
            this.colDescription.Text = "Description";
            this.colDescription.Width = 200;
            // 
            // colNick
            // 
            this.colNick.Text = "Nick";
            this.colNick.Width = 100;
            // 
            // colAutoConnect
            // 
            this.colAutoConnect.Text = "Auto Connect";
            this.colAutoConnect.Width = 80;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtName);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtAddress);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtDescription);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtNick);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtPassword);
            this.groupBox1.Controls.Add(this.chkAutoConnect);
            this.groupBox1.Controls.Add(this.btnAdd);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(575, 140);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "New favorite";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(84, 19);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(190, 20);
            this.txtName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(290, 22);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Address:";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(368, 19);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(190, 20);
            this.txtAddress.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 48);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "Description:";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(84, 45);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(190, 20);
            this.txtDescription.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(290, 48);
            this.label4.Name = "label4";
            this.label4.TabIndex = 6;
            this.label4.Text = "Nick:";
            // 
            // txtNick
            // 
            this.txtNick.Location = new System.Drawing.Point(368, 45);
            this.txtNick.Name = "txtNick";
            this.txtNick.Size = new System.Drawing.Size(190, 20);
            this.txtNick.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 74);
            this.label5.Name = "label5";
            this.label5.TabIndex = 8;
            this.label5.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(84, 71);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(190, 20);
            this.txtPassword.TabIndex = 9;
            this.txtPassword.PasswordChar = '*';
            // 
            // chkAutoConnect
            // 
            this.chkAutoConnect.AutoSize = true;
            this.chkAutoConnect.Location = new System.Drawing.Point(290, 73);
            this.chkAutoConnect.Name = "chkAutoConnect";
            this.chkAutoConnect.TabIndex = 10;
            this.chkAutoConnect.Text = "Connect at start";
            this.chkAutoConnect.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(484, 97);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 11;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(600, 15);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(90, 23);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(600, 44);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(90, 23);
            this.btnConnect.TabIndex = 2;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // frmFavs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 330);
            this.Controls.Add(this.splitContainer1);
            this.Name = "frmFavs";
            this.Text = "Favorite Hubs";
            this.Load += new System.EventHandler(this.frmFavs_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmFavs_FormClosed);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private void frmFavs_Load(object sender, EventArgs e)
        {
            ShowFavorites();
            DoColors();
        }

        /// <summary>
        /// Rebuilds all rows from scratch. Each row's Name is the favorite's HubName, the key that
        /// btnRemove_Click and btnConnect_Click look up in Favorites.
        /// </summary>
        private void ShowFavorites()
        {
            lvFavs.Items.Clear();
            foreach (FavoriteHub fav in GlobalSettings.Favorites.Values)
            {
                ContainerListViewItem item = new ContainerListViewItem(fav.HubName);
                item.Name = fav.HubName;
                item.SubItems.Add(fav.HubAddress);
                item.SubItems.Add(fav.HubDescription);
                item.SubItems.Add(fav.UserNick);
                item.SubItems.Add(fav.AutoConnect ? "Yes" : "No");
                lvFavs.Items.Add(item);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // a favorite needs a name and an address
            if (txtName.Text.Trim() == "" || txtAddress.Text.Trim() == "")
                return;

            FavoriteHub fav = new FavoriteHub();
            fav.HubName = txtName.Text.Trim();
            fav.HubAddress = txtAddress.Text.Trim();
            // Description and password are kept as typed, while the name, address and nick are
            // trimmed.
            fav.HubDescription = txtDescription.Text;
            fav.UserNick = txtNick.Text.Trim();
            fav.UserPass = txtPassword.Text;
            fav.AutoConnect = chkAutoConnect.Checked;
            // Favorites is keyed by HubName, so adding a name that already exists replaces that
            // favorite instead of adding a second row.
            GlobalSettings.Favorites[fav.HubName] = fav;
            GlobalSettings.SaveFavorites();
            ShowFavorites();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lvFavs.SelectedItems.Count > 0)
            {
                // Only the first selected row is removed.
                GlobalSettings.Favorites.Remove(lvFavs.SelectedItems[0].Name);
                GlobalSettings.SaveFavorites();
                ShowFavorites();
            }
        }

        /// <summary>
        /// Also handles a double-click on the list, which InitializeComponent wires to this method.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            if (lvFavs.SelectedItems.Count > 0)
            {
                FavoriteHub fav = (FavoriteHub)GlobalSettings.Favorites[lvFavs.SelectedItems[0].Name];
                // frmHub.Open puts port 411 on an address without a port, and opens no second
                // window for a hub whose window is already open.
                frmHub.Open(fav.HubAddress, fav.UserNick, fav.UserPass);
            }
        }

        public override void DoColors()
        {
            // Override of ClientChildForm.DoColors. It reapplies the list colors, which
            // GlobalSettings keeps as ARGB integers.
            lvFavs.BackColor = Color.FromArgb(GlobalSettings.DefaultListBackgroundColor);
            lvFavs.ItemSelectedColor = Color.FromArgb(GlobalSettings.DefaultListSelectColor);
            lvFavs.ForeColor = Color.FromArgb(GlobalSettings.DefaultForeColor);
        }

        private void frmFavs_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Takes this window's row out of the main window's window list and clears the shared
            // reference to this window.
            Window.MainWindow.HubList.Items.Remove(WindowItem);
            Window.FavsWindow = null;
        }
    }
}
