/*
 * Runs the real compressors end to end. MakeImage draws test pictures, Run starts RunHost as a
 * separate mono process with a mode, an output folder and the files, and each test compares the
 * lines RunHost prints for the runner's events and what is left in the output folder. RunHost
 * builds a PngGauntletRunner with default PngOut, OptiPng and DeflOpt, cancels on the first
 * progress event in cancel mode, and waits until OptimizeFinished is raised. CompressorArguments
 * instead calls each compressor's non-public GenerateCommandLineArgs by reflection to check the
 * command lines their options produce.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using PngGauntlet.Compressors;
using Xunit;

namespace PngGauntlet.Tests
{
	/// <summary>Optimizes real images with the real tools in support/.</summary>
	public class OptimizeTests
	{
		static string MakeImage(string dir, string name, int size, bool noise, ImageFormat format)
		{
			// A fixed seed draws the same noise, and so the same file sizes, on every run.
			var random = new Random(1);
			var path = Path.Combine(dir, name);
			using (var bitmap = new Bitmap(size, size))
			{
				for (int x = 0; x < size; x++)
					for (int y = 0; y < size; y++)
						bitmap.SetPixel(x, y, noise ? Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)) : Color.FromArgb(x, y, 128));
				bitmap.Save(path, format);
			}
			return path;
		}

		/// <summary>
		/// Runs RunHost in its own mono process: Application.StartupPath is then this folder, where
		/// the build puts support/ with the compressors (under the test host it is the host's folder).
		/// Its temp folder is a new one, which the run must leave empty.
		/// </summary>
		static string[] Run(string mode, string outputDir, params string[] files)
		{
			// Files are joined with quote, space, quote inside the outer quotes, so each gets its
			// own pair: a and b become "a" "b".
			var info = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\" \"{3}\"", new Uri(typeof(RunHost).Assembly.CodeBase).LocalPath, mode, outputDir, string.Join("\" \"", files)))
			{
				UseShellExecute = false,
				RedirectStandardOutput = true
			};
			var temp = ListTests.NewFolder();
			// The child's temp folder is this new empty one, so anything the run leaves behind
			// shows up in the check below.
			info.EnvironmentVariables["TMPDIR"] = temp;
			using (var process = Process.Start(info))
			{
				// Output is read to its end before waiting, so a full pipe cannot hold the child
				// up while the test waits on it.
				var output = process.StandardOutput.ReadToEnd();
				// The run gets up to two minutes; one still going after that fails the test.
				Assert.True(process.WaitForExit(120000));
				Assert.Empty(Directory.GetFileSystemEntries(temp));
				// One event per line; dropping empty entries removes the piece after the last
				// newline.
				return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			}
		}

		[Fact]
		public void RunWritesSmallerPngIntoOutputFolder()
		{
			var dir = ListTests.NewFolder();
			var output = ListTests.NewFolder();
			var bmp = MakeImage(dir, "picture.bmp", 64, false, ImageFormat.Bmp);
			var events = Run("run", output, bmp);
			var written = new FileInfo(Path.Combine(output, "picture.png"));
			// Exactly one event, completed, with the bitmap's length and the written PNG's length;
			// the PNG keeps the original's base name in the output folder.
			Assert.Equal(new[] { string.Format("completed picture.bmp {0} {1}", new FileInfo(bmp).Length, written.Length) }, events);
			Assert.True(written.Length < new FileInfo(bmp).Length);
		}

		[Fact]
		public void LargerResultKeepsTheOriginal()
		{
			var dir = ListTests.NewFolder();
			var output = ListTests.NewFolder();
			var jpeg = MakeImage(dir, "noise.jpg", 48, true, ImageFormat.Jpeg);
			var length = new FileInfo(jpeg).Length;
			// Noise saved as JPEG does not shrink as a PNG, so the run must report equal sizes,
			// copy the JPEG unchanged under its own name and write no PNG.
			var events = Run("run", output, jpeg);
			Assert.Equal(new[] { string.Format("completed noise.jpg {0} {0}", length) }, events);
			Assert.Equal(File.ReadAllBytes(jpeg), File.ReadAllBytes(Path.Combine(output, "noise.jpg")));
			Assert.False(File.Exists(Path.Combine(output, "noise.png")));
		}

		[Fact]
		public void CancelStopsTheRunningFile()
		{
			var dir = ListTests.NewFolder();
			var output = ListTests.NewFolder();
			var events = Run("cancel", output, MakeImage(dir, "large.png", 300, true, ImageFormat.Png));
			// Cancelling on the first progress event must report the file canceled, then the run,
			// and leave the output folder empty.
			Assert.Equal(new[] { "canceled large.png", "run canceled" }, events);
			Assert.Empty(Directory.GetFiles(output));
		}

		[Fact]
		public void FailingToolFailsTheFileOnce()
		{
			var dir = ListTests.NewFolder();
			var broken = Path.Combine(dir, "broken.png");
			File.WriteAllText(broken, "not a PNG");
			var events = Run("run", ListTests.NewFolder(), broken);
			// Text named .png makes the tools fail; the file must be reported failed once, not
			// once per compressor, and never completed.
			Assert.Equal(new[] { "failed broken.png" }, events);
		}

		static string ArgsOf(Compressor compressor)
		{
			// GenerateCommandLineArgs is a non-public instance method, so reflection finds it and
			// passes the FileInfo it takes.
			var method = typeof(Compressor).GetMethod("GenerateCommandLineArgs", BindingFlags.Instance | BindingFlags.NonPublic);
			return (string)method.Invoke(compressor, new object[] { new FileInfo("/tmp/a b.png") });
		}

		[Fact]
		public void CompressorArguments()
		{
			// With defaults the path is quoted because it holds a space; OptiPng puts its level
			// before the path, the others put the path first.
			Assert.Equal("\"/tmp/a b.png\" -y -d0 -s0 -mincodes0", ArgsOf(new PngOut()));
			Assert.Equal("-o7 \"/tmp/a b.png\"", ArgsOf(new OptiPng()));
			Assert.Equal("\"/tmp/a b.png\"", ArgsOf(new DeflOpt()));

			var pngOut = new PngOut
			{
				ColorType = PngOut.ColorTypes.RGBAlpha, FilterType = PngOut.FilterTypes.Paeth, BlockSplitThreshold = 0, BitDepth = 8,
				BuggyDecoderMode = PngOut.BuggyDecoderModes.BuggyMobiles, KeepAllChunks = true, KeepGama = true, ChunksToKeep = " tEXt , a-b,,zTXt"
			};
			// KeepFileTimes is a shared setting; it is on for these expectations and put back off
			// in finally, so later tests start with it off even if an assert fails.
			Properties.Settings.Default.KeepFileTimes = true;
			try
			{
				// ChunksToKeep " tEXt , a-b,,zTXt" must give only -ktEXt -kzTXt: spaces are
				// trimmed and the empty and a-b entries dropped.
				Assert.Equal("\"/tmp/a b.png\" -y -c6 -f4 -d8 -s0 -b0 -k1 -kt -kgAMA -ktEXt -kzTXt -mincodes2", ArgsOf(pngOut));
				Assert.Equal("-fix -preserve \"/tmp/a b.png\"", ArgsOf(new OptiPng { Fix = true, OptimizationLevel = null }));
				Assert.Equal("-k -d \"/tmp/a b.png\"", ArgsOf(new DeflOpt { KeepAllChunks = true }));
			}
			finally
			{
				Properties.Settings.Default.KeepFileTimes = false;
			}
			// 3 is not an accepted bit depth, so the setter throws.
			Assert.Throws<ArgumentException>(() => pngOut.BitDepth = 3);
		}
	}

	/// <summary>
	/// Started by OptimizeTests: runs PngGauntletRunner on the files into the output folder, with
	/// the compressors' defaults, and prints the run's events a line each. "cancel" cancels as
	/// the first compressor starts.
	/// </summary>
	static class RunHost
	{
		static void Main(string[] args)
		{
			// args[0] is the mode, args[1] the output folder, and the rest are the files.
			var runner = new PngGauntletRunner { OutputDir = args[1], PngOut = new PngOut(), OptiPng = new OptiPng(), DeflOpt = new DeflOpt() };
			runner.AddFiles(args.Skip(2).ToArray());
			// Main blocks on this so the process stays up until OptimizeFinished sets it.
			var finished = new ManualResetEventSlim();
			// Counted with Interlocked, so only the first event cancels even if events come from
			// several threads.
			int progressEvents = 0;
			// The first event comes just before the first tool starts, which then sees the cancel.
			runner.ProgressChanged += (s, e) => { if (args[0] == "cancel" && Interlocked.Increment(ref progressEvents) == 1) runner.Cancel(); };
			// Only the file name is printed, so tests need not know the folder paths; sizes are in
			// bytes.
			runner.FileCompleted += (s, e) => Console.WriteLine("completed {0} {1} {2}", Path.GetFileName(e.FileName), e.OldSize, e.NewSize);
			runner.FileFailed += (s, e) => Console.WriteLine("failed " + Path.GetFileName(e.FileName));
			runner.FileCanceled += (s, e) => Console.WriteLine("canceled " + Path.GetFileName(e.FileName));
			runner.OptimizeCanceled += (s, e) => Console.WriteLine("run canceled");
			runner.OptimizeFinished += (s, e) => finished.Set();
			runner.StartOptimize();
			finished.Wait();
		}
	}
}
