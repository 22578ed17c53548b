/*
 * Tests ReportList and PngGauntletRunner together without running any compressor. Files filled
 * with zero bytes are written into fresh temp folders and added through the runner, whose
 * FileAdded and FileRemoved events are wired to the list, and the tests check rows, their texts
 * and tags, removal of selected rows, and sorting. TestReportList gives the list five fixed-width
 * columns and a Sort that sets a column's SortState and calls the protected ColumnSort, as a
 * header click does. The last test drives OptionsForm's controls and checks the compressors shared
 * through Properties.Settings.Default.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GlacialComponents.Controls;
using PngGauntlet.Compressors;
using Xunit;

namespace PngGauntlet.Tests
{
	/// <summary>ReportList with MainForm's five columns; Sort clicks a column as its header does.</summary>
	class TestReportList : ReportList
	{
		public TestReportList()
		{
			for (int i = 0; i < 5; i++)
				Columns.Add(new GLColumn { Width = 100 });
		}

		public void Sort(int column, SortDirections direction)
		{
			Columns[column].SortState = direction;
			ColumnSort(Columns[column], column);
		}
	}

	public class ListTests
	{
		internal static string NewFolder()
		{
			// GetRandomFileName gives a new name on each call, so each test gets a folder of its
			// own.
			var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			return dir;
		}

		static string WriteFile(string dir, string name, int size)
		{
			var path = Path.Combine(dir, name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// Only the length matters here, so the content is that many zero bytes.
			File.WriteAllBytes(path, new byte[size]);
			return path;
		}

		/// <summary>Joined as MainForm joins them.</summary>
		static PngGauntletRunner Join(ReportList list)
		{
			var runner = new PngGauntletRunner();
			// The list only mirrors the runner through these events, so a file the runner drops
			// also leaves the list.
			runner.FileAdded += (s, e) => list.AddFile(e.FileName);
			runner.FileRemoved += (s, e) => list.RemoveFile(e.FileName);
			return runner;
		}

		[Fact]
		public void AddedFilesBecomeRowsAndFoldersAreSearched()
		{
			var dir = NewFolder();
			var a = WriteFile(dir, "a.png", 2048);
			WriteFile(dir, Path.Combine("sub", "b.jpg"), 10);
			using (var list = new TestReportList())
			{
				var runner = Join(list);
				// Two rows, not three: the folder's subfolder is searched, so sub/b.jpg is found,
				// and a.png, reached both through the folder and directly, is added once.
				runner.AddFiles(new[] { dir, a });
				Assert.Equal(2, list.Count);
				Assert.Equal(2, runner.NumFiles);
				var row = list.Items.Single(i => (string)i.Tag == a);
				Assert.Equal("a.png", row.Text);
				// 2048 bytes is shown as 2 KB in the size column.
				Assert.Equal("2 KB", row.SubItems[1].Text);
			}
		}

		[Fact]
		public void SelectedRowsAreRemovedAndClearEmptiesBoth()
		{
			var dir = NewFolder();
			var a = WriteFile(dir, "a.png", 1);
			var b = WriteFile(dir, "b.png", 1);
			using (var list = new TestReportList())
			{
				var runner = Join(list);
				runner.AddFiles(new[] { a, b });
				list.Items.Single(i => (string)i.Tag == a).Selected = true;
				// Removing the selected paths through the runner raises FileRemoved, which takes
				// the row off the list.
				runner.DeleteFiles(list.SelectedFiles);
				Assert.Equal(new[] { b }, list.Items.Select(i => (string)i.Tag));
				Assert.Equal(1, runner.NumFiles);

				list.RemoveAllFiles();
				runner.Reset();
				Assert.Equal(0, list.Count);
				// Adding b again after both were cleared gives a row, so the runner no longer
				// counts b as already added.
				runner.AddFiles(new[] { b });
				Assert.Equal(1, list.Count);
			}
		}

		[Fact]
		public void SizeColumnsSortByNumberNotText()
		{
			var dir = NewFolder();
			using (var list = new TestReportList())
			{
				var runner = Join(list);
				// Sizes are 10240, 2048 and 9216 bytes; a sort on the text would put "10 KB"
				// before "2 KB", so the order two, nine, ten holds only for a sort by size.
				runner.AddFiles(new[] { WriteFile(dir, "ten.png", 10240), WriteFile(dir, "two.png", 2048), WriteFile(dir, "nine.png", 9216) });
				list.Sort(1, SortDirections.SortAscending);
				Assert.Equal(new[] { "two.png", "nine.png", "ten.png" }, list.Items.Select(i => i.Text));
				list.Sort(1, SortDirections.SortDescending);
				Assert.Equal(new[] { "ten.png", "nine.png", "two.png" }, list.Items.Select(i => i.Text));

				// An empty original gives a percentage that is no number; it sorts as zero.
				var empty = WriteFile(dir, "empty.png", 0);
				runner.AddFiles(new[] { empty });
				// Old and new sizes of 0 fill this file's column 3; sorting it descending must put
				// this row last.
				list.FinishFile(empty, 0, 0);
				list.Sort(3, SortDirections.SortDescending);
				Assert.Equal("empty.png", list.Items.Last().Text);
			}
		}

		[Fact]
		public void ChangedOptionsReachTheCompressorsTheRunUses()
		{
			var runner = new PngGauntletRunner();
			// As MainForm.LoadControlState does before it makes the options form.
			runner.PngOut = Properties.Settings.Default.PngOut = new PngOut();
			runner.OptiPng = Properties.Settings.Default.OptiPng = new OptiPng();
			Properties.Settings.Default.DeflOpt = new DeflOpt();
			using (var form = new OptionsForm())
			using (var closeMessages = new Timer { Interval = 200 })
			{
				((ComboBox)form.Controls.Find("outputFilterChoose", true)[0]).SelectedIndex = 5;
				((NumericUpDown)form.Controls.Find("optiPngLevel", true)[0]).Value = 3;

				// A block split mode chosen with no number in the box is refused with a message.
				closeMessages.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
				// The refusal message would wait for a click; while its modal loop runs, the
				// timer's ticks close each open form that is modal.
				closeMessages.Start();
				form.Controls.Find("blockSplit", true)[0].Text = "";
				((ComboBox)form.Controls.Find("blockSplitType", true)[0]).SelectedIndex = 2;
			}
			// These checks run after the form is disposed, so they read what its controls already
			// wrote into the shared compressors.
			Assert.Equal(PngOut.FilterTypes.Paeth, runner.PngOut.FilterType);
			Assert.Equal(3, runner.OptiPng.OptimizationLevel);
			Assert.Null(runner.PngOut.HuffmanBlocksNum);
		}
	}
}
