using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace PngGauntlet.Compressors
{
	[Serializable()]
	[XmlRoot("DeflOpt")]
	public class DeflOpt : Compressor
	{
		public override string Name
		{
			get { return "DeflOpt"; }
		}

		protected override string ExecutableName
		{
			get { return "DeflOpt.exe"; }
		}

		/// <summary>
		/// Not stored per compressor but read from the shared KeepFileTimes setting. With no
		/// setter, XML serialization leaves it out.
		/// </summary>
		public bool KeepTimes
		{
			get
			{
				return Properties.Settings.Default.KeepFileTimes;
			}
		}

		 /// <summary>
		/// If this is true, DeflOpt will keep any non-essential ancillary chunks in the PNG.
		/// </summary>
		/// <remarks>
		/// Ancillary chunks are optional parts of the PNG. They are used to store text and other
		/// non-pixel information.
		/// </remarks>
		public bool KeepAllChunks
		{
			get;
			set;
		}

		public DeflOpt()
		{
			this.Enabled = true;
		}

		/// <summary>
		/// For example, KeepAllChunks and KeepTimes both on with C:\a b.png gives -k -d "C:\a
		/// b.png". The quotes keep a path with spaces as one argument.
		/// </summary>
		protected override string GenerateCommandLineArgs(System.IO.FileInfo file)
		{
			var sb = new StringBuilder();

			if (this.KeepAllChunks)
				sb.Append("-k ");
			if (this.KeepTimes)
				sb.Append("-d ");

			sb.AppendFormat("\"{0}\"", file.FullName);

			return sb.ToString();
		}
	}
}
