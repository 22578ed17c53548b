using System;
using System.Drawing;
using System.Windows.Forms;
using GlacialComponents.Controls;
using PngGauntlet.Properties;
using PngGauntlet.UI;

namespace PngGauntlet {
	partial class MainForm {
		private System.ComponentModel.IContainer components;
		private MainMenu mainMenu;
		private OpenFileDialog fileChooser;
		private Panel panel1;
		private ReportList reportList;
		private ToolStripProgressBar overallProgress;
		private ToolStripStatusLabel statusText;
		private MenuItem pasteFilesMenuItem;
		private MenuItem addImagesMenuItem;
		private MenuItem removeImagesMenuItem;
		private MenuItem clearImagesMenuItem;
		private CheckBox outputDirChk;
		private Button removeFilesButton;
		private Button clearBtn;
		private Panel outputDirPanel;
		private Button chooseOutputDirButton;
		private TextBox outputDir;
		private Label outputDirLabel;
		private Button compressFilesBtn;
		private Button chooseFilesButton;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			MenuItem fileSeparatorMenuItem;
			StatusStrip statusStrip1;
			MenuItem fileMenu, exitMenuItem, toolsMenu, optionsMenuItem, helpMenu, helpMenuItem, helpSeparator1, checkUpdatesItem, helpSeparator2, aboutMenuItem, aboutPngOutMenuItem, aboutOptiPngMenuItem, aboutDeflOptMenuItem;
			GLColumn fileColumn = new GLColumn();
			GLColumn originalSizeColumn = new GLColumn();
			GLColumn newSizeColumn = new GLColumn();
			GLColumn percentageColumn = new GLColumn();
			GLColumn progressColumn = new GLColumn();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.statusText = new ToolStripStatusLabel();
			this.overallProgress = new ToolStripProgressBar();
			this.addImagesMenuItem = new MenuItem();
			this.removeImagesMenuItem = new MenuItem();
			this.clearImagesMenuItem = new MenuItem();
			this.pasteFilesMenuItem = new MenuItem();
			this.mainMenu = new MainMenu(this.components);
			this.fileChooser = new OpenFileDialog();
			this.panel1 = new Panel();
			this.reportList = new ReportList();
			this.removeFilesButton = new Button();
			this.clearBtn = new Button();
			this.outputDirPanel = new Panel();
			this.chooseOutputDirButton = new Button();
			this.outputDir = new TextBox();
			this.outputDirLabel = new Label();
			this.outputDirChk = new CheckBox();
			this.compressFilesBtn = new Button();
			this.chooseFilesButton = new Button();
			fileSeparatorMenuItem = new MenuItem();
			new ToolTip(this.components);
			statusStrip1 = new StatusStrip();
			fileMenu = new MenuItem();
			exitMenuItem = new MenuItem();
			toolsMenu = new MenuItem();
			optionsMenuItem = new MenuItem();
			helpMenu = new MenuItem();
			helpMenuItem = new MenuItem();
			helpSeparator1 = new MenuItem();
			checkUpdatesItem = new MenuItem();
			helpSeparator2 = new MenuItem();
			aboutMenuItem = new MenuItem();
			aboutPngOutMenuItem = new MenuItem();
			aboutOptiPngMenuItem = new MenuItem();
			aboutDeflOptMenuItem = new MenuItem();
			statusStrip1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.outputDirPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// fileSeparatorMenuItem
			// 
			fileSeparatorMenuItem.Index = 4;
			fileSeparatorMenuItem.Text = "-";
			// 
			// statusStrip1
			// 
			statusStrip1.Items.AddRange(new ToolStripItem[] {
				this.statusText,
				this.overallProgress});
			statusStrip1.Location = new Point(0, 300);
			statusStrip1.Name = "statusStrip1";
			statusStrip1.Size = new Size(753, 22);
			statusStrip1.TabIndex = 10;
			statusStrip1.Text = "statusStrip1";
			// 
			// statusText
			// 
			this.statusText.Name = "statusText";
			this.statusText.Size = new Size(536, 17);
			this.statusText.Spring = true;
			this.statusText.TextAlign = ContentAlignment.MiddleRight;
			// 
			// overallProgress
			// 
			this.overallProgress.Name = "overallProgress";
			this.overallProgress.Size = new Size(200, 16);
			this.overallProgress.Step = 1;
			// 
			// fileMenu
			// 
			fileMenu.Index = 0;
			fileMenu.MenuItems.AddRange(new MenuItem[] {
				this.addImagesMenuItem,
				this.removeImagesMenuItem,
				this.clearImagesMenuItem,
				this.pasteFilesMenuItem,
				fileSeparatorMenuItem,
				exitMenuItem});
			fileMenu.Text = "文件(&F)";
			fileMenu.Popup += new EventHandler(this.fileMenu_Popup);
			// 
			// addImagesMenuItem
			// 
			this.addImagesMenuItem.Index = 0;
			this.addImagesMenuItem.Text = "添加图片(&A)";
			this.addImagesMenuItem.Click += new EventHandler(this.chooseFilesButton_Click);
			// 
			// removeImagesMenuItem
			// 
			this.removeImagesMenuItem.Index = 1;
			this.removeImagesMenuItem.Text = "移除选中图片(&R)";
			this.removeImagesMenuItem.Click += new EventHandler(this.removeFilesButton_Click);
			// 
			// clearImagesMenuItem
			// 
			this.clearImagesMenuItem.Index = 2;
			this.clearImagesMenuItem.Text = "清空列表图片(&C)";
			this.clearImagesMenuItem.Click += new EventHandler(this.clearBtn_Click);
			// 
			// pasteFilesMenuItem
			// 
			this.pasteFilesMenuItem.Index = 3;
			this.pasteFilesMenuItem.Shortcut = Shortcut.CtrlV;
			this.pasteFilesMenuItem.Text = "粘贴图片(&P)";
			this.pasteFilesMenuItem.Click += new EventHandler(this.pasteFilesMenuItem_Click);
			// 
			// exitMenuItem
			// 
			exitMenuItem.Index = 5;
			exitMenuItem.Text = "退出(&X)";
			exitMenuItem.Click += new EventHandler(this.exitMenuItem_Click);
			// 
			// toolsMenu
			// 
			toolsMenu.Index = 1;
			toolsMenu.MenuItems.AddRange(new MenuItem[] {
				optionsMenuItem});
			toolsMenu.Text = "工具(&T)";
			// 
			// optionsMenuItem
			// 
			optionsMenuItem.Index = 0;
			optionsMenuItem.Text = "选项(&O)";
			optionsMenuItem.Click += new EventHandler(this.pngOutOptions_Click);
			// 
			// helpMenu
			// 
			helpMenu.Index = 2;
			helpMenu.MenuItems.AddRange(new MenuItem[] {
				helpMenuItem,
				helpSeparator1,
				checkUpdatesItem,
				helpSeparator2,
				aboutMenuItem,
				aboutPngOutMenuItem,
				aboutOptiPngMenuItem,
				aboutDeflOptMenuItem});
			helpMenu.Text = "帮助(&H)";
			// 
			// helpMenuItem
			// 
			helpMenuItem.Index = 0;
			helpMenuItem.Shortcut = Shortcut.F1;
			helpMenuItem.Text = "PNGGauntlet 帮助(&H)";
			helpMenuItem.Click += new EventHandler(this.helpmenuitem_Click);
			// 
			// helpSeparator1
			// 
			helpSeparator1.Index = 1;
			helpSeparator1.Text = "-";
			// 
			// checkUpdatesItem
			// 
			checkUpdatesItem.Index = 2;
			checkUpdatesItem.Text = "检查更新 … …(&C)";
			checkUpdatesItem.Click += new EventHandler(this.checkUpdatesItem_Click);
			// 
			// helpSeparator2
			// 
			helpSeparator2.Index = 3;
			helpSeparator2.Text = "-";
			// 
			// aboutMenuItem
			// 
			aboutMenuItem.Index = 4;
			aboutMenuItem.Text = "关于 PNGGauntlet(&A)";
			aboutMenuItem.Click += new EventHandler(this.aboutMenuItem_Click);
			// 
			// aboutPngOutMenuItem
			// 
			aboutPngOutMenuItem.Index = 5;
			aboutPngOutMenuItem.Text = "关于 PNGOUT(&P)";
			aboutPngOutMenuItem.Click += new EventHandler(this.aboutPngOutMenuItem_Click);
			// 
			// aboutOptiPngMenuItem
			// 
			aboutOptiPngMenuItem.Index = 6;
			aboutOptiPngMenuItem.Text = "关于 OptiPNG(&O)";
			aboutOptiPngMenuItem.Click += new EventHandler(this.aboutOptiPngMenuItem_Click);
			// 
			// aboutDeflOptMenuItem
			// 
			aboutDeflOptMenuItem.Index = 7;
			aboutDeflOptMenuItem.Text = "关于 DeflOpt(&D)";
			aboutDeflOptMenuItem.Click += new EventHandler(this.aboutDeflOptMenuItem_Click);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new MenuItem[] {
				fileMenu,
				toolsMenu,
				helpMenu});
			// 
			// fileChooser
			// 
			this.fileChooser.DefaultExt = "png";
			this.fileChooser.Filter = "All Valid Files|*.png;*.bmp;*.tga;*.jpg;*.jpeg;*.gif;*.pcx|PNG Image Files|*.png|BMP Image Files|*.bmp|Targa Image Files|*.tga|JPEG Image Files|*.jpg;*.jpeg|GIF Image Files|*.gif|PCX Image Files|*.pcx";
			this.fileChooser.Multiselect = true;
			// 
			// panel1
			// 
			this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panel1.Controls.Add(this.reportList);
			this.panel1.Location = new Point(0, 78);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(753, 221);
			this.panel1.TabIndex = 9;
			// 
			// reportList
			// 
			this.reportList.AllowColumnResize = false;
			this.reportList.AllowMultiselect = true;
			this.reportList.AlternateBackground = Color.WhiteSmoke;
			this.reportList.AlternatingColors = true;
			this.reportList.AutoHeight = true;
			this.reportList.BackColor = SystemColors.ControlLightLight;
			this.reportList.BackgroundStretchToFit = true;
			fileColumn.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.None;
			fileColumn.CheckBoxes = false;
			fileColumn.DefaultSortDirection = SortDirections.None;
			fileColumn.Flex = true;
			fileColumn.ImageIndex = -1;
			fileColumn.Name = "FileColumn";
			fileColumn.NumericSort = false;
			fileColumn.Text = "文件名";
			fileColumn.TextAlignment = ContentAlignment.MiddleLeft;
			fileColumn.Width = 334;
			originalSizeColumn.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.None;
			originalSizeColumn.CheckBoxes = false;
			originalSizeColumn.DefaultSortDirection = SortDirections.SortDescending;
			originalSizeColumn.Flex = false;
			originalSizeColumn.ImageIndex = -1;
			originalSizeColumn.Name = "OriginalSizeColumn";
			originalSizeColumn.NumericSort = true;
			originalSizeColumn.Text = "原始大小";
			originalSizeColumn.TextAlignment = ContentAlignment.MiddleLeft;
			originalSizeColumn.Width = 100;
			newSizeColumn.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.None;
			newSizeColumn.CheckBoxes = false;
			newSizeColumn.DefaultSortDirection = SortDirections.SortDescending;
			newSizeColumn.Flex = false;
			newSizeColumn.ImageIndex = -1;
			newSizeColumn.Name = "NewSizeColumn";
			newSizeColumn.NumericSort = true;
			newSizeColumn.Text = "压缩后大小";
			newSizeColumn.TextAlignment = ContentAlignment.MiddleLeft;
			newSizeColumn.Width = 100;
			percentageColumn.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.None;
			percentageColumn.CheckBoxes = false;
			percentageColumn.DefaultSortDirection = SortDirections.None;
			percentageColumn.Flex = false;
			percentageColumn.ImageIndex = -1;
			percentageColumn.Name = "PercentageColumn";
			percentageColumn.NumericSort = true;
			percentageColumn.Text = "% 原始大小";
			percentageColumn.TextAlignment = ContentAlignment.MiddleLeft;
			percentageColumn.Width = 115;
			progressColumn.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.None;
			progressColumn.CheckBoxes = false;
			progressColumn.DefaultSortDirection = SortDirections.None;
			progressColumn.Flex = false;
			progressColumn.ImageIndex = -1;
			progressColumn.Name = "ProgressColumn";
			progressColumn.NumericSort = true;
			progressColumn.Text = "进度";
			progressColumn.TextAlignment = ContentAlignment.MiddleLeft;
			progressColumn.Width = 100;
			this.reportList.Columns.AddRange(new GLColumn[] {
				fileColumn,
				originalSizeColumn,
				newSizeColumn,
				percentageColumn,
				progressColumn});
			this.reportList.ControlStyle = GLControlStyles.XP;
			this.reportList.Dock = DockStyle.Fill;
			this.reportList.Font = new Font("Segoe UI", 9F);
			this.reportList.FullRowSelect = true;
			this.reportList.GridColor = SystemColors.Control;
			this.reportList.GridLines = GLGridLines.gridVertical;
			this.reportList.GridLineStyle = GLGridLineStyles.gridSolid;
			this.reportList.GridTypes = GLGridTypes.gridNormal;
			this.reportList.HeaderHeight = 23;
			this.reportList.HeaderVisible = true;
			this.reportList.HeaderWordWrap = false;
			this.reportList.HotColumnTracking = false;
			this.reportList.HotItemTracking = false;
			this.reportList.HotTrackingColor = Color.LightGray;
			this.reportList.HoverEvents = false;
			this.reportList.HoverTime = 1;
			this.reportList.ImageList = null;
			this.reportList.ItemHeight = 21;
			this.reportList.ItemWordWrap = false;
			this.reportList.Location = new Point(0, 0);
			this.reportList.Name = "reportList";
			this.reportList.NoItemsText = "Drag and drop images here";
			this.reportList.Selectable = true;
			this.reportList.SelectedTextColor = SystemColors.HighlightText;
			this.reportList.SelectionColor = SystemColors.Highlight;
			this.reportList.ShowBorder = true;
			this.reportList.ShowFocusRect = false;
			this.reportList.Size = new Size(753, 221);
			this.reportList.SortType = SortTypes.InsertionSort;
			this.reportList.SuperFlatHeaderColor = Color.White;
			this.reportList.TabIndex = 9;
			this.reportList.Text = "glacialList1";
			this.reportList.KeyDown += new KeyEventHandler(this.reportList_KeyDown);
			// 
			// removeFilesButton
			// 
			this.removeFilesButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.removeFilesButton.ImageAlign = ContentAlignment.MiddleLeft;
			this.removeFilesButton.Location = new Point(530, 49);
			this.removeFilesButton.Name = "removeFilesButton";
			this.removeFilesButton.Size = new Size(107, 23);
			this.removeFilesButton.TabIndex = 16;
			this.removeFilesButton.Text = "移除选中图片";
			this.removeFilesButton.UseVisualStyleBackColor = true;
			this.removeFilesButton.Click += new EventHandler(this.removeFilesButton_Click);
			// 
			// clearBtn
			// 
			this.clearBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.clearBtn.FlatStyle = FlatStyle.System;
			this.clearBtn.Location = new Point(643, 49);
			this.clearBtn.Name = "clearBtn";
			this.clearBtn.Size = new Size(107, 23);
			this.clearBtn.TabIndex = 15;
			this.clearBtn.Text = "清空列表图片";
			this.clearBtn.Click += new EventHandler(this.clearBtn_Click);
			// 
			// outputDirPanel
			// 
			this.outputDirPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.outputDirPanel.Controls.Add(this.chooseOutputDirButton);
			this.outputDirPanel.Controls.Add(this.outputDir);
			this.outputDirPanel.Controls.Add(this.outputDirLabel);
			this.outputDirPanel.Location = new Point(4, -1);
			this.outputDirPanel.Name = "outputDirPanel";
			this.outputDirPanel.Size = new Size(745, 47);
			this.outputDirPanel.TabIndex = 14;
			// 
			// chooseOutputDirButton
			// 
			this.chooseOutputDirButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.chooseOutputDirButton.FlatStyle = FlatStyle.System;
			this.chooseOutputDirButton.Location = new Point(717, 22);
			this.chooseOutputDirButton.Name = "chooseOutputDirButton";
			this.chooseOutputDirButton.Size = new Size(25, 23);
			this.chooseOutputDirButton.TabIndex = 5;
			this.chooseOutputDirButton.Text = "...";
			this.chooseOutputDirButton.Click += new EventHandler(this.chooseOutputDirButton_Click);
			// 
			// outputDir
			// 
			this.outputDir.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.outputDir.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "OutputDir", true, DataSourceUpdateMode.OnPropertyChanged));
			this.outputDir.Location = new Point(0, 23);
			this.outputDir.Name = "outputDir";
			this.outputDir.Size = new Size(717, 21);
			this.outputDir.TabIndex = 2;
			this.outputDir.Text = Properties.Settings.Default.OutputDir;
			// 
			// outputDirLabel
			// 
			this.outputDirLabel.AutoSize = true;
			this.outputDirLabel.FlatStyle = FlatStyle.System;
			this.outputDirLabel.Location = new Point(3, 5);
			this.outputDirLabel.Name = "outputDirLabel";
			this.outputDirLabel.Size = new Size(88, 13);
			this.outputDirLabel.TabIndex = 4;
			this.outputDirLabel.Text = "输出目录";
			// 
			// outputDirChk
			// 
			this.outputDirChk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.outputDirChk.AutoSize = true;
			this.outputDirChk.Checked = Properties.Settings.Default.OverwriteFiles;
			this.outputDirChk.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "OverwriteFiles", true, DataSourceUpdateMode.OnPropertyChanged));
			this.outputDirChk.FlatStyle = FlatStyle.System;
			this.outputDirChk.Location = new Point(603, 2);
			this.outputDirChk.Name = "outputDirChk";
			this.outputDirChk.Size = new Size(143, 18);
			this.outputDirChk.TabIndex = 13;
			this.outputDirChk.Text = "覆盖原始文件";
			this.outputDirChk.CheckedChanged += new EventHandler(this.outputDirChk_CheckedChanged);
			// 
			// compressFilesBtn
			// 
			this.compressFilesBtn.FlatStyle = FlatStyle.System;
			this.compressFilesBtn.Location = new Point(4, 49);
			this.compressFilesBtn.Name = "compressFilesBtn";
			this.compressFilesBtn.Size = new Size(120, 23);
			this.compressFilesBtn.TabIndex = 12;
			this.compressFilesBtn.Text = "优化！";
			this.compressFilesBtn.Click += new EventHandler(this.compressFilesBtn_Click);
			// 
			// chooseFilesButton
			// 
			this.chooseFilesButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.chooseFilesButton.FlatStyle = FlatStyle.System;
			this.chooseFilesButton.ImageAlign = ContentAlignment.MiddleLeft;
			this.chooseFilesButton.Location = new Point(417, 49);
			this.chooseFilesButton.Name = "chooseFilesButton";
			this.chooseFilesButton.Size = new Size(107, 23);
			this.chooseFilesButton.TabIndex = 11;
			this.chooseFilesButton.Text = "添加图片";
			this.chooseFilesButton.Click += new EventHandler(this.chooseFilesButton_Click);
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.ClientSize = new Size(753, 322);
			this.Controls.Add(this.removeFilesButton);
			this.Controls.Add(this.clearBtn);
			this.Controls.Add(this.compressFilesBtn);
			this.Controls.Add(this.chooseFilesButton);
			this.Controls.Add(this.outputDirChk);
			this.Controls.Add(statusStrip1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.outputDirPanel);
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.MinimumSize = new Size(700, 360);
			this.Name = "MainForm";
			this.Text = "PNGGauntlet";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new EventHandler(this.MainForm_Load);
			this.DragDrop += new DragEventHandler(this.MainForm_DragDrop);
			this.DragEnter += new DragEventHandler(this.MainForm_DragEnter);
			statusStrip1.ResumeLayout(false);
			statusStrip1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.outputDirPanel.ResumeLayout(false);
			this.outputDirPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
