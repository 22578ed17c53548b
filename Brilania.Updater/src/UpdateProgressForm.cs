/*
 * A small fixed dialog with a text line, a marquee bar and a Cancel button. Callers change
 * ProgressText while it is up and read Cancelled once it has closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brilania.Updater
{
	/// <summary>
	/// Shown while the update service is asked. Cancel marks the form Cancelled and closes it.
	/// </summary>
	internal class UpdateProgressForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label progressLabel;
		/// <summary>
		/// Set only by the Cancel button's handler; closing the form in any other way, such as from
		/// code, leaves it false.
		/// </summary>
		private bool cancelled = false;

		public string ProgressText
		{
			get { return progressLabel.Text; }
			set { progressLabel.Text = value; }
		}
		public bool Cancelled
		{
			get { return cancelled; }
		}

		public UpdateProgressForm()
		{
			this.progressLabel = new System.Windows.Forms.Label();
			System.Windows.Forms.ProgressBar progressBar = new System.Windows.Forms.ProgressBar();
			System.Windows.Forms.Button cancelButton = new System.Windows.Forms.Button();

			this.progressLabel.Location = new System.Drawing.Point(12, 9);
			this.progressLabel.Size = new System.Drawing.Size(296, 20);
			progressBar.Location = new System.Drawing.Point(12, 32);
			progressBar.Size = new System.Drawing.Size(296, 16);
			// Marquee style animates without a value, so nothing has to report how far the check
			// has got.
			progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			cancelButton.Location = new System.Drawing.Point(233, 58);
			cancelButton.Size = new System.Drawing.Size(75, 23);
			cancelButton.Text = "Cancel";
			cancelButton.Click += new System.EventHandler(this.CancelButton_Click);

			// As the form's CancelButton, the button is also clicked by Escape, which runs the
			// same handler and so also sets Cancelled.
			this.CancelButton = cancelButton;
			this.ClientSize = new System.Drawing.Size(320, 92);
			// Only Cancel (or Escape) closes it, so that UpdaterUtility knows the check was given up.
			this.ControlBox = false;
			this.Controls.Add(this.progressLabel);
			this.Controls.Add(progressBar);
			this.Controls.Add(cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Updates";
		}

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			cancelled = true;
			Close();
		}
	}
}
