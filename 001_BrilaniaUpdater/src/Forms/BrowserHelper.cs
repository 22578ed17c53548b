using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Brilania.Forms
{
	public static class BrowserHelper
	{
		/// <summary>
		/// Opens the page in the user's browser; where none can be started, the address is shown instead.
		/// </summary>
		public static void LaunchUrl(string url)
		{
			try
			{
				Process.Start(url);
			}
			catch (Win32Exception)
			{
				MessageBox.Show("No web browser could be started. Please visit:\n" + url, "Open Web Page", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
	}
}
