/*
 * Pairs a file name with the compressor name reported for it.
 */
namespace PngGauntlet
{
	class FileProgressInfo
	{
		public string FileName
		{
			get;
			set;
		}

		public string CompressorName
		{
			get;
			set;
		}
	}
}
