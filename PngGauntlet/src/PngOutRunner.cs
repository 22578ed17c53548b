/*
 * Runs the pngout optimizer on one PNG and reports its progress. RunPngOut locates the executable
 * under the application's startup folder, builds arguments from the public properties with
 * GenerateCommandLineArgs, and starts the process with both output pipes redirected. Both pipes
 * are read by WatchOutput on background calls, which turns lines such as "42%" into
 * ProgressChanged events. Set the properties before calling RunPngOut, which blocks until the
 * process exits and returns whether its exit code was zero.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PngGauntlet
{
    /// <summary>
    /// This helper class sets up and executes PngOut.exe, a png optimizer.
    /// </summary>
    [Serializable]
    class PngOutRunner
    {
        /// <summary>
        /// Each value is written as its number after the c option, so RGBAlpha becomes "/c6" on
        /// Windows; the numbers match the PNG standard's color type codes.
        /// </summary>
        public enum ColorTypes
        {
            Gray = 0,
            RGB = 2,
            Paletted = 3,
            GrayAlpha = 4,
            RGBAlpha = 6
        }

        /// <summary>
        /// Written as a number after the f option, so Paeth becomes "f4".
        /// </summary>
        public enum FilterTypes
        {
            None = 0,
            DeltaX = 1,
            DeltaY = 2,
            DeltaXAndY = 3,
            Paeth = 4,
            Mixed = 5
        }

        /// <summary>
        /// Always written as the s option; the default Xtreme gives "s0".
        /// </summary>
        public enum StrategyTypes
        {
            Xtreme = 0,
            Intense = 1,
            LongestMatch = 2,
            HuffmanOnly = 3,
            Uncompressed = 4,
        }

        public enum BuggyDecoderModes
        {
            Default = 0,
            Zlib121 = 1,
            BuggyMobiles = 2,
        }

        /// <summary>
        /// {0} is replaced by the option prefix, giving "/y /force" on Windows.
        /// </summary>
        private const string DEFAULT_OPTIONS = "{0}y {0}force";
        private const string PNGOUT_LOCATION = "support/pngout.exe";

        /// <summary>
        /// Backing field for BitDepth; 0 means autodetect and is still emitted as "d0".
        /// </summary>
        private int bitDepth = 0;

        /// <summary>
        /// Null leaves out the c option entirely; FilterType works the same way with f.
        /// </summary>
        public ColorTypes? ColorType { get; set; }
        public FilterTypes? FilterType { get; set; }

        /// <summary>
        /// 0 = Autodetect
        /// </summary>
        /// <exception cref="ArgumentException">0, 1, 2, 4, and 8 are only acceptable values.</exception>
        public int BitDepth
        {
            get
            {
                return bitDepth;
            }
            set
            {
                // Any other value, such as 16, throws and leaves the previous depth in place.
                if (value == 0 || value == 1 || value == 2 || value == 4 || value == 8)
                    bitDepth = value;
                else
                    throw new ArgumentException("Validate bit depths are 0, 1, 2, 4, and 8");
            }
        }

        public StrategyTypes Strategy { get; set; }
        /// <summary>
        /// When set, the value is written as a number, so even 0 emits "b0"; null omits the option.
        /// </summary>
        public uint? BlockSplitThreshold { get; set; }
        public uint? HuffmanBlocksNum { get; set; }
        public bool RandomizeInitialTables { get; set; }
        public bool KeepGama { get; set; }
        public bool KeepTimes { get; set; }
        public BuggyDecoderModes BuggyDecoderMode { get; set; }
        public bool KeepPaletteOrder { get; set; }
        public bool KeepAllChunks { get; set; }
        public bool KeepParams { get; set; }
        /// <summary>
        /// Comma-separated list of chunk names, each written as its own k option.
        /// </summary>
        public string ChunksToKeep { get; set; }

        public PngOutRunner()
        {
            ColorType = null;
            FilterType = null;
            Strategy = StrategyTypes.Xtreme;
            BlockSplitThreshold = null;
            HuffmanBlocksNum = null;
            RandomizeInitialTables = false;
            KeepGama = false;
            KeepTimes = false;
            BuggyDecoderMode = BuggyDecoderModes.Default;
            KeepPaletteOrder = false;
            KeepAllChunks = false;
            KeepParams = false;
            ChunksToKeep = "";
        }

        /// <summary>
        /// With the defaults on Windows, this yields "\"&lt;in&gt;\" \"&lt;out&gt;\" /y /force /d0
        /// /s0 /mincodes0", because the empty ChunksToKeep splits into one empty entry, which is
        /// skipped.
        /// </summary>
        public string GenerateCommandLineArgs(FileInfo file, FileInfo outputFile)
        {
            StringBuilder sb = new StringBuilder();

            //add filenames for source and dest
            sb.AppendFormat("\"{0}\" ", file.FullName);
            // Both paths are quoted so spaces in them survive, and the trailing space separates
            // them from the options.
            sb.AppendFormat("\"{0}\" ", outputFile.FullName);

            //add hardcoded default options.
            //
            //(/y=Overwrite existing output file & /force=Write output file even if larger)
            //
            //on windows, for whatever reason "/" is used to identify options, rather than "-"
            string prefix = "-";
            // Non-Windows platforms keep "-" as the prefix.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                prefix = "/";

            sb.AppendFormat(DEFAULT_OPTIONS, prefix);
            
            //optional commands

            if (ColorType.HasValue)
                sb.AppendFormat(" {1}c{0:d}", ColorType, prefix);
            if (FilterType.HasValue)
                sb.AppendFormat(" {1}f{0:d}", FilterType, prefix);

            //0 = automatically detect from image
            sb.AppendFormat(" {1}d{0:d}", BitDepth, prefix);
            sb.AppendFormat(" {1}s{0:d}", Strategy, prefix);
            
            if (BlockSplitThreshold != null)
                sb.AppendFormat(" {1}b{0:d}", BlockSplitThreshold, prefix);

            if (HuffmanBlocksNum != null)
                sb.AppendFormat(" {1}n{0:d}", HuffmanBlocksNum, prefix);

            if (RandomizeInitialTables)
                sb.AppendFormat(" {0}r", prefix);

            if (KeepAllChunks)
                sb.AppendFormat(" {0}k1", prefix);

            if (KeepParams)
                sb.AppendFormat(" {0}ks", prefix);

            if (KeepTimes)
                sb.AppendFormat(" {0}kt", prefix);

            if (KeepPaletteOrder)
                sb.AppendFormat(" {0}kp", prefix);

            if (KeepGama)
                sb.AppendFormat(" {0}kgAMA", prefix);

            // Names are trimmed and kept only if they contain nothing but word characters; "tEXt,
            // x-y" gives " /ktEXt" and drops "x-y".
            foreach (var chunk in ChunksToKeep.Split(new char[] { ',' }))
                if (!string.IsNullOrEmpty(chunk) && Regex.IsMatch(chunk.Trim(), @"^\w*$"))
                    sb.Append(string.Format(" {1}k{0}", chunk.Trim(), prefix)); //keep chunk

            // Always appended, even in Default mode, as "mincodes0".
            sb.AppendFormat(" {1}mincodes{0:d}", BuggyDecoderMode, prefix);

            return sb.ToString();
        }

        /// <summary>
        /// Throws FileNotFoundException before starting anything if the executable is missing.
        /// </summary>
        public bool RunPngOut(FileInfo file, FileInfo outputFile)
        {
            Process proc = new Process();

            string exeLoc = Path.Combine(Application.StartupPath, PNGOUT_LOCATION);

            //check just incase.
            if (!File.Exists(exeLoc))
                throw new FileNotFoundException("PNGOUT.EXE is not in the support subdirectory of this program. It cannot be used.");

            // Two delegates let stdout and stderr be drained at the same time, so neither pipe
            // fills and stalls the child process while the other is being read.
            ReadStreamDelegate dOutput = new ReadStreamDelegate(WatchOutput);
            ReadStreamDelegate dError = new ReadStreamDelegate(WatchOutput);

            proc.StartInfo.FileName = exeLoc;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.RedirectStandardOutput = true;
            // Shell execution must be off for the stream redirection above to be allowed.
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.CreateNoWindow = true;

            proc.StartInfo.Arguments = GenerateCommandLineArgs(file, outputFile);
            proc.Start();

            // BeginInvoke runs WatchOutput on a thread-pool thread, so ProgressChanged is raised
            // off the caller's thread.
            IAsyncResult outHandle = dOutput.BeginInvoke(proc.StandardOutput, null, null);
            IAsyncResult errHandle = dError.BeginInvoke(proc.StandardError, null, null);

            proc.WaitForExit();

            // Waiting on both readers after exit ensures all output has been consumed, and any
            // exception thrown while reading surfaces here.
            dOutput.EndInvoke(outHandle);
            dError.EndInvoke(errHandle);

            //return true on success
            using (proc)
                return proc.ExitCode == 0;
        }

        /// <summary>
        /// Reads until the stream ends; a line like "  42%" raises progress 42, and lines without a
        /// leading percentage are ignored.
        /// </summary>
        private void WatchOutput(StreamReader stream)
        {
            string line;
            while ((line = stream.ReadLine()) != null)
            {
                var match = Regex.Match(line, @"^\s*(?<percent>\d+)%", RegexOptions.ExplicitCapture);
                if (match.Success)
                {
                    var percentString = match.Groups["percent"].Value;
                    int progressPercentage = int.Parse(percentString);

                    OnProgressChanged(progressPercentage);
                }
            }
        }

        /// <summary>
        /// Handlers run on background threads, so any that update UI controls must marshal to the
        /// UI thread.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;
        private void OnProgressChanged(int progressPercentage)
        {
            // With no subscribers the call does nothing.
            if (ProgressChanged != null)
                ProgressChanged(this, new ProgressChangedEventArgs(progressPercentage, null));
        }
    }
}
