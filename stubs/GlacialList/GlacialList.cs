// STAND-IN for GlacialComponents.Controls (the GlacialList list control), which no registry here
// serves. It holds only the members that the program calls and does their work: it draws the column
// header and the rows, hosts each sub-item's embedded control in its cell, selects rows with the
// mouse, scrolls, and sorts when a column header is clicked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GlacialComponents.Controls
{
	public enum SortDirections { None, SortDescending, SortAscending }
	public enum SortTypes { None, InsertionSort, MergeSort, QuickSort }
	public enum GLActivatedEmbeddedTypes { None, UserType, TextBox, ComboBox, DateTimePicker }
	public enum GLControlStyles { Normal, SuperFlat, XP }
	public enum GLGridLines { gridBoth, gridVertical, gridHorizontal, gridNone }
	public enum GLGridLineStyles { gridNone, gridDashed, gridSolid }
	public enum GLGridTypes { gridNormal, gridOnExists }

	public class GLColumn
	{
		public GLActivatedEmbeddedTypes ActivatedEmbeddedType { get; set; }
		public bool CheckBoxes { get; set; }
		public SortDirections DefaultSortDirection { get; set; }
		public bool Flex { get; set; }
		public int ImageIndex { get; set; }
		public string Name { get; set; }
		public bool NumericSort { get; set; }
		public string Text { get; set; }
		public ContentAlignment TextAlignment { get; set; }
		public int Width { get; set; }
		public SortDirections SortState { get; set; }
	}

	public class GLSubItem
	{
		public string Text { get; set; }
		/// <summary>A control shown inside this cell in place of the text.</summary>
		public Control Control { get; set; }
	}

	public class GLItem
	{
		/// <summary>Starts with one empty sub-item per column of the list.</summary>
		public GLItem(GlacialList list)
		{
			SubItems = new List<GLSubItem>();
			foreach (var column in list.Columns)
				SubItems.Add(new GLSubItem { Text = "" });
			ForeColor = list.ForeColor;
		}

		public List<GLSubItem> SubItems { get; private set; }
		public string Text { get { return SubItems[0].Text; } set { SubItems[0].Text = value; } }
		public object Tag { get; set; }
		public Color ForeColor { get; set; }
		/// <summary>Empty leaves the list's own (alternating) background.</summary>
		public Color BackColor { get; set; }
		public bool Selected { get; set; }
	}

	public class GLItemCollection : IEnumerable<GLItem>
	{
		readonly GlacialList owner;
		List<GLItem> items = new List<GLItem>();

		internal GLItemCollection(GlacialList owner)
		{
			this.owner = owner;
		}

		public int Count { get { return items.Count; } }
		public GLItem this[int index] { get { return items[index]; } }

		public void Add(GLItem item)
		{
			items.Add(item);
			foreach (var sub in item.SubItems.Where(s => s.Control != null))
				owner.Controls.Add(sub.Control);
			owner.Invalidate();
		}

		public void Remove(GLItem item)
		{
			if (items.Remove(item))
				DropControls(item);
			owner.Invalidate();
		}

		public void Clear()
		{
			foreach (var item in items)
				DropControls(item);
			items.Clear();
			owner.Invalidate();
		}

		/// <summary>Orders the rows by the key; None leaves them as they are.</summary>
		public void SortBy<T>(Func<GLItem, T> key, SortDirections direction)
		{
			if (direction == SortDirections.SortAscending)
				items = items.OrderBy(key).ToList();
			else if (direction == SortDirections.SortDescending)
				items = items.OrderByDescending(key).ToList();
			owner.Invalidate();
		}

		void DropControls(GLItem item)
		{
			foreach (var sub in item.SubItems.Where(s => s.Control != null))
			{
				owner.Controls.Remove(sub.Control);
				sub.Control.Dispose();
			}
		}

		public IEnumerator<GLItem> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class GlacialList : Control
	{
		readonly VScrollBar scrollBar = new VScrollBar();
		int anchorRow = -1;

		public GlacialList()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			Columns = new List<GLColumn>();
			Items = new GLItemCollection(this);
			ItemHeight = 18;
			HeaderHeight = 20;
			HeaderVisible = true;
			AlternateBackground = Color.WhiteSmoke;
			SelectionColor = SystemColors.Highlight;
			SelectedTextColor = SystemColors.HighlightText;
			GridColor = SystemColors.Control;
			scrollBar.Dock = DockStyle.Right;
			scrollBar.Visible = false;
			scrollBar.ValueChanged += delegate { Invalidate(); };
			Controls.Add(scrollBar);
		}

		public List<GLColumn> Columns { get; private set; }
		public GLItemCollection Items { get; private set; }
		public int Count { get { return Items.Count; } }
		public List<GLItem> SelectedItems { get { return Items.Where(i => i.Selected).ToList(); } }

		public bool AllowColumnResize { get; set; }
		public bool AllowMultiselect { get; set; }
		public Color AlternateBackground { get; set; }
		public bool AlternatingColors { get; set; }
		public bool AutoHeight { get; set; }
		public bool BackgroundStretchToFit { get; set; }
		public GLControlStyles ControlStyle { get; set; }
		public bool FullRowSelect { get; set; }
		public Color GridColor { get; set; }
		public GLGridLines GridLines { get; set; }
		public GLGridLineStyles GridLineStyle { get; set; }
		public GLGridTypes GridTypes { get; set; }
		public int HeaderHeight { get; set; }
		public bool HeaderVisible { get; set; }
		public bool HeaderWordWrap { get; set; }
		public bool HotColumnTracking { get; set; }
		public bool HotItemTracking { get; set; }
		public Color HotTrackingColor { get; set; }
		public bool HoverEvents { get; set; }
		public int HoverTime { get; set; }
		public ImageList ImageList { get; set; }
		public int ItemHeight { get; set; }
		public bool ItemWordWrap { get; set; }
		public string NoItemsText { get; set; }
		public bool Selectable { get; set; }
		public Color SelectedTextColor { get; set; }
		public Color SelectionColor { get; set; }
		public bool ShowBorder { get; set; }
		public bool ShowFocusRect { get; set; }
		/// <summary>
		/// SortType is only stored: this stub always sorts with LINQ's OrderBy or
		/// OrderByDescending, whereas in the library this setting picks the sorting algorithm that
		/// is used.
		/// </summary>
		public SortTypes SortType { get; set; }
		public Color SuperFlatHeaderColor { get; set; }

		/// <summary>
		/// Called after a header click has set the column's SortState; sorts by the cells' text.
		/// </summary>
		protected virtual void ColumnSort(GLColumn column, int nColumn)
		{
			Items.SortBy(item => item.SubItems[nColumn].Text, column.SortState);
		}

		int RowsTop { get { return HeaderVisible ? HeaderHeight : 0; } }
		int VisibleRows { get { return Math.Max(1, (ClientSize.Height - RowsTop) / ItemHeight); } }
		int FirstRow { get { return scrollBar.Visible ? scrollBar.Value : 0; } }

		/// <summary>The columns' widths; a Flex column takes the width that is left.</summary>
		int[] ColumnWidths()
		{
			var widths = Columns.Select(c => c.Width).ToArray();
			int flex = Columns.FindIndex(c => c.Flex);
			int room = ClientSize.Width - (scrollBar.Visible ? scrollBar.Width : 0) - widths.Sum();
			if (flex >= 0 && room > 0)
				widths[flex] += room;
			return widths;
		}

		void UpdateScrollBar()
		{
			bool needed = Items.Count > VisibleRows;
			if (needed)
			{
				scrollBar.Maximum = Items.Count - 1;
				scrollBar.LargeChange = VisibleRows;
				scrollBar.Value = Math.Min(scrollBar.Value, Items.Count - VisibleRows);
			}
			else
				scrollBar.Value = 0;
			scrollBar.Visible = needed;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			UpdateScrollBar();
			var g = e.Graphics;
			g.Clear(BackColor);
			var widths = ColumnWidths();
			int x;
			if (HeaderVisible)
			{
				x = 0;
				for (int c = 0; c < Columns.Count; c++)
				{
					var cell = new Rectangle(x, 0, widths[c], HeaderHeight);
					ControlPaint.DrawButton(g, cell, ButtonState.Normal);
					var arrow = Columns[c].SortState == SortDirections.SortAscending ? " \u25B2"
						: Columns[c].SortState == SortDirections.SortDescending ? " \u25BC" : "";
					TextRenderer.DrawText(g, Columns[c].Text + arrow, Font, Rectangle.Inflate(cell, -4, 0), SystemColors.ControlText,
						TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
					x += widths[c];
				}
			}
			if (Items.Count == 0 && !string.IsNullOrEmpty(NoItemsText))
				TextRenderer.DrawText(g, NoItemsText, Font, new Rectangle(0, RowsTop, ClientSize.Width, ClientSize.Height - RowsTop), SystemColors.GrayText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			for (int row = 0; row < Items.Count; row++)
			{
				var item = Items[row];
				bool shown = row >= FirstRow && row < FirstRow + VisibleRows;
				int y = RowsTop + (row - FirstRow) * ItemHeight;
				if (shown)
				{
					var back = item.Selected ? SelectionColor : !item.BackColor.IsEmpty ? item.BackColor
						: AlternatingColors && row % 2 == 1 ? AlternateBackground : BackColor;
					using (var brush = new SolidBrush(back))
						g.FillRectangle(brush, 0, y, widths.Sum(), ItemHeight);
				}
				x = 0;
				for (int c = 0; c < Columns.Count && c < item.SubItems.Count; c++)
				{
					var cell = new Rectangle(x, y, widths[c], ItemHeight);
					var sub = item.SubItems[c];
					if (sub.Control != null)
					{
						if (shown)
							sub.Control.Bounds = Rectangle.Inflate(cell, -2, -2);
						sub.Control.Visible = shown;
					}
					else if (shown)
						TextRenderer.DrawText(g, sub.Text, Font, Rectangle.Inflate(cell, -4, 0), item.Selected ? SelectedTextColor : item.ForeColor,
							TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
					x += widths[c];
				}
			}
			if (Items.Count > 0 && (GridLines == GLGridLines.gridVertical || GridLines == GLGridLines.gridBoth))
				using (var pen = new Pen(GridColor))
				{
					x = 0;
					foreach (var w in widths)
						g.DrawLine(pen, x += w, RowsTop, x, ClientSize.Height);
				}
			if (ShowBorder)
				ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			if (e.Y < RowsTop)
			{
				var widths = ColumnWidths();
				for (int c = 0, x = 0; c < Columns.Count; x += widths[c], c++)
				{
					if (e.X >= x && e.X < x + widths[c])
						ClickHeader(c);
				}
				return;
			}
			int row = FirstRow + (e.Y - RowsTop) / ItemHeight;
			bool control = AllowMultiselect && (ModifierKeys & Keys.Control) != 0;
			bool shift = AllowMultiselect && (ModifierKeys & Keys.Shift) != 0 && anchorRow >= 0;
			if (!control)
				foreach (var item in Items)
					item.Selected = false;
			if (row < Items.Count)
			{
				if (shift)
					for (int r = Math.Min(anchorRow, row); r <= Math.Max(anchorRow, row); r++)
						Items[r].Selected = true;
				else
				{
					Items[row].Selected = !control || !Items[row].Selected;
					anchorRow = row;
				}
			}
			Invalidate();
		}

		void ClickHeader(int column)
		{
			var clicked = Columns[column];
			var state = clicked.SortState == SortDirections.SortAscending ? SortDirections.SortDescending : SortDirections.SortAscending;
			foreach (var c in Columns)
				c.SortState = SortDirections.None;
			clicked.SortState = state;
			ColumnSort(clicked, column);
			Invalidate();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (scrollBar.Visible)
				scrollBar.Value = Math.Max(0, Math.Min(Items.Count - VisibleRows, scrollBar.Value - Math.Sign(e.Delta) * 3));
		}
	}
}
