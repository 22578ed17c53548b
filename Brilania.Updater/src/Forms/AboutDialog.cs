/*
 * Builds a fixed-size About box in code: the constructor lays out a bold title, a credits label, a
 * link and one OK button, and hooks the form's Load and the link's click. The texts are filled
 * only when the form loads, from Application's product name and version and from the Credits and
 * ProductUrl properties, so callers set those two before showing it. Clicking the link hands
 * ProductUrl to BrowserHelper.LaunchUrl.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brilania.Forms
{
	/// <summary>
	/// Shows the program's name and version, the credits, and a link to the product's page.
	/// </summary>
	public class AboutDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.Label creditsLabel;
		private System.Windows.Forms.LinkLabel productLink;

		public string ProductUrl { get; set; }
		public string Credits { get; set; }

		public AboutDialog()
		{
			this.titleLabel = new System.Windows.Forms.Label();
			this.creditsLabel = new System.Windows.Forms.Label();
			this.productLink = new System.Windows.Forms.LinkLabel();
			// The button lives only as a local; the form reaches it afterwards through
			// AcceptButton and CancelButton.
			System.Windows.Forms.Button okButton = new System.Windows.Forms.Button();

			this.titleLabel.Font = new System.Drawing.Font(SystemFonts.MessageBoxFont.FontFamily, 12F, FontStyle.Bold);
			this.titleLabel.Location = new System.Drawing.Point(12, 12);
			this.titleLabel.Size = new System.Drawing.Size(416, 24);
			this.creditsLabel.Location = new System.Drawing.Point(12, 44);
			this.creditsLabel.Size = new System.Drawing.Size(416, 100);
			this.productLink.Location = new System.Drawing.Point(12, 150);
			this.productLink.Size = new System.Drawing.Size(300, 20);
			this.productLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.productLink_LinkClicked);
			okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			okButton.Location = new System.Drawing.Point(353, 148);
			okButton.Size = new System.Drawing.Size(75, 23);
			okButton.Text = "OK";

			// The same button is both accept and cancel button, so Enter, Escape and a click all
			// close the dialog with DialogResult.OK.
			this.AcceptButton = okButton;
			this.CancelButton = okButton;
			this.ClientSize = new System.Drawing.Size(440, 182);
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.creditsLabel);
			this.Controls.Add(this.productLink);
			this.Controls.Add(okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.AboutDialog_Load);
		}

		private void AboutDialog_Load(object sender, EventArgs e)
		{
			Text = "About " + Application.ProductName;
			titleLabel.Text = Application.ProductName + " " + Application.ProductVersion;
			// Credits and ProductUrl are read only here, at load, so changing them while the
			// dialog is open does not update what it shows.
			creditsLabel.Text = Credits;
			productLink.Text = ProductUrl;
		}

		private void productLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			BrowserHelper.LaunchUrl(ProductUrl);
		}
	}
}
