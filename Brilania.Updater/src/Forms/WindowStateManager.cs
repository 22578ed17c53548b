using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Brilania.Forms
{
	/// <summary>
	/// Kept as a user setting: puts a form back where it was and keeps its bounds and window state
	/// up to date, so that saving the settings saves them.
	/// </summary>
	[Serializable]
	public class WindowStateManager
	{
		private Form parent;

		public Rectangle Bounds { get; set; }
		public FormWindowState WindowState { get; set; }

		/// <summary>
		/// Setting it restores the stored bounds and state, if any, then follows the form's changes.
		/// </summary>
		[XmlIgnore]
		public Form Parent
		{
			get { return parent; }
			set
			{
				parent = value;
				if (!Bounds.IsEmpty)
				{
					parent.StartPosition = FormStartPosition.Manual;
					parent.Bounds = Bounds;
					parent.WindowState = WindowState;
				}
				parent.LocationChanged += new EventHandler(parent_Changed);
				parent.SizeChanged += new EventHandler(parent_Changed);
				Record();
			}
		}

		private void parent_Changed(object sender, EventArgs e)
		{
			Record();
		}

		private void Record()
		{
			// A minimized form keeps the bounds and state it had before.
			if (parent.WindowState == FormWindowState.Minimized)
				return;
			WindowState = parent.WindowState;
			Bounds = parent.WindowState == FormWindowState.Normal ? parent.Bounds : parent.RestoreBounds;
		}
	}
}
