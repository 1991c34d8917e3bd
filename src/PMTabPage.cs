/*
 * Builds a private-message panel: a horizontal split with the read-only conversation box above the
 * input box, and a status strip below. The designer layout sets black-and-lime defaults, which the
 * Load handler replaces with the configured colours through DoColors. Outside code reaches the
 * three controls through the public properties.
 */
namespace QDC
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Net.Sockets;
	using System.Security;
	using ICSharpCode.SharpZipLib.Zip;
	using QDC.Handlers;

	public class PMTabPage : UserControl
	{
		private System.Windows.Forms.StatusStrip Strip;
		/// <summary>
		/// Its second panel is fixed, so resizing grows or shrinks only the conversation pane.
		/// </summary>
		private System.Windows.Forms.SplitContainer PMTextNEditText;
		private System.Windows.Forms.RichTextBox txtPM;
		private System.Windows.Forms.TextBox txtChat;
		private System.ComponentModel.Container components = null;

		public PMTabPage()
		{
			InitializeComponent();
		}

		public TextBox ChatTextBox
		{
			get
			{
				return this.txtChat;
			}
			set
			{
				this.txtChat = value;
			}
		}
		public RichTextBox PMTextBox
		{
			get
			{
				return this.txtPM;
			}
			set
			{
				this.txtPM = value;
			}
		}
		public StatusStrip PMStatusStrip
		{
			get
			{
				return this.Strip;
			}
			set
			{
				this.Strip = value;
			}
		}

		/// <summary>
		/// base.Dispose runs in finally so it still happens if disposing the container throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if(disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Strip = new System.Windows.Forms.StatusStrip();
            this.PMTextNEditText = new System.Windows.Forms.SplitContainer();
            this.txtPM = new System.Windows.Forms.RichTextBox();
            this.txtChat = new System.Windows.Forms.TextBox();
            this.PMTextNEditText.Panel1.SuspendLayout();
            this.PMTextNEditText.Panel2.SuspendLayout();
            this.PMTextNEditText.SuspendLayout();
            this.SuspendLayout();
            // 
            // Strip
            // 
            this.Strip.Location = new System.Drawing.Point(0, 232);
            this.Strip.Name = "Strip";
            this.Strip.Size = new System.Drawing.Size(829, 22);
            this.Strip.TabIndex = 0;
            this.Strip.Text = "statusStrip1";
            // 
            // PMTextNEditText
            // 
            this.PMTextNEditText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PMTextNEditText.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.PMTextNEditText.Location = new System.Drawing.Point(0, 0);
            this.PMTextNEditText.Name = "PMTextNEditText";
            this.PMTextNEditText.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // PMTextNEditText.Panel1
            // 
            this.PMTextNEditText.Panel1.Controls.Add(this.txtPM);
            // 
            // PMTextNEditText.Panel2
            // 
            this.PMTextNEditText.Panel2.Controls.Add(this.txtChat);
            this.PMTextNEditText.Size = new System.Drawing.Size(829, 232);
            this.PMTextNEditText.SplitterDistance = 203;
            this.PMTextNEditText.TabIndex = 1;
            // 
            // txtPM
            // 
            this.txtPM.BackColor = System.Drawing.SystemColors.WindowText;
            this.txtPM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPM.ForeColor = System.Drawing.Color.Lime;
            this.txtPM.Location = new System.Drawing.Point(0, 0);
            this.txtPM.Name = "txtPM";
            this.txtPM.ReadOnly = true;
            this.txtPM.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.txtPM.Size = new System.Drawing.Size(829, 203);
            this.txtPM.TabIndex = 0;
            this.txtPM.Text = "";
            // 
            // txtChat
            // 
            this.txtChat.BackColor = System.Drawing.SystemColors.WindowText;
            this.txtChat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtChat.ForeColor = System.Drawing.Color.Lime;
            this.txtChat.Location = new System.Drawing.Point(0, 0);
            this.txtChat.Multiline = true;
            this.txtChat.Name = "txtChat";
            this.txtChat.Size = new System.Drawing.Size(829, 25);
            this.txtChat.TabIndex = 0;
            // 
            // PMTabPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PMTextNEditText);
            this.Controls.Add(this.Strip);
            this.Name = "PMTabPage";
            this.Size = new System.Drawing.Size(829, 254);
            this.Load += new System.EventHandler(this.PMTabPage_Load);
            this.PMTextNEditText.Panel1.ResumeLayout(false);
            this.PMTextNEditText.Panel2.ResumeLayout(false);
            this.PMTextNEditText.Panel2.PerformLayout();
            this.PMTextNEditText.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

		/// <summary>
		/// Rereads the settings on every call, so rerunning it reapplies them; FromArgb uses the
		/// full 32-bit value, alpha included.
		/// </summary>
		public void DoColors()
		{
			this.ChatTextBox.BackColor = Color.FromArgb(GlobalSettings.ChatBackgroundColor);
			this.PMTextBox.BackColor = Color.FromArgb(GlobalSettings.ChatBackgroundColor);
			this.ChatTextBox.ForeColor = Color.FromArgb(GlobalSettings.DefaultForeColor);
			this.PMTextBox.ForeColor = Color.FromArgb(GlobalSettings.DefaultForeColor);
		}

		private void PMTabPage_Load(object sender, EventArgs e)
		{
			this.DoColors();
		}
	}
}
