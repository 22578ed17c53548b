/*
 * Builds the command line for an external PNG optimizer from a set of options, decides from its
 * exit code whether the run succeeded, and turns its percentage output into progress reports. The
 * constructor or XML deserialization sets the option properties. GenerateCommandLineArgs turns
 * them into switches, using "/" on Windows NT and "-" elsewhere. WatchOutput reads the tool's
 * output line by line and raises OnProgressChanged for each line that starts with a percentage.
 * KeepTimes is not stored on the instance; it reads the application setting KeepFileTimes.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using PngGauntlet.Properties;

namespace PngGauntlet.Compressors
{
	[Serializable]
	[XmlRoot(ElementName="PngOut")]
	public class PngOut : Compressor
	{
		/// <summary>
		/// Slot {0} receives the switch character, so on Windows NT this becomes "/y".
		/// </summary>
		const string DEFAULT_OPTIONS = "{0}y";
		int bitDepth;

		#region Constructors
		public PngOut() {
			ColorType = null;
			FilterType = null;
			Strategy = StrategyTypes.Xtreme;
			BlockSplitThreshold = null;
			HuffmanBlocksNum = null;
			RandomizeInitialTables = false;
			KeepGama = false;
			BuggyDecoderMode = BuggyDecoderModes.Default;
			KeepPaletteOrder = false;
			KeepAllChunks = false;
			KeepParams = false;
			ChunksToKeep = "";
			Enabled = true;
		} //constructor
		#endregion

		#region Public Properties
		public override string Name {
			get { return "PNGOUT"; }
		}

		protected override string ExecutableName {
			get { return "pngout.exe"; }
		}

		public ColorTypes? ColorType { get; set; }

		public FilterTypes? FilterType { get; set; }

		public int BitDepth {
			get { return bitDepth; }
			set {
				// Any value other than 0, 1, 2, 4 or 8 throws ArgumentException. The backing field
				// starts at 0, which is in range.
				if (value == 0 || value == 1 || value == 2 || value == 4 || value == 8) {
					bitDepth = value;
				}
				else {
					throw new ArgumentException("Validate bit depths are 0, 1, 2, 4, and 8");
				}
			}
		}
		public StrategyTypes Strategy { get; set; }

		public uint? BlockSplitThreshold { get; set; }
		public uint? HuffmanBlocksNum { get; set; }

		public bool RandomizeInitialTables { get; set; }

		public bool KeepGama { get; set; }

		/// <summary>
		/// Read-only, and every instance returns the same application setting.
		/// </summary>
		public bool KeepTimes {
			get { return Properties.Settings.Default.KeepFileTimes; }
		}

		public BuggyDecoderModes BuggyDecoderMode { get; set; }

		public bool KeepPaletteOrder { get; set; }

		public bool KeepAllChunks { get; set; }

		public bool KeepParams { get; set; }

		public string ChunksToKeep { get; set; }
		#endregion

		#region Public Types
		/// <summary>
		/// Paletted and GrayAlpha continue from RGB = 2, so they are 3 and 4, and Gray is 0. The
		/// {0:d} format writes these numbers into the c switch.
		/// </summary>
		public enum ColorTypes
		{
			Gray,
			RGB = 2, //which is 0010 as bits
			Paletted,//which is 0011 as bits
			GrayAlpha,
			RGBAlpha = 6
		}

		public enum FilterTypes
		{
			None,
			DeltaX,
			DeltaY,
			DeltaXAndY,
			Paeth,
			Mixed
		}

		public enum StrategyTypes
		{
			Xtreme,
			Intense,
			LongestMatch,
			HuffmanOnly,
			Uncompressed
		}

		public enum BuggyDecoderModes
		{
			Default,
			Zlib121,
			BuggyMobiles
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Example: with default options on Windows NT and KeepFileTimes off, C:\a.png yields
		/// "\"C:\a.png\" /y /d0 /s0 /mincodes0".
		/// </summary>
		protected override string GenerateCommandLineArgs(FileInfo file)
		{
			StringBuilder arguments = new StringBuilder();

			arguments.AppendFormat("\"{0}\" ", file.FullName);

			string switchChar = "-";
			if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
				switchChar = "/";
			}
			
			arguments.AppendFormat(DEFAULT_OPTIONS, switchChar);

			if (ColorType.HasValue) {
				// The d format prints the enum's numeric value, so RGBAlpha gives " /c6".
				arguments.AppendFormat(" {1}c{0:d}", ColorType, switchChar);
			}
			if (FilterType.HasValue) {
				arguments.AppendFormat(" {1}f{0:d}", FilterType, switchChar);
			}

			arguments.AppendFormat(" {1}d{0:d}", BitDepth, switchChar);
			arguments.AppendFormat(" {1}s{0:d}", Strategy, switchChar);
			
			if (BlockSplitThreshold != null) {
				arguments.AppendFormat(" {1}b{0:d}", BlockSplitThreshold, switchChar);
			}

			if (HuffmanBlocksNum != null) {
				arguments.AppendFormat(" {1}n{0:d}", HuffmanBlocksNum, switchChar);
			}

			if (RandomizeInitialTables) {
				arguments.AppendFormat(" {0}r", switchChar);
			}

			if (KeepAllChunks) {
				arguments.AppendFormat(" {0}k1", switchChar);
			}

			if (KeepParams) {
				arguments.AppendFormat(" {0}ks", switchChar);
			}
			
			if (KeepTimes) {
				arguments.AppendFormat(" {0}kt", switchChar);
			}

			if (KeepPaletteOrder) {
				arguments.AppendFormat(" {0}kp", switchChar);
			}

			if (KeepGama) {
				arguments.AppendFormat(" {0}kgAMA", switchChar);
			}

			// Each comma-separated name is trimmed and kept only if it is alphanumeric. For
			// example, "tEXt, bad-name,,iTXt" adds " /ktEXt /kiTXt", and the empty default adds
			// nothing.
			string[] chunks = ChunksToKeep.Split(',');
			foreach (string chunk in chunks) {
				if (!string.IsNullOrEmpty(chunk) && Regex.IsMatch(chunk.Trim(), "^[A-Za-z0-9]+$")) {
					arguments.Append(string.Format(" {1}k{0}", chunk.Trim(), switchChar));
				}
			}

			arguments.AppendFormat(" {1}mincodes{0:d}", BuggyDecoderMode, switchChar);

			return arguments.ToString();
		}

		protected override bool AnalyzeExitCode(Process process)
		{
			// Exit code 2 counts as success, the same as 0.
			return (process.ExitCode == 0 || process.ExitCode == 2);
		}

		protected override void WatchOutput(StreamReader stream)
		{
			string line;
			while ((line = stream.ReadLine()) != null) {
				// Only lines that begin with optional whitespace, then digits and "%", are
				// matched. For example, "  42% done" reports 42.
				Match percentParsing = Regex.Match(line, @"^\s*(?<percent>\d+)%",
				                                   RegexOptions.ExplicitCapture);
				if (percentParsing.Success) {
					string percentString = percentParsing.Groups["percent"].Value;
					int percent = Int32.Parse(percentString);
					OnProgressChanged(percent);
				}
			}
		}
		#endregion
	} //Class PNGOut
}
