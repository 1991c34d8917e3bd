/*
 * Lets the user edit the list of hublist addresses kept in GlobalSettings. The list box is filled
 * from GlobalSettings.HublistAddressList when the dialog loads. Add and Remove change only the
 * list box; OK copies the box back over the shared list and saves it. Cancel closes the dialog
 * without touching the shared list.
 */
using System;
using System.Windows.Forms;

namespace QDC
{
    public class ConfigureHublists : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListBox lstAddresses;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public ConfigureHublists()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lstAddresses = new System.Windows.Forms.ListBox();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstAddresses
            // 
            this.lstAddresses.FormattingEnabled = true;
            this.lstAddresses.Location = new System.Drawing.Point(12, 12);
            this.lstAddresses.Name = "lstAddresses";
            this.lstAddresses.Size = new System.Drawing.Size(360, 147);
            this.lstAddresses.TabIndex = 0;
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(12, 168);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(279, 20);
            this.txtAddress.TabIndex = 1;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(297, 166);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(12, 200);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 3;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(216, 200);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 200);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ConfigureHublists
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 235);
            this.Controls.Add(this.lstAddresses);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigureHublists";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Hublists";
            this.Load += new System.EventHandler(this.ConfigureHublists_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ConfigureHublists_Load(object sender, EventArgs e)
        {
            lstAddresses.Items.AddRange(GlobalSettings.HublistAddressList.ToArray());
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Blank or all-space input is ignored. The same address can be added twice, since
            // nothing checks for duplicates.
            if (txtAddress.Text.Trim() != "")
            {
                lstAddresses.Items.Add(txtAddress.Text.Trim());
                txtAddress.Clear();
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // With no selection SelectedIndex is -1, so nothing is removed.
            if (lstAddresses.SelectedIndex >= 0)
                lstAddresses.Items.RemoveAt(lstAddresses.SelectedIndex);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Clearing first makes the saved list hold exactly the box's contents, in the box's
            // order.
            GlobalSettings.HublistAddressList.Clear();
            GlobalSettings.HublistAddressList.AddRange(lstAddresses.Items);
            GlobalSettings.SaveHublistAddressList();
            this.DialogResult = DialogResult.OK;
        }
    }
}
