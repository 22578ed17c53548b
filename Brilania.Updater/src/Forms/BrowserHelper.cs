using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Brilania.Forms
{
	public static class BrowserHelper
	{
		/// <summary>
		/// Opens the page in the user's browser. Mono's shell start of an address fails on Linux, so
		/// xdg-open is asked there; where no browser can be started, the address is shown instead.
		/// </summary>
		public static void LaunchUrl(string url)
		{
			try
			{
				Process.Start(url);
			}
			catch (Win32Exception)
			{
				try
				{
					Process.Start("xdg-open", "\"" + url + "\"");
				}
				catch (Win32Exception)
				{
					MessageBox.Show("No web browser could be started. Please visit:\n" + url, "Open Web Page", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}
	}
}
