/*
 * Describes the OptiPNG compressor for the shared Compressor run loop. It supplies its executable
 * name and builds a command line from the Fix flag, the global keep-file-times setting and an
 * optimization level that defaults to 7.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace PngGauntlet.Compressors
{
	[Serializable()]
	[XmlRoot("OptiPng")]
	public class OptiPng : Compressor
	{
		public override string Name
		{
			get { return "OptiPNG"; }
		}

		protected override string ExecutableName
		{
			get { return "optipng.exe"; }
		}

		public int? OptimizationLevel
		{
			get;
			set;
		}

		public bool Fix
		{
			get;
			set;
		}

		/// <summary>
		/// Read from application settings on every call, so it is not stored or cloned per
		/// instance.
		/// </summary>
		public bool KeepTimes
		{
			get
			{
				return Properties.Settings.Default.KeepFileTimes;
			}
		}

		public OptiPng()
		{
			this.OptimizationLevel = 7;
			this.Enabled = true;
		}

		protected override string GenerateCommandLineArgs(System.IO.FileInfo file)
		{
			var sb = new StringBuilder();

			if (this.Fix)
				sb.Append("-fix ");
			if (this.KeepTimes)
				sb.AppendFormat("-preserve ");
			// A null level leaves the switch out. A level of 7 gives "-o7 ", so with no other
			// flags the arguments are -o7 "C:\a.png".
			if (this.OptimizationLevel.HasValue)
				sb.AppendFormat("-o{0:d} ", this.OptimizationLevel);

			sb.AppendFormat("\"{0}\"", file.FullName);

			return sb.ToString();
		}
	}
}
