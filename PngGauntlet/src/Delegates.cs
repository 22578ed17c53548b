using System.IO;

namespace PngGauntlet
{
	/// <summary>
	/// Reads a tool's output stream to its end.
	/// </summary>
	delegate void ReadStreamDelegate(StreamReader stream);

	delegate void FileEventHandler(object sender, FileEventArgs e);

	delegate void FileOptimizedEventHandler(object sender, FileOptimizedEventArgs e);
}
