/*
 * Settings dialog that copies the GlobalSettings values into its controls on Load, lets each
 * colour button pick its own colour, and on OK writes every value back, saves them and reapplies
 * colours to the main window. The edited colours live only in the buttons' BackColor until OK,
 * where they are stored again as ARGB integers. Cancel or Escape closes without writing anything
 * back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QDC
{
    public class frmSettings : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtNick;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtAlternate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtConnection;
        private System.Windows.Forms.CheckBox chkMaxMain;
        private System.Windows.Forms.CheckBox chkMaxHub;
        private System.Windows.Forms.Button btnChatColor;
        private System.Windows.Forms.Button btnUserlistColor;
        private System.Windows.Forms.Button btnHublistColor;
        private System.Windows.Forms.Button btnListColor;
        private System.Windows.Forms.Button btnSelectColor;
        private System.Windows.Forms.Button btnForeColor;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public frmSettings()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtNick = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtAlternate = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtConnection = new System.Windows.Forms.TextBox();
            this.chkMaxMain = new System.Windows.Forms.CheckBox();
            this.chkMaxHub = new System.Windows.Forms.CheckBox();
            this.btnChatColor = new System.Windows.Forms.Button();
            this.btnUserlistColor = new System.Windows.Forms.Button();
            this.btnHublistColor = new System.Windows.Forms.Button();
            this.btnListColor = new System.Windows.Forms.Button();
            this.btnSelectColor = new System.Windows.Forms.Button();
            this.btnForeColor = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Nick:";
            // 
            // txtNick
            // 
            this.txtNick.Location = new System.Drawing.Point(110, 12);
            this.txtNick.Name = "txtNick";
            this.txtNick.Size = new System.Drawing.Size(250, 20);
            this.txtNick.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Alternate nick:";
            // 
            // txtAlternate
            // 
            this.txtAlternate.Location = new System.Drawing.Point(110, 38);
            this.txtAlternate.Name = "txtAlternate";
            this.txtAlternate.Size = new System.Drawing.Size(250, 20);
            this.txtAlternate.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 67);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "Description:";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(110, 64);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(250, 20);
            this.txtDescription.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 93);
            this.label4.Name = "label4";
            this.label4.TabIndex = 6;
            this.label4.Text = "Connection:";
            // 
            // txtConnection
            // 
            this.txtConnection.Location = new System.Drawing.Point(110, 90);
            this.txtConnection.Name = "txtConnection";
            this.txtConnection.Size = new System.Drawing.Size(250, 20);
            this.txtConnection.TabIndex = 7;
            // 
            // chkMaxMain
            // 
            this.chkMaxMain.AutoSize = true;
            this.chkMaxMain.Location = new System.Drawing.Point(12, 116);
            this.chkMaxMain.Name = "chkMaxMain";
            this.chkMaxMain.TabIndex = 8;
            this.chkMaxMain.Text = "Maximize the main window";
            this.chkMaxMain.UseVisualStyleBackColor = true;
            // 
            // chkMaxHub
            // 
            this.chkMaxHub.AutoSize = true;
            this.chkMaxHub.Location = new System.Drawing.Point(12, 140);
            this.chkMaxHub.Name = "chkMaxHub";
            this.chkMaxHub.TabIndex = 9;
            this.chkMaxHub.Text = "Maximize hub windows";
            this.chkMaxHub.UseVisualStyleBackColor = true;
            // 
            // btnChatColor
            // 
            this.btnChatColor.Location = new System.Drawing.Point(12, 164);
            this.btnChatColor.Name = "btnChatColor";
            this.btnChatColor.Size = new System.Drawing.Size(170, 23);
            this.btnChatColor.TabIndex = 10;
            this.btnChatColor.Text = "Chat background";
            this.btnChatColor.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // btnUserlistColor
            // 
            this.btnUserlistColor.Location = new System.Drawing.Point(190, 164);
            this.btnUserlistColor.Name = "btnUserlistColor";
            this.btnUserlistColor.Size = new System.Drawing.Size(170, 23);
            this.btnUserlistColor.TabIndex = 11;
            this.btnUserlistColor.Text = "User list background";
            this.btnUserlistColor.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // btnHublistColor
            // 
            this.btnHublistColor.Location = new System.Drawing.Point(12, 193);
            this.btnHublistColor.Name = "btnHublistColor";
            this.btnHublistColor.Size = new System.Drawing.Size(170, 23);
            this.btnHublistColor.TabIndex = 12;
            this.btnHublistColor.Text = "Window list background";
            this.btnHublistColor.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // btnListColor
            // 
            this.btnListColor.Location = new System.Drawing.Point(190, 193);
            this.btnListColor.Name = "btnListColor";
            this.btnListColor.Size = new System.Drawing.Size(170, 23);
            this.btnListColor.TabIndex = 13;
            this.btnListColor.Text = "List background";
            this.btnListColor.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // btnSelectColor
            // 
            this.btnSelectColor.Location = new System.Drawing.Point(12, 222);
            this.btnSelectColor.Name = "btnSelectColor";
            this.btnSelectColor.Size = new System.Drawing.Size(170, 23);
            this.btnSelectColor.TabIndex = 14;
            this.btnSelectColor.Text = "List selection";
            this.btnSelectColor.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // btnForeColor
            // 
            this.btnForeColor.Location = new System.Drawing.Point(190, 222);
            this.btnForeColor.Name = "btnForeColor";
            this.btnForeColor.Size = new System.Drawing.Size(170, 23);
            this.btnForeColor.TabIndex = 15;
            this.btnForeColor.Text = "Text";
            this.btnForeColor.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(204, 259);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 16;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(285, 259);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // frmSettings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(372, 294);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtNick);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtAlternate);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtConnection);
            this.Controls.Add(this.chkMaxMain);
            this.Controls.Add(this.chkMaxHub);
            this.Controls.Add(this.btnChatColor);
            this.Controls.Add(this.btnUserlistColor);
            this.Controls.Add(this.btnHublistColor);
            this.Controls.Add(this.btnListColor);
            this.Controls.Add(this.btnSelectColor);
            this.Controls.Add(this.btnForeColor);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.frmSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Runs before the dialog is shown, so the buttons start with the stored colours;
        /// GlobalSettings keeps colours as ints, so Color.FromArgb turns, for example, -16777216
        /// into opaque black.
        /// </summary>
        private void frmSettings_Load(object sender, EventArgs e)
        {
            txtNick.Text = GlobalSettings.DefaultUsername;
            txtAlternate.Text = GlobalSettings.AlternateUsername;
            txtDescription.Text = GlobalSettings.DefaultDescription;
            txtConnection.Text = GlobalSettings.Connection;
            chkMaxMain.Checked = GlobalSettings.MainWindowMaximize;
            chkMaxHub.Checked = GlobalSettings.HubWindowMaximize;
            btnChatColor.BackColor = Color.FromArgb(GlobalSettings.ChatBackgroundColor);
            btnUserlistColor.BackColor = Color.FromArgb(GlobalSettings.UserlistBackgroundColor);
            btnHublistColor.BackColor = Color.FromArgb(GlobalSettings.HublistBackgroundColor);
            btnListColor.BackColor = Color.FromArgb(GlobalSettings.DefaultListBackgroundColor);
            btnSelectColor.BackColor = Color.FromArgb(GlobalSettings.DefaultListSelectColor);
            btnForeColor.BackColor = Color.FromArgb(GlobalSettings.DefaultForeColor);
        }

        /// <summary>
        /// Shared by all six colour buttons: the picker opens on the button's current colour, and
        /// only an OK result replaces it, so cancelling leaves the value unchanged.
        /// </summary>
        private void ColorButton_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            ColorDialog dialog = new ColorDialog();
            dialog.Color = button.BackColor;
            if (dialog.ShowDialog() == DialogResult.OK)
                button.BackColor = dialog.Color;
            // Disposed explicitly because a new dialog is created on each click.
            dialog.Dispose();
        }

        /// <summary>
        /// Unlike Cancel, OK has no preset DialogResult, so this handler sets it last, after
        /// saving, to close the dialog.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GlobalSettings.DefaultUsername = txtNick.Text;
            GlobalSettings.AlternateUsername = txtAlternate.Text;
            GlobalSettings.DefaultDescription = txtDescription.Text;
            GlobalSettings.Connection = txtConnection.Text;
            GlobalSettings.MainWindowMaximize = chkMaxMain.Checked;
            GlobalSettings.HubWindowMaximize = chkMaxHub.Checked;
            GlobalSettings.ChatBackgroundColor = btnChatColor.BackColor.ToArgb();
            GlobalSettings.UserlistBackgroundColor = btnUserlistColor.BackColor.ToArgb();
            GlobalSettings.HublistBackgroundColor = btnHublistColor.BackColor.ToArgb();
            GlobalSettings.DefaultListBackgroundColor = btnListColor.BackColor.ToArgb();
            GlobalSettings.DefaultListSelectColor = btnSelectColor.BackColor.ToArgb();
            GlobalSettings.DefaultForeColor = btnForeColor.BackColor.ToArgb();
            // Saving and recolouring come after every field is assigned, so both see the full set
            // of new values.
            GlobalSettings.SaveClientSettings();
            Window.MainWindow.DoColors();
            this.DialogResult = DialogResult.OK;
        }
    }
}
