/*
 * Shows a fixed-size dialog that tells the user an update exists, with the download address as a
 * link, a "don't check again" checkbox and two buttons. The caller sets Program, OldVersion,
 * NewVersion, DownloadUrl and ShowCheckbox before showing it. The Load handler copies these values
 * into the controls once, filling the {Program}, {OldVersion} and {NewVersion} placeholders in the
 * designer text. Both buttons raise OnUpdateChoice with the user's choice and the checkbox state,
 * then close the form. The accept button and the link also open the download address.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace Brilania.Updater
{
	/// <summary>
	/// Summary description for UpdateAvailableForm.
	/// </summary>
	internal class UpdateAvailableForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label message;
		private System.Windows.Forms.LinkLabel downloadLink;
		private System.Windows.Forms.CheckBox NotAgainCheckbox;

		/// <summary>
		/// These values are read only in the Load handler, so changes made after the form has
		/// loaded are not shown.
		/// </summary>
		private string program;
		private string oldVersion, newVersion;
		private bool showCheckbox;

		private string downloadUrl;

		private System.ComponentModel.Container components = null;

		public event UpdateChoiceEventHandler OnUpdateChoice;

		public string Program
		{
			get { return program; }
			set { program = value; }
		}
		public string OldVersion
		{
			get { return oldVersion; }
			set { oldVersion = value; }
		}
		public string NewVersion
		{
			get { return newVersion; }
			set { newVersion = value; }
		}
		public bool ShowCheckbox
		{
			get { return showCheckbox; }
			set { showCheckbox = value; }
		}
		public bool DontShowAgain
		{
			get { return NotAgainCheckbox.Checked; }
		}
		public string DownloadUrl
		{
			get { return downloadUrl; }
			set { downloadUrl = value; }
		}

		public UpdateAvailableForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Every top-level control gets the system message-box font, then the link is enlarged
			// to 10 points in the same face.
			foreach(Control c in Controls)
				c.Font = SystemFonts.MessageBoxFont;
			downloadLink.Font = new Font( SystemFonts.MessageBoxFont.Name, 10, FontStyle.Regular, GraphicsUnit.Point );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.message = new System.Windows.Forms.Label();
			this.downloadLink = new System.Windows.Forms.LinkLabel();
			this.NotAgainCheckbox = new System.Windows.Forms.CheckBox();
			System.Windows.Forms.Button goButton;
			System.Windows.Forms.Button laterButton;
			this.SuspendLayout();
			// 
			// GoButton
			// 
			goButton = new System.Windows.Forms.Button();
			goButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			goButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			goButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			goButton.Location = new System.Drawing.Point(288, 80);
			goButton.Name = "GoButton";
			goButton.Size = new System.Drawing.Size(104, 23);
			goButton.TabIndex = 1;
			goButton.Text = "Get the Update";
			goButton.Click += new System.EventHandler(this.GoButton_Click);
			// 
			// LaterButton
			// 
			laterButton = new System.Windows.Forms.Button();
			laterButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			laterButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			laterButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			laterButton.Location = new System.Drawing.Point(400, 80);
			laterButton.Name = "LaterButton";
			laterButton.Size = new System.Drawing.Size(104, 23);
			laterButton.TabIndex = 2;
			laterButton.Text = "Not Now";
			laterButton.Click += new System.EventHandler(this.LaterButton_Click);
			// 
			// message
			// 
			this.message.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.message.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.message.Location = new System.Drawing.Point(16, 8);
			this.message.Name = "message";
			this.message.Size = new System.Drawing.Size(480, 40);
			this.message.TabIndex = 0;
			this.message.Text = "An update to {Program} is available. The newest version is {NewVersion}. You hav" +
				"e version {OldVersion}. Click the link below to visit the download site.";
			this.message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// downloadLink
			// 
			this.downloadLink.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.downloadLink.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.downloadLink.Location = new System.Drawing.Point(0, 48);
			this.downloadLink.Name = "downloadLink";
			this.downloadLink.Size = new System.Drawing.Size(514, 19);
			this.downloadLink.TabIndex = 3;
			this.downloadLink.TabStop = true;
			this.downloadLink.Text = "http://updates.example/software/";
			this.downloadLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.downloadLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.downloadLink_LinkClicked);
			// 
			// NotAgainCheckbox
			// 
			this.NotAgainCheckbox.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.NotAgainCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.NotAgainCheckbox.Location = new System.Drawing.Point(8, 80);
			this.NotAgainCheckbox.Name = "NotAgainCheckbox";
			this.NotAgainCheckbox.Size = new System.Drawing.Size(280, 24);
			this.NotAgainCheckbox.TabIndex = 4;
			this.NotAgainCheckbox.Text = "Don\'t check for updates when {Program} starts.";
			// 
			// UpdateAvailableForm
			// 
			this.AcceptButton = goButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = laterButton;
			this.ClientSize = new System.Drawing.Size(514, 112);
			this.Controls.Add(this.NotAgainCheckbox);
			this.Controls.Add(laterButton);
			this.Controls.Add(goButton);
			this.Controls.Add(this.downloadLink);
			this.Controls.Add(this.message);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateAvailableForm";
			this.Text = "An Update Is Available";
			this.Load += new System.EventHandler(this.UpdateAvailableForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void UpdateAvailableForm_Load(object sender, System.EventArgs e)
		{
			NotAgainCheckbox.Visible = showCheckbox;
			downloadLink.Text = downloadUrl;

			// String.Replace with a null value removes the placeholder instead of throwing.
			NotAgainCheckbox.Text = NotAgainCheckbox.Text.Replace("{Program}", program);
			message.Text = message.Text.Replace("{Program}", program);
			message.Text = message.Text.Replace("{OldVersion}", oldVersion);
			message.Text = message.Text.Replace("{NewVersion}", newVersion);
		}

		private void OpenDownloadUrl()
		{
			Uri uri;
			// Relative or malformed addresses and schemes other than http and https, such as file
			// or mailto, are ignored without any message.
			if(Uri.TryCreate(downloadUrl, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
				Brilania.Forms.BrowserHelper.LaunchUrl(uri.AbsoluteUri);
		}

		private void downloadLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			OpenDownloadUrl();
		}

		private void GoButton_Click(object sender, System.EventArgs e)
		{
			// The choice and the checkbox state are reported before the browser opens and the form
			// closes.
			OnUpdateChoice(true, DontShowAgain);
			OpenDownloadUrl();
			Close();
		}

		private void LaterButton_Click(object sender, System.EventArgs e)
		{
			OnUpdateChoice(false, DontShowAgain);
			Close();
		}
	}
}
