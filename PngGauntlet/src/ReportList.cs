/*
 * Shows the queued files as rows and keeps a dictionary from each path to its row, so every update
 * method finds its row with one lookup and does nothing for a path it doesn't hold. AddFile builds
 * a row with the original size and a 0–100 progress bar in the Progress column. The later methods
 * cast that column's control back to a ProgressBar to set it. Items and the dictionary must change
 * together, which AddFile, RemoveFile and RemoveAllFiles do. Clicking a column header sorts the
 * rows as text, by a leading number parsed from the cell, or by the bar's value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GlacialComponents.Controls;
using System.Windows.Forms;

namespace PngGauntlet
{
    /// <summary>
    /// The file list, keyed by full path to match the runner's file names. Each row holds sizes,
    /// the size ratio and a progress bar.
    /// </summary>
    class ReportList : GlacialList
    {
        /// <summary>
        /// Takes the leading number from cell text: "12.34 KB" gives 12.34 and "85%" gives 85.
        /// </summary>
        private static readonly Regex numericishRegex = new Regex(@"\d*\.?\d*", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        /// <summary>
        /// Keys are the exact strings passed to AddFile, compared with the default string comparer,
        /// so one file reached through two differently written paths gets two keys.
        /// </summary>
        Dictionary<string, GLItem> files = new Dictionary<string, GLItem>();

        public ReportList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns the Tag paths in SelectedItems order, or an empty array when nothing is
        /// selected.
        /// </summary>
        public string[] SelectedFiles
        {
            get
            {
                var retval = new string[this.SelectedItems.Count];
                for (int i = 0; i < SelectedItems.Count; i++)
                {
                    // Tag holds the full path; the row text shows only the file name.
                    retval[i] = (string)SelectedItems[i].Tag;
                }
                return retval;
            }
        }

        

        /// <summary>
        /// A path with no row is ignored, so progress for a removed file does nothing.
        /// </summary>
        public void UpdateProgress(string filename, int percentage)
        {
            if (files.ContainsKey(filename))
            {
                GLItem item = files[filename];
                ProgressBar p = (ProgressBar)item.SubItems[(int)ReportListColumns.Progress].Control;
                // Clamped because the runner's combined progress can pass 100.
                p.Value = Math.Max(0, Math.Min(100, percentage));
            }
        }

        
        
        private void InitializeComponent()
        {
            
        }

        /// <summary>
        /// Each value is a sub-item index. ColumnSort casts the clicked column's index to this
        /// type.
        /// </summary>
        private enum ReportListColumns
        { 
            Filename = 0,
            OriginalSize = 1,
            NewSize = 2,
            Percentage = 3,
            Progress = 4,
        }

        /// <summary>
        /// Clears the results of a previous run but keeps the original size and each row's
        /// BackColor.
        /// </summary>
        public void ResetCalculatedColumns()
        {
            foreach (GLItem item in Items)
            {
                item.ForeColor = Color.Black;
                // The guard skips rows whose calculated columns were never created.
                if (item.SubItems.Count > 2)
                { 
                    item.SubItems[(int)ReportListColumns.NewSize].Text = "";
                    item.SubItems[(int)ReportListColumns.Percentage].Text = "";
                    ((ProgressBar)item.SubItems[(int)ReportListColumns.Progress].Control).Value = 0;
                }
            }
        }

        /// <summary>
        /// A path that does not exist on disk is skipped without any message. The row text shows
        /// only the name, and Tag keeps the full path used as the dictionary key.
        /// </summary>
        public void AddFile(string filename)
        {
            FileInfo fileinfo = new FileInfo(filename);
            if (!fileinfo.Exists)
                return;

            GLItem item = new GLItem(this);
            item.Text = fileinfo.Name;
            // Shown in KB to two places, for example 1536 bytes becomes "1.5 KB".
            item.SubItems[(int)ReportListColumns.OriginalSize].Text = (Math.Round(fileinfo.Length * 1.0 / 1024, 2)).ToString() + " KB";
            item.Tag = filename;
            ProgressBar pb = new ProgressBar();
            pb.Minimum = 0;
            pb.Maximum = 100;
            pb.Step = 1;
            pb.Name = String.Format("Progressbar-{0}", fileinfo.Name);
            item.SubItems[(int)ReportListColumns.Progress].Control = pb;
            this.Items.Add(item);
            files[filename] = item;
            
            this.Invalidate();
        }

        /// <summary>
        /// The list is repainted even when the path has no row.
        /// </summary>
        public void RemoveFile(string filename)
        {
            if (files.ContainsKey(filename))
            {
                GLItem item = files[filename];
                this.Items.Remove(item);
                files.Remove(filename);
            }
            this.Invalidate();
        }

        /// <summary>
        /// The light blue marks a file in progress. FinishFile, ErrorOutFile and CancelFile set it
        /// back to white.
        /// </summary>
        public void StartFile(string filename)
        {
            if (files.ContainsKey(filename))
            {
                GLItem item = files[filename];
                item.BackColor = Color.LightBlue;
            }
            this.Invalidate();
        }

        /// <summary>
        /// The new size always gets two decimals, so 1536 bytes shows "1.50 KB" here but "1.5 KB"
        /// in AddFile. The "00%" format pads small ratios, so 0.05 shows "05%", which sorts
        /// numerically as 5.
        /// </summary>
        public void FinishFile(string filename, long newSize, long oldSize)
        {
            if (files.ContainsKey(filename))
            {
                GLItem item = files[filename];
                item.SubItems[(int)ReportListColumns.NewSize].Text = String.Format("{0:0.00} KB", newSize * 1.0 / 1024);
                // The new size as a share of the old one: 30000 of 40000 bytes shows "75%". A zero
                // oldSize gives a non-finite ratio rather than an exception.
                item.SubItems[(int)ReportListColumns.Percentage].Text = String.Format("{0:00%}", newSize * 1.0 / oldSize);
                // Red marks growth or an empty result.
                if (newSize > oldSize || newSize == 0)
                {
                    item.ForeColor = Color.Red;
                }
                else
                {
                    item.ForeColor = Color.Black;
                }
                item.BackColor = Color.White;
                ProgressBar p = (ProgressBar)item.SubItems[(int)ReportListColumns.Progress].Control;
                p.Value = 100;
            }
            this.Invalidate();
        }

        protected override void ColumnSort(GLColumn column, int nColumn)
        {
            // Column indices follow ReportListColumns; any other index sorts as text.
            var col = (ReportListColumns) nColumn;
            switch (col)
            {
                case ReportListColumns.OriginalSize:
                case ReportListColumns.NewSize:
                case ReportListColumns.Percentage:
                    this.sortByNumericishColumn(col, column.SortState);
                    break;
                case ReportListColumns.Progress:
                    this.sortByProgressColumn(col, column.SortState);
                    break;
                default:
                    this.sortByTextColumn(col, column.SortState);
                    break;
            }
        }

        private void sortByTextColumn(ReportListColumns column, SortDirections sortDirection)
        {
            this.Items.SortBy<string>(item => item.SubItems[(int)column].Text, sortDirection);
        }

        private void sortByProgressColumn(ReportListColumns column, SortDirections sortDirection)
        {
            // Sorts by the bar's current value, so during a run the rows order by how far each
            // file has got.
            this.Items.SortBy<int>(item =>((ProgressBar)item.SubItems[(int)column].Control).Value, sortDirection);
        }

        private void sortByNumericishColumn(ReportListColumns column, SortDirections sortDirection)
        {
            this.Items.SortBy<double>(item =>
            {
                // Every part of the pattern is optional, so Match always succeeds. Value is empty
                // when the text begins with something other than a digit or a point.
                var str = numericishRegex.Match(item.SubItems[(int) column].Text).Value;
                // Empty cells, and cells with no leading number (a non-finite percentage), sort as zero.
                return !String.IsNullOrEmpty(str) 
                    ? Double.Parse(str) 
                    : 0;
            }, sortDirection);
        }

        /// <summary>
        /// Clearing both collections means later updates for old paths find no row and are ignored.
        /// </summary>
        internal void RemoveAllFiles()
        {
            Items.Clear();
            files.Clear();
            Invalidate();
        }

        /// <summary>
        /// Marks a failure with red text, cleared results and an empty bar. A red row from
        /// FinishFile keeps its sizes, which tells the two apart.
        /// </summary>
        internal void ErrorOutFile(string filename)
        {
            if (files.ContainsKey(filename))
            {
                GLItem item = files[filename];
                item.SubItems[(int)ReportListColumns.NewSize].Text = "";
                item.SubItems[(int)ReportListColumns.Percentage].Text = "";
                item.ForeColor = Color.Red;
                item.BackColor = Color.White;
                ProgressBar p = (ProgressBar)item.SubItems[(int)ReportListColumns.Progress].Control;
                p.Value = 0;
            }
            this.Invalidate();
        }

        /// <summary>
        /// Leaves the row looking like a file that was never run: black text, no results, an empty
        /// bar, with only the original size kept.
        /// </summary>
        internal void CancelFile(string filename)
        {
            if (files.ContainsKey(filename))
            {
                GLItem item = files[filename];
                item.SubItems[(int)ReportListColumns.NewSize].Text = "";
                item.SubItems[(int)ReportListColumns.Percentage].Text = "";
                item.ForeColor = Color.Black;
                item.BackColor = Color.White;
                ProgressBar p = (ProgressBar)item.SubItems[(int)ReportListColumns.Progress].Control;
                p.Value = 0;
            }
            this.Invalidate();
        }
    }
}
