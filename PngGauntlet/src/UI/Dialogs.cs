/*
 * Shows error and missing-directory prompts, using a task dialog where the platform supports one
 * and a message box otherwise. ShowMissingOutputDirectoryDialog returns true only when the user
 * chooses creation and the directory is then created. A failed creation is reported through
 * ShowErrorDialog and returns false.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Microsoft.WindowsAPICodePack.Dialogs;

namespace PngGauntlet.UI
{
	static class Dialogs
	{
		public static void ShowErrorDialog(Exception e, string message, string header)
		{
			if (TaskDialog.IsPlatformSupported)
			{
				var d = new TaskDialog();
				d.Caption = "PNGGauntlet Error";
				d.InstructionText = header;
				d.Text = message;
				d.Icon = TaskDialogStandardIcon.Error;
				d.Cancelable = false;
				d.DetailsExpanded = false;
				d.DetailsCollapsedLabel = "Show Error Details";
				d.DetailsExpandedLabel = "Hide Error Details";
				// The full exception text, including its stack trace, goes in the collapsed
				// details area.
				d.DetailsExpandedText = e.ToString();
				d.Show();
			}
			else
			{
				MessageBox.Show(string.Format("{0}: {1}", message, e), header, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public static bool ShowMissingOutputDirectoryDialog(string outputDir)
		{
			const string CAPTION = "Directory does not exist";

			string message = string.Format(
				"Output directory \"{0}\" does not exist.",
				outputDir);

			if (TaskDialog.IsPlatformSupported)
			{
				var button_createDir = new TaskDialogButton("buttonCreateDir", "Create directory");
				var button_cancel = new TaskDialogButton("buttonCancel", "Cancel");
				// Set by the Create button handler. Show is modal, so result is read only after
				// the dialog closes.
				bool result = false;
				var dlg = new TaskDialog();
				// Hook up events. Custom buttons don't close the dialog themselves.
				button_createDir.Click += delegate
				{
					result = CreateDirectory(outputDir);
					dlg.Close();
				};
				button_cancel.Click += delegate { dlg.Close(); };

				dlg.Controls.Add(button_createDir);
				dlg.Controls.Add(button_cancel);
				dlg.Caption = CAPTION;
				dlg.InstructionText = CAPTION;
				dlg.Text = message;
				dlg.Icon = TaskDialogStandardIcon.Warning;
				dlg.Cancelable = true;
				dlg.Show();
				return result;
			}
			else
			{
				var dr = MessageBox.Show(
					message + " Do you want it to be created?",
					CAPTION, MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning);

				// Short-circuit: CreateDirectory is attempted only after a Yes answer.
				return dr == System.Windows.Forms.DialogResult.Yes
					&& CreateDirectory(outputDir);
			}
		}

		private static bool CreateDirectory(string outputDir)
		{
			try
			{
				// No error is raised if the directory already exists, so that case also returns
				// true.
				Directory.CreateDirectory(outputDir);
				return true;
			}
			catch (Exception ex)
			{
				Dialogs.ShowErrorDialog(
					ex,
					string.Format("Directory \"{0}\" could not be created", outputDir),
					"Could Not Create Directory");
				return false;
			}
		}
	}
}
