using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Threading;
using System.ComponentModel;

namespace PngGauntlet.Compressors
{
	/// <summary>
	/// Base for each external optimizer. Subclasses give the executable name and arguments, and
	/// this class starts, watches and cancels the process.
	/// </summary>
	[Serializable()]
	public abstract class Compressor
	{
		/// <summary>
		/// The name of this compressor.
		/// </summary>
		public abstract string Name { get; }
		/// <summary>
		/// The name of the executable that implements this compressor.
		/// </summary>
		protected abstract string ExecutableName { get; }

		/// <summary>
		/// Gets the command line arguments to be passed to this compressor when
		/// compressing the given file.
		/// </summary>
		/// <param name="file">Discover this compressor's compression arguments
		/// for this file</param>
		/// <returns>Command line arguments to apply this compressor to the
		/// given file</returns>
		protected abstract string GenerateCommandLineArgs(FileInfo file);

		public event ProgressChangedEventHandler ProgressChanged;

		/// <summary>
		/// Indicates if this compressor should be used.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// Applies this compressor to the given file.
		/// </summary>
		/// <param name="file">The file to compress</param>
		/// <returns>True if the compressor successfully compressed the file,
		/// false otherwise</returns>
		/// <exception cref="System.IO.FileNotFoundException">If the executable
		/// for this compressor is not present</exception>
		public virtual bool Run(FileInfo file, CancellationToken cancelToken)
		{
			Process p = new Process();
			// The tool must sit in a "support" folder under the application folder. Checking first
			// turns a missing tool into FileNotFoundException before any process starts.
			string exeName = Path.Combine(Application.StartupPath, Path.Combine("support", ExecutableName));
			if (!File.Exists(exeName))
			{
				throw new FileNotFoundException(string.Format("{0} is not in the support subdirectory of this program. "
					+ "It cannot be used.", ExecutableName));
			}

			ReadStreamDelegate readOutput = WatchOutput;
			ReadStreamDelegate readError = WatchOutput;

			p.StartInfo.FileName = exeName;
			p.StartInfo.RedirectStandardError = true;
			p.StartInfo.RedirectStandardOutput = true;
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.CreateNoWindow = true;
			p.StartInfo.Arguments = GenerateCommandLineArgs(file);
			p.Start();

			// Priority can only be set once the process exists, so this must follow Start.
			if (Properties.Settings.Default.LowPriority)
				p.PriorityClass = ProcessPriorityClass.BelowNormal;

			// Read the standard output of the spawned process.
			IAsyncResult readOutputResult = readOutput.BeginInvoke(p.StandardOutput, null, null);
			// Both redirected streams are drained on their own threads. A tool that fills an
			// unread pipe blocks and never exits, so this loop would spin forever.
			IAsyncResult readErrorResult = readError.BeginInvoke(p.StandardError, null, null);

			// Polling every 500 ms means a cancel takes effect within about half a second. The
			// tool is killed, then OperationCanceledException is thrown instead of a result.
			while (!p.HasExited)
			{
				if (cancelToken.IsCancellationRequested)
				{
					p.Kill();
					cancelToken.ThrowIfCancellationRequested();
				}

				Thread.Sleep(500);
			}

			// Waits until both readers reach end of stream and rethrows any exception they raised.
			readOutput.EndInvoke(readOutputResult);
			readError.EndInvoke(readErrorResult);

			using (p)
				return AnalyzeExitCode(p);
		}

		/// <summary>
		/// Watch the output from the compressor.
		/// </summary>
		/// <param name="stream">The stream of the compressors output</param>
		protected virtual void WatchOutput(StreamReader stream)
		{
			while (stream.ReadLine() != null) ;
		}

		/// <summary>
		/// Any nonzero exit code counts as failure. Override this for tools that report success
		/// differently.
		/// </summary>
		protected virtual bool AnalyzeExitCode(Process process)
		{
			return process.ExitCode == 0;
		}

		protected void OnProgressChanged(int progressPercentage)
		{
			if (ProgressChanged != null)
				ProgressChanged(this, new ProgressChangedEventArgs(progressPercentage, null));
		}

		/// <summary>
		/// Shallow copy, so the clone shares the original's ProgressChanged subscribers.
		/// </summary>
		public Compressor Clone()
		{
			return (Compressor)this.MemberwiseClone();
		}
	}
}
