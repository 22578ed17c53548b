/*
 * Main window logic that collects images (file dialog, drag and drop, clipboard paste,
 * command-line arguments), hands them to a PngGauntletRunner, and mirrors the runner's events in
 * the report list, the status bar and the taskbar progress. The file list is owned by the runner:
 * adds and deletes are runner calls, and reportList changes only when the runner raises FileAdded
 * or FileRemoved. Handlers that touch controls marshal onto the UI thread with Invoke first. Lock
 * and Unlock bracket a run: Lock disables list editing and turns the optimize button into a cancel
 * button, and Unlock runs when the runner reports finish or cancel. Compressor and window settings
 * are loaded on Load and saved on Close or after picking an output folder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GlacialComponents.Controls;
using Brilania.Updater;
using Microsoft.WindowsAPICodePack.Taskbar;
using Brilania.Forms;
using PngGauntlet.Properties;
using PngGauntlet.UI;

namespace PngGauntlet {
	public partial class MainForm : Form {
		/// <summary>
		/// Owns the file list and the optimization work; list edits go through it so that its
		/// events keep reportList in sync.
		/// </summary>
		private PngGauntletRunner pnggauntlet;
		private UpdaterUtility updater;
		private WindowStateManager windowManager;
		private OptionsForm optionsForm;
		/// <summary>
		/// True between Lock and Unlock; while set, list edits are refused and the optimize button
		/// cancels instead of starting.
		/// </summary>
		bool locked = false;
		/// <summary>
		/// Bytes saved in the current run, summed as OldSize - NewSize per completed file; it goes
		/// negative for a file that grew, and is reset when a run starts.
		/// </summary>
		private long totalSavings;
		/// <summary>
		/// Finished files in the current run, counting failures as well as successes; it is the
		/// numerator in the status text.
		/// </summary>
		private long numFilesCompressed;
		/// <summary>
		/// Taken when a run starts; UpdateStatusText subtracts it from the current time to show
		/// elapsed time.
		/// </summary>
		private DateTime compressStartTime;

		public MainForm() {
			InitializeComponent();

			// The runner must exist before the event subscriptions below and before Load adds
			// command-line files.
			pnggauntlet = new PngGauntletRunner();

			// for debugger use
			Thread.CurrentThread.Name = "Main Form Thread";

			updater = new UpdaterUtility();
			updater.OnUpdateChoice += new UpdateChoiceEventHandler(updater_OnUpdateChoice);

			// fix fonts
			foreach (Control c in Controls) {
				// Recursively replaces the designer fonts on every top-level control and its
				// children with the system message box font.
				fixFonts(c);
			}

			pnggauntlet.OptimizeFinished += new EventHandler(HandleOptimizeFinished);
			pnggauntlet.FileAdded += new FileEventHandler(pnggauntlet_FileAdded);
			pnggauntlet.FileRemoved += new FileEventHandler(pnggauntlet_FileRemoved);
			pnggauntlet.FileCompleted += new FileOptimizedEventHandler(pnggauntlet_FileCompleted);
			pnggauntlet.ProgressChanged += new ProgressChangedEventHandler(pnggauntlet_ProgressChanged);
			pnggauntlet.FileFailed += new FileEventHandler(pnggauntlet_FileFailed);
			pnggauntlet.FileCanceled += new FileEventHandler(pnggauntlet_FileCanceled);
			pnggauntlet.FileStarted += new FileEventHandler(pnggauntlet_FileStarted);
			pnggauntlet.OptimizeCanceled += new EventHandler(pnggauntlet_OptimizeCanceled);
		}

		void pnggauntlet_FileStarted(object sender, FileEventArgs e) {
			// Invoke runs reportList.StartFile on the control's UI thread and blocks the runner's
			// thread until it returns.
			reportList.Invoke(new FileActionDelegate(reportList.StartFile), e.FileName);
		}

		void pnggauntlet_OptimizeCanceled(object sender, EventArgs e) {
			compressFilesBtn.Invoke(new ActionDelegate(EnableOptimize));
		}

		/// <summary>
		/// A failed file still advances the progress bar and numFilesCompressed but adds nothing to
		/// totalSavings; calls from another thread are re-sent to the UI thread and the first call
		/// returns.
		/// </summary>
		private void pnggauntlet_FileFailed(object sender, FileEventArgs e) {
			if (InvokeRequired) {
				Invoke(new FileEventHandler(pnggauntlet_FileFailed), sender, e);
				return;
			}

			reportList.Invoke(new FileActionDelegate(reportList.ErrorOutFile), e.FileName);
			IncrementOverallProgress();
			numFilesCompressed++;
			UpdateStatusText();
		}

		void pnggauntlet_FileCanceled(object sender, FileEventArgs e) {
			if (InvokeRequired) {
				Invoke(new FileEventHandler(pnggauntlet_FileCanceled), sender, e);
				return;
			}

			// Cancelled files only change their row; they do not step the overall progress bar.
			reportList.Invoke(new FileActionDelegate(reportList.CancelFile), e.FileName);
		}

		private void UpdateStatusText() {
			var ts = DateTime.Now - compressStartTime;

			// Example: 3 of 10 files, totalSavings 5120 bytes and 75 s elapsed give 3/10, 5.00 KB
			// and 1:15; the m\:ss format omits hours, so 1 h 5 min shows as 5:00.
			statusText.Text = String.Format("压缩 {0}/{1} 文件. 减少 {2:0.00} KB .总计 {3:m\\:ss}.", numFilesCompressed, reportList.Count, totalSavings / 1024.0, ts);
		}

		private void pnggauntlet_FileCompleted(object sender, FileOptimizedEventArgs e) {
			if (InvokeRequired) {
				Invoke(new FileOptimizedEventHandler(pnggauntlet_FileCompleted), sender, e);
				return;
			}

			reportList.Invoke(new UpdateFileItemDelegate(reportList.FinishFile), e.FileName, e.NewSize, e.OldSize);
			IncrementOverallProgress();

			totalSavings += e.OldSize - e.NewSize;
			numFilesCompressed++;

			UpdateStatusText();
		}

		private void pnggauntlet_ProgressChanged(object sender, ProgressChangedEventArgs e) {
			if (reportList.InvokeRequired) {
				// UserState must be a FileProgressInfo, because the cast below would throw for any
				// other object.
				reportList.Invoke(new ProgressChangedEventHandler(pnggauntlet_ProgressChanged), new object[] {sender, e});
				return;
			}

			var fileProgress = (FileProgressInfo) e.UserState;
			reportList.UpdateProgress(fileProgress.FileName, e.ProgressPercentage);
		}

		/// <summary>
		/// Recursive so that controls nested in panels, such as outputDirPanel's children, also get
		/// the font.
		/// </summary>
		public static void fixFonts(Control c) {
			c.Font = SystemFonts.MessageBoxFont;

			if (c.HasChildren) {
				foreach (Control c2 in c.Controls) {
					fixFonts(c2);
				}
			}
		}

		private void Unlock() {
			compressFilesBtn.Text = "优化！";
			compressFilesBtn.Enabled = true;
			locked = false;

			Cursor = Cursors.Default;
			optionsForm.Enabled = true;
			// The output-folder panel is re-enabled only when overwriting is off, matching
			// outputDirChk_CheckedChanged.
			outputDirPanel.Enabled = !outputDirChk.Checked;
			clearBtn.Enabled = true;
			chooseFilesButton.Enabled = true;
			removeFilesButton.Enabled = true;
			addImagesMenuItem.Enabled = true;
			removeImagesMenuItem.Enabled = true;
			pasteFilesMenuItem.Enabled = true;
			clearImagesMenuItem.Enabled = true;
		}

		private void Lock() {
			compressFilesBtn.Text = "取消优化";

			locked = true;

			Cursor = Cursors.WaitCursor;
			optionsForm.Enabled = false;
			outputDirPanel.Enabled = false;
			clearBtn.Enabled = false;
			chooseFilesButton.Enabled = false;
			removeFilesButton.Enabled = false;
			addImagesMenuItem.Enabled = false;
			removeImagesMenuItem.Enabled = false;
			pasteFilesMenuItem.Enabled = false;
			clearImagesMenuItem.Enabled = false;
		}

		private void aboutMenuItem_Click(object sender, EventArgs e) {
			using (var ad = new AboutDialog()) {
				ad.ProductUrl = URLs.PngGauntletHome;
				ad.Credits = "PNGOUT was created by Jordan Sample\nhttp://pngout-author.example\nDeflOpt is used with permission from Casey Example, http://www.deflopt-author.example\nOptiPNG is licensed under the zlib/libpng license (see support/optipng-license.txt), http://optipng.sourceforge.net/";
				ad.ShowDialog(this);
			}
		}

		private void exitMenuItem_Click(object sender, EventArgs e) {
			Close();
		}

		private void chooseFilesButton_Click(object sender, EventArgs e) {
			if (fileChooser.ShowDialog() == DialogResult.OK) {
				pnggauntlet.AddFiles(fileChooser.FileNames);
			}
		}

		private void RemoveAllFiles() {
			// Clears the rows directly and resets the runner, then empties the progress bars and
			// status text.
			reportList.RemoveAllFiles();
			pnggauntlet.Reset();

			ResetOverallProgress();
			statusText.Text = "";
		}

		private void chooseOutputDirButton_Click(object sender, EventArgs e) {
			// Opens at the current output folder when it exists, otherwise at My Pictures.
			using (var fbd = new FolderBrowserDialog()) {
				fbd.RootFolder = Environment.SpecialFolder.Desktop;
				if (Directory.Exists(outputDir.Text)) {
					var di = new DirectoryInfo(outputDir.Text);
					fbd.SelectedPath = di.FullName;
				}
				else {
					fbd.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
				}
				fbd.Description = "Choose the directory that compressed PNGs will be written to.";
				if (fbd.ShowDialog(this) == DialogResult.OK) {
					outputDir.Text = fbd.SelectedPath;
					// outputDir is bound to Settings.OutputDir with OnPropertyChanged, so the new
					// path is already in Settings and Save persists it right away.
					SaveControlState();
				}
			}
		}

		private void compressFilesBtn_Click(object sender, EventArgs e) {
			// An empty list does nothing, whether or not a run is in progress.
			if (reportList.Count == 0) {
				return;
			}
			if (locked) {
				// The button stays disabled with this label until OptimizeCanceled or
				// OptimizeFinished leads to Unlock.
				compressFilesBtn.Text = "Canceling...";

				// disable the button so that the user doesn't click it more than once while the last file is optimizing
				compressFilesBtn.Enabled = false;

				pnggauntlet.Cancel();

				return;
			}

			Lock();

			reportList.ResetCalculatedColumns();

			// Run options are copied from the controls and Settings at every start, so changes
			// made between runs take effect.
			pnggauntlet.OverwriteFiles = outputDirChk.Checked;
			pnggauntlet.OutputDir = outputDir.Text;
			pnggauntlet.UseThreads = Properties.Settings.Default.UseThreads;
			pnggauntlet.AlwaysToPng = Properties.Settings.Default.AlwaysToPng;

			statusText.Text = "压缩...";
			compressStartTime = DateTime.Now;
			overallProgress.Value = 0;
			// Maximum equals the row count, and each completed or failed file steps the bar by 1
			// (Step is 1), so 10 files fill it after 10 steps.
			overallProgress.Maximum = reportList.Count;
			UpdateTaskbarOverallProgress();

			totalSavings = 0;
			numFilesCompressed = 0;

			pnggauntlet.StartOptimize();
		}

		private void ResetOverallProgress() {
			overallProgress.Value = 0;
			ResetTaskbarOverallProgress();
		}

		private void ResetTaskbarOverallProgress() {
			// On platforms without taskbar progress support, only the status-bar bar is shown.
			if (TaskbarManager.IsPlatformSupported) {
				TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
			}
		}

		private void UpdateTaskbarOverallProgress() {
			if (TaskbarManager.IsPlatformSupported) {
				TaskbarManager.Instance.SetProgressValue(overallProgress.Value, overallProgress.Maximum);
				TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal);
			}
		}

		private void IncrementOverallProgress() {
			overallProgress.PerformStep();
			UpdateTaskbarOverallProgress();
		}

		private void reportList_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Delete) {
				RemoveSelectedFiles();
			}
			// Ctrl+V is handled here as well as through the paste menu shortcut.
			if (e.Control && e.KeyCode == Keys.V) {
				PasteFiles();
			}
		}

		private void RemoveSelectedFiles() {
			if (locked) return;

			pnggauntlet.DeleteFiles(reportList.SelectedFiles);
		}

		private void PasteFiles() {
			// Ignored while a run is locked; each added file reaches reportList through the
			// runner's FileAdded event.
			if (Clipboard.ContainsFileDropList() && !locked) {
				var fileList = Clipboard.GetFileDropList();
				string[] filenames;
				if (fileList == null) {
					// Mono offers a pasted file list only as text, one file:// URI a line.
					filenames = Clipboard.GetText().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
						.Select(line => new Uri(line).LocalPath).ToArray();
				} else {
					filenames = new string[fileList.Count];
					fileList.CopyTo(filenames, 0);
				}
				pnggauntlet.AddFiles(filenames);
			}
		}

		private void MainForm_DragDrop(object sender, DragEventArgs e) {
			if (locked) return;

			// DragEnter accepts only file drops, so the data here is read as an array of paths.
			var filePaths = (string[]) e.Data.GetData(DataFormats.FileDrop);
			pnggauntlet.AddFiles(filePaths);
		}

		private void MainForm_DragEnter(object sender, DragEventArgs e) {
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false)) {
				e.Effect = DragDropEffects.All;
			}
		}

		private void helpmenuitem_Click(object sender, EventArgs e) {
			URLs.GoToPngGauntletHelp();
		}

		private void pnggauntlet_FileAdded(object sender, FileEventArgs e) {
			reportList.Invoke(new FileActionDelegate(reportList.AddFile), e.FileName);
		}

		private void HandleOptimizeFinished(object sender, EventArgs e) {
			// Finish and cancel both end in Unlock through EnableOptimize, run on the button's UI
			// thread.
			compressFilesBtn.Invoke(new ActionDelegate(EnableOptimize));
		}

		private void pnggauntlet_FileRemoved(object sender, FileEventArgs e) {
			reportList.Invoke(new Action<string>(reportList.RemoveFile), e.FileName);
		}

		public delegate void ActionDelegate();
		public delegate void FileActionDelegate(string filename);
		public delegate void UpdateFileItemDelegate(string filename, long newSize, long oldSize);

		private void EnableOptimize() {
			Unlock();
		}

		private void clearBtn_Click(object sender, EventArgs e) {
			RemoveAllFiles();
		}

		private void MainForm_Load(object sender, EventArgs e) {
			try {
				// Compressor settings must be loaded before any files are added so the runner has
				// its tools; any failure here shows the message and exits the application.
				LoadControlState();

				optionsForm = new OptionsForm();
				optionsForm.Hide();

				if (Properties.Settings.Default.CheckForUpdates) {
					updater.CheckForUpdates(Application.ProductName, Application.ProductVersion, this, false);
				}

				outputDirPanel.Enabled = !outputDirChk.Checked;

				// get command line filenames
				var files = Environment.GetCommandLineArgs().Skip(1).Where((filename) => File.Exists(filename) || Directory.Exists(filename));
				if (files.Count() > 0) {
					pnggauntlet.AddFiles(files.ToArray());
				}
			} catch (Exception ex) {
				MessageBox.Show("There was a problem starting PNGGauntlet:\n\n" + ex.Message);
				Application.Exit();
			}
		}

		private void MainForm_Closing(object sender, CancelEventArgs e) {
			// The options form is closed and disposed with the main window, and settings are saved
			// before the updater is released.
			optionsForm.Close();
			optionsForm.Dispose();

			SaveControlState();

			updater.Dispose();
		}

		private void LoadControlState() {
			// A missing compressor setting gets a new default instance, which is stored back in
			// Settings so that the runner and Settings share one object and Save persists it.
			pnggauntlet.PngOut = Properties.Settings.Default.PngOut = Properties.Settings.Default.PngOut ?? new Compressors.PngOut();
			pnggauntlet.DeflOpt = Properties.Settings.Default.DeflOpt = Properties.Settings.Default.DeflOpt ?? new Compressors.DeflOpt();
			pnggauntlet.OptiPng = Properties.Settings.Default.OptiPng = Properties.Settings.Default.OptiPng ?? new Compressors.OptiPng();

			windowManager = Properties.Settings.Default.WindowState = Properties.Settings.Default.WindowState ?? new WindowStateManager();
			windowManager.Parent = this;
		}

		private void SaveControlState() {
			Properties.Settings.Default.Save();
		}

		private void checkUpdatesItem_Click(object sender, EventArgs e) {
			updater.CheckForUpdates(Application.ProductName, Application.ProductVersion, this, true);
		}

		void updater_OnUpdateChoice(bool choice, bool notagain) {
			// Only the "don't ask again" flag is used; it turns off the update check at startup.
			if (notagain) {
				Properties.Settings.Default.CheckForUpdates = false;
			}
		}

		private void fileMenu_Popup(object sender, EventArgs e) {
			// Enabled only when the clipboard holds a file list at the moment the File menu opens;
			// PasteFiles still refuses while locked.
			pasteFilesMenuItem.Enabled = Clipboard.ContainsFileDropList();
		}

		private void pasteFilesMenuItem_Click(object sender, EventArgs e) {
			PasteFiles();
		}

		private void removeFilesButton_Click(object sender, EventArgs e) {
			RemoveSelectedFiles();
		}

		private void aboutPngOutMenuItem_Click(object sender, EventArgs e) {
			URLs.GoToPngOutInfo();
		}

		private void outputDirChk_CheckedChanged(object sender, EventArgs e) {
			// The output folder can be edited only while overwriting originals is unchecked.
			outputDirPanel.Enabled = !outputDirChk.Checked;
		}

		private void aboutOptiPngMenuItem_Click(object sender, EventArgs e) {
			URLs.GoToOptiPngInfo();
		}

		private void aboutDeflOptMenuItem_Click(object sender, EventArgs e) {
			URLs.GoToDeflOptInfo();
		}

		private void pngOutOptions_Click(object sender, EventArgs e) {
			// The options window is created once in Load, kept hidden, and disabled during a run
			// by Lock.
			optionsForm.Show();
		}
	}
}
