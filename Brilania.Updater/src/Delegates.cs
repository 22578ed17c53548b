using System.Windows.Forms;

namespace Brilania.Updater
{
	/// <summary>
	/// The user's answer to an available update: get it now or not, and whether to stop checking at start.
	/// </summary>
	public delegate void UpdateChoiceEventHandler(bool choice, bool notagain);

	internal delegate bool UpdateChecker(string productName, string versionString, Form owner, bool showProgress);

	internal delegate void UpdateFormShow(string downloadUrl, string latestVersion);
}
