/*
 * Runs one update check at a time against the update web service and drives the progress and
 * update forms from the result. CheckForUpdates takes the isUpdating flag under lock(this),
 * creates a fresh service client and starts an asynchronous request. FinishedChecking closes the
 * progress form, reports failures only when progress is shown, and hands a result to
 * ShowUpdateForm on the owner's thread. The flag is cleared when the user answers, when nothing is
 * found, or when the check is cancelled.
 */
using System;
using System.Web.Services.Protocols;
using System.Threading;
using System.Windows.Forms;
using Brilania.Updater.UpdateWebService;
using System.Diagnostics;

namespace Brilania.Updater
{
	/// <summary>
	/// Handles checking for updates and notifying the user as appropriate.
	/// </summary>
	public class UpdaterUtility : IDisposable
	{
		private UpdateAvailableForm updateForm;
		private UpdateProgressForm progressForm;
		private UpdateService us;

		private string productName, versionString;
		private Form owner;
		private bool showProgress;
		/// <summary>
		/// Guarded by lock(this) and set from the start of a check until it ends.
		/// </summary>
		private bool isUpdating = false;

		public event UpdateChoiceEventHandler OnUpdateChoice;
		
		~UpdaterUtility()
		{
			Dispose(false);
		}
		public UpdaterUtility()
		{
		}

		/// <summary>
		/// Returns false and does nothing if a check is already running.
		/// </summary>
		public bool CheckForUpdates(string productName, string versionString, Form owner, bool showProgress)
		{
			lock(this)
			{
				if(isUpdating)
					return false;
				isUpdating = true;
			}
			if(owner.InvokeRequired)
			{
				// The check starts again on the owner's thread, which takes the flag itself.
				lock(this)
				{
					// Without this, the marshalled call would find the flag still set and return
					// false.
					isUpdating = false;
				}
				return (bool)owner.Invoke(new UpdateChecker(CheckForUpdates), new object[] {productName, versionString, owner, showProgress});
			}
			us = new UpdateService();
            us.AllowAutoRedirect = true;
            // The environment variable, when set, overrides the built-in address.
            us.Url = Environment.GetEnvironmentVariable("BRILANIA_UPDATE_URL") ?? "http://update-mirror.example/UpdaterService.asmx";
			if(showProgress)
			{
				progressForm = new UpdateProgressForm();
				progressForm.Closed += new EventHandler(progressForm_Closed);
				progressForm.ProgressText = "检查更新...";
				progressForm.Show();
			}
			this.productName = productName;
			this.versionString = versionString;
			this.owner = owner;
			this.showProgress = showProgress;
			// The fields are stored before the request starts because FinishedChecking reads them,
			// possibly on another thread.
			us.BeginCheckForUpdates(productName, versionString, new AsyncCallback(FinishedChecking), null);
			return true;
		}
		private void FinishedChecking(IAsyncResult ar)
		{
			UpdateInfo info = null;
			Exception error = null;
			try
			{
				info = us.EndCheckForUpdates(ar);
			}
			catch(Exception e)
			{
				Trace.WriteLine(e.ToString());
				info = null;
				error = e;
			}
			// A local copy is taken because progressForm_Closed can null the field through
			// Cleanup.
			UpdateProgressForm progress = progressForm;
			if(showProgress)
			{
				// A cancelled check was aborted and cleaned up when its progress form closed.
				if(progress == null || progress.Cancelled)
					return;
				progress.Invoke(new ThreadStart(progress.Close));
				if(error != null)
				{
					// Failure and no-update messages appear only for visible checks, so silent
					// checks stay quiet.
					MessageBox.Show("无法检查更新：" + error.Message, productName + " Updates", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else if(info == null)
				{
					MessageBox.Show("没有可用的更新。", productName + " Updates", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			// This runs before ShowUpdateForm, so the new update form survives it, and the flag
			// stays set while that form is open.
			Cleanup();
			if(info != null)
			{
				if(owner.InvokeRequired)
				{
					owner.Invoke(new UpdateFormShow(ShowUpdateForm), new object[] {info.DownloadUrl, info.LatestVersion});
				}
			}
			else
				lock(this)
				{
					isUpdating = false;
				}
		}
		private void ShowUpdateForm(string downloadUrl, string latestVersion)
		{
			updateForm = new UpdateAvailableForm();
			updateForm.DownloadUrl = downloadUrl;
			updateForm.Program = productName;
			updateForm.OldVersion = versionString;
			updateForm.NewVersion = latestVersion;
			// The checkbox is offered only for silent checks.
			updateForm.ShowCheckbox = !showProgress;
			updateForm.OnUpdateChoice += new UpdateChoiceEventHandler(updateForm_OnUpdateChoice);
			updateForm.Show();
		}
		
		private void updateForm_OnUpdateChoice(bool choice, bool notagain)
		{
			Trace.WriteLine("OnUpdateChoice!");
			Cleanup();
			lock(this)
			{
				isUpdating = false;
			}
			if(OnUpdateChoice != null)
				OnUpdateChoice(choice, notagain);
		}
		private void progressForm_Closed(object sender, EventArgs e)
		{
			Trace.WriteLine("ProgressForm Closed!");
			// Closed also fires when FinishedChecking closes the form normally, so only a
			// cancelled close aborts the request.
			if(progressForm.Cancelled)
			{
				us.Abort();
				lock(this)
				{
					isUpdating = false;
				}
				Cleanup();
			}
		}

		private void Cleanup()
		{
			Trace.WriteLine("Cleaning up!");
			if(us != null)
			{
				// Fields are nulled after disposal so that repeated Cleanup calls do nothing.
				us.Dispose();
				us = null;
			}
			if(progressForm != null)
			{
				progressForm.Dispose();
				progressForm = null;
			}
			if(updateForm != null)
			{
				updateForm.Dispose();
				updateForm = null;
			}
		}


		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool disposed = false;
		/// <summary>
		/// The finalizer passes false and skips Cleanup, because the forms and client may already
		/// be finalized.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!this.disposed)
			{
				if(disposing)
				{
					this.Cleanup();
				}
			}
			this.disposed = true;
		}

		#endregion
	}
}
