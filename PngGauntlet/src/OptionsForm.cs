/*
 * Edits the application's stored settings through a dialog whose controls write straight into the
 * in-memory settings objects. The constructor builds the controls, binds checkboxes and the chunk
 * text box to properties of the PngOut settings object and of Properties.Settings.Default, and
 * maps stored values onto combo box indices. The change handlers then map indices and text back
 * onto PngOut properties. A user close only hides the form, so the same instance and its bindings
 * can be shown again. No code here persists the settings to disk.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PngGauntlet.Compressors;

namespace PngGauntlet {
	class OptionsForm : Form {
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Releases the designer's component container, if one was created, before the base form
		/// disposes its controls.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( OptionsForm ) );
			this.keepTimes = new System.Windows.Forms.CheckBox();
			this.chunks = new System.Windows.Forms.TextBox();
			this.saveParams = new System.Windows.Forms.CheckBox();
			this.keepAllChunks = new System.Windows.Forms.CheckBox();
			this.keepPalette = new System.Windows.Forms.CheckBox();
			this.blockSplitType = new System.Windows.Forms.ComboBox();
			this.randomizeHuffman = new System.Windows.Forms.CheckBox();
			this.buggyDecoderMode = new System.Windows.Forms.ComboBox();
			this.blockSplit = new System.Windows.Forms.TextBox();
			this.bitDepthCombo = new System.Windows.Forms.ComboBox();
			this.outputFilterChoose = new System.Windows.Forms.ComboBox();
			this.colorTypeChoose = new System.Windows.Forms.ComboBox();
			this.pngoutHelpLink = new System.Windows.Forms.LinkLabel();
			this.closeButton = new System.Windows.Forms.Button();
			System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
			System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
			System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
			System.Windows.Forms.GroupBox groupBox3 = new System.Windows.Forms.GroupBox();
			System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
			this.optiPngEnabled = new System.Windows.Forms.CheckBox();
			this.optiPngLevel = new System.Windows.Forms.NumericUpDown();
			this.optiPngFix = new System.Windows.Forms.CheckBox();
			this.deflOptEnabled = new System.Windows.Forms.CheckBox();
			this.deflOptKeepAllChunks = new System.Windows.Forms.CheckBox();
			this.lowPriority = new System.Windows.Forms.CheckBox();
			this.useThreads = new System.Windows.Forms.CheckBox();
			this.alwaysToPng = new System.Windows.Forms.CheckBox();
			this.checkForUpdates = new System.Windows.Forms.CheckBox();
			groupBox2.SuspendLayout();
			groupBox1.SuspendLayout();
			groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			groupBox2.Controls.Add( this.keepTimes );
			groupBox2.Controls.Add( this.chunks );
			groupBox2.Controls.Add( this.saveParams );
			groupBox2.Controls.Add( this.keepAllChunks );
			groupBox2.Controls.Add( this.keepPalette );
			groupBox2.Controls.Add( this.blockSplitType );
			groupBox2.Controls.Add( this.randomizeHuffman );
			groupBox2.Controls.Add( label5 );
			groupBox2.Controls.Add( this.buggyDecoderMode );
			groupBox2.Controls.Add( label4 );
			groupBox2.Controls.Add( this.blockSplit );
			groupBox2.Controls.Add( label3 );
			groupBox2.Location = new System.Drawing.Point( 13, 184 );
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new System.Drawing.Size( 254, 236 );
			groupBox2.TabIndex = 7;
			groupBox2.TabStop = false;
			groupBox2.Text = "Advanced Options";
			// 
			// keepTimes
			// 
			this.keepTimes.AutoSize = true;
			this.keepTimes.Location = new System.Drawing.Point( 6, 214 );
			this.keepTimes.Name = "keepTimes";
			this.keepTimes.Size = new System.Drawing.Size( 177, 17 );
			this.keepTimes.TabIndex = 15;
			this.keepTimes.Text = "Keep files\' original date and time";
			this.keepTimes.UseVisualStyleBackColor = true;
			// 
			// chunks
			// 
			this.chunks.Location = new System.Drawing.Point( 6, 119 );
			this.chunks.Name = "chunks";
			this.chunks.Size = new System.Drawing.Size( 118, 20 );
			this.chunks.TabIndex = 14;
			// 
			// saveParams
			// 
			this.saveParams.AutoSize = true;
			this.saveParams.Location = new System.Drawing.Point( 6, 144 );
			this.saveParams.Name = "saveParams";
			this.saveParams.Size = new System.Drawing.Size( 213, 17 );
			this.saveParams.TabIndex = 13;
			this.saveParams.Text = "Save PNGOUT parameters in image file";
			this.saveParams.UseVisualStyleBackColor = true;
			// 
			// keepAllChunks
			// 
			this.keepAllChunks.AutoSize = true;
			this.keepAllChunks.Location = new System.Drawing.Point( 130, 122 );
			this.keepAllChunks.Name = "keepAllChunks";
			this.keepAllChunks.Size = new System.Drawing.Size( 102, 17 );
			this.keepAllChunks.TabIndex = 12;
			this.keepAllChunks.Text = "Keep all chunks";
			this.keepAllChunks.UseVisualStyleBackColor = true;
			this.keepAllChunks.CheckedChanged += new System.EventHandler( this.keepAllChunks_CheckedChanged );
			// 
			// keepPalette
			// 
			this.keepPalette.AutoSize = true;
			this.keepPalette.Location = new System.Drawing.Point( 6, 167 );
			this.keepPalette.Name = "keepPalette";
			this.keepPalette.Size = new System.Drawing.Size( 142, 17 );
			this.keepPalette.TabIndex = 11;
			this.keepPalette.Text = "Keep palette order intact";
			this.keepPalette.UseVisualStyleBackColor = true;
			// 
			// blockSplitType
			// 
			this.blockSplitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.blockSplitType.FormattingEnabled = true;
			this.blockSplitType.Items.AddRange( new object[] {
            "Automatic",
            "Threshold",
            "Exact"} );
			this.blockSplitType.Location = new System.Drawing.Point( 70, 35 );
			this.blockSplitType.Name = "blockSplitType";
			this.blockSplitType.Size = new System.Drawing.Size( 95, 21 );
			this.blockSplitType.TabIndex = 10;
			this.blockSplitType.SelectedIndexChanged += new System.EventHandler( this.blockSplitType_SelectedIndexChanged );
			// 
			// randomizeHuffman
			// 
			this.randomizeHuffman.AutoSize = true;
			this.randomizeHuffman.Location = new System.Drawing.Point( 6, 190 );
			this.randomizeHuffman.Name = "randomizeHuffman";
			this.randomizeHuffman.Size = new System.Drawing.Size( 184, 17 );
			this.randomizeHuffman.TabIndex = 9;
			this.randomizeHuffman.Text = "Randomize Initial Huffman Tables";
			this.randomizeHuffman.UseVisualStyleBackColor = true;
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point( 7, 103 );
			label5.Name = "label3";
			label5.Size = new System.Drawing.Size( 176, 13 );
			label5.TabIndex = 4;
			label5.Text = "Chunks to Keep (comma separated)";
			// 
			// buggyDecoderMode
			// 
			this.buggyDecoderMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.buggyDecoderMode.FormattingEnabled = true;
			this.buggyDecoderMode.Items.AddRange( new object[] {
            "Default",
            "Zlib 1.2.1",
            "Buggy Mobile Phones"} );
			this.buggyDecoderMode.Location = new System.Drawing.Point( 6, 75 );
			this.buggyDecoderMode.Name = "buggyDecoderMode";
			this.buggyDecoderMode.Size = new System.Drawing.Size( 142, 21 );
			this.buggyDecoderMode.TabIndex = 3;
			this.buggyDecoderMode.SelectedIndexChanged += new System.EventHandler( this.buggyDecoderMode_SelectedIndexChanged );
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point( 6, 59 );
			label4.Name = "label2";
			label4.Size = new System.Drawing.Size( 111, 13 );
			label4.TabIndex = 2;
			label4.Text = "Buggy Decoder Mode";
			// 
			// blockSplit
			// 
			this.blockSplit.Location = new System.Drawing.Point( 6, 36 );
			this.blockSplit.Name = "blockSplit";
			this.blockSplit.Size = new System.Drawing.Size( 58, 20 );
			this.blockSplit.TabIndex = 1;
			this.blockSplit.TextChanged += new System.EventHandler( this.blockSplit_TextChanged );
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point( 7, 20 );
			label3.Name = "label1";
			label3.Size = new System.Drawing.Size( 57, 13 );
			label3.TabIndex = 0;
			label3.Text = "Block Split";
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			label6.Location = new System.Drawing.Point( 6, 16 );
			label6.Name = "bitdepthLabel";
			label6.Size = new System.Drawing.Size( 54, 13 );
			label6.TabIndex = 5;
			label6.Text = "Bit Depth:";
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			label7.Location = new System.Drawing.Point( 6, 102 );
			label7.Name = "outputFilterLabel";
			label7.Size = new System.Drawing.Size( 59, 13 );
			label7.TabIndex = 3;
			label7.Text = "Filter Type:";
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			label1.Location = new System.Drawing.Point( 6, 59 );
			label1.Name = "colorTypeLabel";
			label1.Size = new System.Drawing.Size( 61, 13 );
			label1.TabIndex = 1;
			label1.Text = "Color Type:";
			// 
			// groupBox1
			// 
			groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			groupBox1.Controls.Add( this.bitDepthCombo );
			groupBox1.Controls.Add( this.outputFilterChoose );
			groupBox1.Controls.Add( label7 );
			groupBox1.Controls.Add( label1 );
			groupBox1.Controls.Add( label6 );
			groupBox1.Controls.Add( this.colorTypeChoose );
			groupBox1.Location = new System.Drawing.Point( 13, 33 );
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size( 254, 145 );
			groupBox1.TabIndex = 6;
			groupBox1.TabStop = false;
			groupBox1.Text = "Standard Options";
			// 
			// bitDepthCombo
			// 
			this.bitDepthCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.bitDepthCombo.Items.AddRange( new object[] {
            "Minimize",
            "1 Bit",
            "2 Bits",
            "4 Bits",
            "8 Bits"} );
			this.bitDepthCombo.Location = new System.Drawing.Point( 6, 35 );
			this.bitDepthCombo.Name = "bitDepthCombo";
			this.bitDepthCombo.Size = new System.Drawing.Size( 121, 21 );
			this.bitDepthCombo.TabIndex = 4;
			this.bitDepthCombo.SelectedIndexChanged += new System.EventHandler( this.bitDepthCombo_SelectedIndexChanged );
			// 
			// outputFilterChoose
			// 
			this.outputFilterChoose.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.outputFilterChoose.Items.AddRange( new object[] {
            "Default (Best)",
            "None",
            "Δx",
            "Δy",
            "Δx & Δy",
            "Paeth",
            "Mixed"} );
			this.outputFilterChoose.Location = new System.Drawing.Point( 6, 118 );
			this.outputFilterChoose.Name = "outputFilterChoose";
			this.outputFilterChoose.Size = new System.Drawing.Size( 121, 21 );
			this.outputFilterChoose.TabIndex = 2;
			this.outputFilterChoose.SelectedIndexChanged += new System.EventHandler( this.outputFilterChoose_SelectedIndexChanged );
			// 
			// colorTypeChoose
			// 
			this.colorTypeChoose.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.colorTypeChoose.Items.AddRange( new object[] {
            "Default (Best)",
            "Grayscale",
            "Gray+Alpha",
            "Paletted",
            "RGB",
            "RGB+Alpha"} );
			this.colorTypeChoose.Location = new System.Drawing.Point( 6, 78 );
			this.colorTypeChoose.Name = "colorTypeChoose";
			this.colorTypeChoose.Size = new System.Drawing.Size( 121, 21 );
			this.colorTypeChoose.TabIndex = 0;
			this.colorTypeChoose.SelectedIndexChanged += new System.EventHandler( this.colorTypeChoose_SelectedIndexChanged );
			// 
			// groupBox3
			// 
			groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Right)));
			groupBox3.Controls.Add( this.optiPngEnabled );
			groupBox3.Controls.Add( label8 );
			groupBox3.Controls.Add( this.optiPngLevel );
			groupBox3.Controls.Add( this.optiPngFix );
			groupBox3.Controls.Add( this.deflOptEnabled );
			groupBox3.Controls.Add( this.deflOptKeepAllChunks );
			groupBox3.Controls.Add( this.lowPriority );
			groupBox3.Controls.Add( this.useThreads );
			groupBox3.Controls.Add( this.alwaysToPng );
			groupBox3.Controls.Add( this.checkForUpdates );
			groupBox3.Location = new System.Drawing.Point( 280, 33 );
			groupBox3.Name = "groupBox3";
			groupBox3.Size = new System.Drawing.Size( 254, 387 );
			groupBox3.TabIndex = 10;
			groupBox3.TabStop = false;
			groupBox3.Text = "OptiPNG, DeflOpt and Running";
			// 
			// optiPngEnabled
			// 
			this.optiPngEnabled.AutoSize = true;
			this.optiPngEnabled.Location = new System.Drawing.Point( 6, 20 );
			this.optiPngEnabled.Name = "optiPngEnabled";
			this.optiPngEnabled.TabIndex = 0;
			this.optiPngEnabled.Text = "Use OptiPNG";
			this.optiPngEnabled.UseVisualStyleBackColor = true;
			// 
			// optiPngFix
			// 
			this.optiPngFix.AutoSize = true;
			this.optiPngFix.Location = new System.Drawing.Point( 6, 70 );
			this.optiPngFix.Name = "optiPngFix";
			this.optiPngFix.TabIndex = 1;
			this.optiPngFix.Text = "OptiPNG: fix errors in the input";
			this.optiPngFix.UseVisualStyleBackColor = true;
			// 
			// deflOptEnabled
			// 
			this.deflOptEnabled.AutoSize = true;
			this.deflOptEnabled.Location = new System.Drawing.Point( 6, 100 );
			this.deflOptEnabled.Name = "deflOptEnabled";
			this.deflOptEnabled.TabIndex = 2;
			this.deflOptEnabled.Text = "Use DeflOpt";
			this.deflOptEnabled.UseVisualStyleBackColor = true;
			// 
			// deflOptKeepAllChunks
			// 
			this.deflOptKeepAllChunks.AutoSize = true;
			this.deflOptKeepAllChunks.Location = new System.Drawing.Point( 6, 123 );
			this.deflOptKeepAllChunks.Name = "deflOptKeepAllChunks";
			this.deflOptKeepAllChunks.TabIndex = 3;
			this.deflOptKeepAllChunks.Text = "DeflOpt: keep all chunks";
			this.deflOptKeepAllChunks.UseVisualStyleBackColor = true;
			// 
			// lowPriority
			// 
			this.lowPriority.AutoSize = true;
			this.lowPriority.Location = new System.Drawing.Point( 6, 153 );
			this.lowPriority.Name = "lowPriority";
			this.lowPriority.TabIndex = 4;
			this.lowPriority.Text = "Run the tools at low priority";
			this.lowPriority.UseVisualStyleBackColor = true;
			// 
			// useThreads
			// 
			this.useThreads.AutoSize = true;
			this.useThreads.Location = new System.Drawing.Point( 6, 176 );
			this.useThreads.Name = "useThreads";
			this.useThreads.TabIndex = 5;
			this.useThreads.Text = "Optimize several files at once";
			this.useThreads.UseVisualStyleBackColor = true;
			// 
			// alwaysToPng
			// 
			this.alwaysToPng.AutoSize = true;
			this.alwaysToPng.Location = new System.Drawing.Point( 6, 199 );
			this.alwaysToPng.Name = "alwaysToPng";
			this.alwaysToPng.TabIndex = 6;
			this.alwaysToPng.Text = "Always write PNG, even when larger";
			this.alwaysToPng.UseVisualStyleBackColor = true;
			// 
			// checkForUpdates
			// 
			this.checkForUpdates.AutoSize = true;
			this.checkForUpdates.Location = new System.Drawing.Point( 6, 222 );
			this.checkForUpdates.Name = "checkForUpdates";
			this.checkForUpdates.TabIndex = 7;
			this.checkForUpdates.Text = "Check for updates at start";
			this.checkForUpdates.UseVisualStyleBackColor = true;
			// 
			// label8
			// 
			label8.AutoSize = true;
			label8.Location = new System.Drawing.Point( 6, 47 );
			label8.Name = "optiPngLevelLabel";
			label8.Text = "OptiPNG level:";
			// 
			// optiPngLevel
			// 
			this.optiPngLevel.Location = new System.Drawing.Point( 130, 44 );
			this.optiPngLevel.Maximum = new decimal( 7 );
			this.optiPngLevel.Name = "optiPngLevel";
			this.optiPngLevel.Size = new System.Drawing.Size( 50, 20 );
			this.optiPngLevel.TabIndex = 8;
			this.optiPngLevel.ValueChanged += new System.EventHandler( this.optiPngLevel_ValueChanged );
			// 
			// pngoutHelpLink
			// 
			this.pngoutHelpLink.AutoSize = true;
			this.pngoutHelpLink.Location = new System.Drawing.Point( 12, 13 );
			this.pngoutHelpLink.Name = "pngoutHelpLink";
			this.pngoutHelpLink.Size = new System.Drawing.Size( 149, 13 );
			this.pngoutHelpLink.TabIndex = 8;
			this.pngoutHelpLink.TabStop = true;
			this.pngoutHelpLink.Text = "Read about PNGOUT options";
			this.pngoutHelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler( this.pngoutHelpLink_LinkClicked );
			// 
			// closeButton
			// 
			this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.closeButton.AutoSize = true;
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.closeButton.Location = new System.Drawing.Point( 459, 426 );
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size( 75, 23 );
			this.closeButton.TabIndex = 9;
			this.closeButton.Text = "Close";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new System.EventHandler( this.closeButton_Click );
			// 
			// OptionsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 546, 461 );
			this.Controls.Add( this.closeButton );
			this.Controls.Add( this.pngoutHelpLink );
			this.Controls.Add( groupBox2 );
			this.Controls.Add( groupBox1 );
			this.Controls.Add( groupBox3 );
			this.Icon = ((System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ));
			this.Name = "OptionsForm";
			this.Text = "Options";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.OptionsForm_FormClosing );
			groupBox2.ResumeLayout( false );
			groupBox2.PerformLayout();
			groupBox1.ResumeLayout( false );
			groupBox1.PerformLayout();
			groupBox3.ResumeLayout( false );
			groupBox3.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		#endregion

		private ComboBox bitDepthCombo;
		private ComboBox colorTypeChoose;
		private ComboBox outputFilterChoose;
		private LinkLabel pngoutHelpLink;
		private TextBox blockSplit;
		private ComboBox buggyDecoderMode;
		private CheckBox randomizeHuffman;
		private ComboBox blockSplitType;
		private TextBox chunks;
		private CheckBox saveParams;
		private CheckBox keepAllChunks;
		private CheckBox keepPalette;
		private Button closeButton;
		/// <summary>
		/// The PngOut object taken from the settings in the constructor; every combo and
		/// block-split handler writes into it.
		/// </summary>
		private PngOut pngOut;
		private CheckBox keepTimes;
		private CheckBox optiPngEnabled;
		private NumericUpDown optiPngLevel;
		private CheckBox optiPngFix;
		private CheckBox deflOptEnabled;
		private CheckBox deflOptKeepAllChunks;
		private CheckBox lowPriority;
		private CheckBox useThreads;
		private CheckBox alwaysToPng;
		private CheckBox checkForUpdates;

		public OptionsForm() {
			InitializeComponent();
			foreach(Control c in this.Controls) {
				MainForm.fixFonts(c);
			}
			// Must run before the bindings and index mapping below, which all read from and write
			// to this object.
			this.pngOut = Properties.Settings.Default.PngOut;

			saveParams.DataBindings.Add( "Checked", pngOut, "KeepParams" );
			keepPalette.DataBindings.Add( "Checked", pngOut, "KeepPaletteOrder" );
			randomizeHuffman.DataBindings.Add( "Checked", pngOut, "RandomizeInitialTables" );
			keepAllChunks.DataBindings.Add( "Checked", pngOut, "KeepAllChunks" );
			keepTimes.DataBindings.Add( "Checked", Properties.Settings.Default, "KeepFileTimes" );
			chunks.DataBindings.Add( "Text", pngOut, "ChunksToKeep" );
			optiPngEnabled.DataBindings.Add( "Checked", Properties.Settings.Default.OptiPng, "Enabled" );
			optiPngFix.DataBindings.Add( "Checked", Properties.Settings.Default.OptiPng, "Fix" );
			// A null level is shown as 2. Because the ValueChanged handler is already attached, a
			// change from the control's starting 0 writes that value back into the settings. A
			// stored level outside 0..7 makes the Value setter throw.
			optiPngLevel.Value = Properties.Settings.Default.OptiPng.OptimizationLevel ?? 2;
			deflOptEnabled.DataBindings.Add( "Checked", Properties.Settings.Default.DeflOpt, "Enabled" );
			deflOptKeepAllChunks.DataBindings.Add( "Checked", Properties.Settings.Default.DeflOpt, "KeepAllChunks" );
			lowPriority.DataBindings.Add( "Checked", Properties.Settings.Default, "LowPriority" );
			useThreads.DataBindings.Add( "Checked", Properties.Settings.Default, "UseThreads" );
			alwaysToPng.DataBindings.Add( "Checked", Properties.Settings.Default, "AlwaysToPng" );
			checkForUpdates.DataBindings.Add( "Checked", Properties.Settings.Default, "CheckForUpdates" );

			// Bit depths 0, 1, 2, 4 and 8 map to list indices 0 to 4; any other value leaves
			// nothing selected.
			switch(pngOut.BitDepth) {
				case 0:
					bitDepthCombo.SelectedIndex = 0;
					break;
				case 1:
					bitDepthCombo.SelectedIndex = 1;
					break;
				case 2:
					bitDepthCombo.SelectedIndex = 2;
					break;
				case 4:
					bitDepthCombo.SelectedIndex = 3;
					break;
				case 8:
					bitDepthCombo.SelectedIndex = 4;
					break;
			}

			switch(pngOut.ColorType) {
				case null:
					colorTypeChoose.SelectedIndex = 0;
					break;
				case PngOut.ColorTypes.Gray:
					colorTypeChoose.SelectedIndex = 1;
					break;
				case PngOut.ColorTypes.GrayAlpha:
					colorTypeChoose.SelectedIndex = 2;
					break;
				case PngOut.ColorTypes.Paletted:
					colorTypeChoose.SelectedIndex = 3;
					break;
				case PngOut.ColorTypes.RGB:
					colorTypeChoose.SelectedIndex = 4;
					break;
				case PngOut.ColorTypes.RGBAlpha:
					colorTypeChoose.SelectedIndex = 5;
					break;
			}

			// The list index is the enum value plus one, so enum value 0 selects index 1 and the
			// list order must follow the enum order.
			outputFilterChoose.SelectedIndex = (pngOut.FilterType == null) ? 0 : ((int)pngOut.FilterType + 1);

			// Text is set before the type index so that blockSplit_TextChanged sees index -1 and
			// writes nothing. Setting the index then parses the text once and enables the box.
			if(pngOut.BlockSplitThreshold != null) {
				blockSplit.Text = pngOut.BlockSplitThreshold.ToString();
				blockSplitType.SelectedIndex = 1;
			} else if(pngOut.HuffmanBlocksNum != null) {
				blockSplit.Text = pngOut.HuffmanBlocksNum.ToString();
				blockSplitType.SelectedIndex = 2;
			} else {
				// Here the index is set first, which clears both PngOut fields and disables the
				// box. The "256" that follows hits no case in blockSplit_TextChanged.
				blockSplitType.SelectedIndex = 0;
				blockSplit.Text = "256";
			}

			// The list order must match the BuggyDecoderModes values 0 to 2.
			buggyDecoderMode.SelectedIndex = (int)pngOut.BuggyDecoderMode;
		}

		private void OptionsForm_FormClosing(object sender, FormClosingEventArgs e) {
			// Only a user's close hides the form; an exit or the end of the session closes it.
			if(e.CloseReason == CloseReason.UserClosing) {
				Hide();
				e.Cancel = true;
			}
		}

		private void pngoutHelpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			Brilania.Forms.BrowserHelper.LaunchUrl( "http://www.advsys.net/ken/util/pngout.htm" );
		}

		private void closeButton_Click(object sender, EventArgs e) {
			// Hiding rather than closing keeps this form and its bindings alive.
			Hide();
		}

		private void blockSplitType_SelectedIndexChanged(object sender, EventArgs e) {
			try {
				switch(blockSplitType.SelectedIndex) {
					case 0:
						pngOut.BlockSplitThreshold = null;
						pngOut.HuffmanBlocksNum = null;
						break;
					case 1:
						// Switching to Threshold or Exact clears the other field, so at most one
						// of the two is non-null.
						pngOut.BlockSplitThreshold = uint.Parse( blockSplit.Text );
						pngOut.HuffmanBlocksNum = null;
						break;
					case 2:
						pngOut.BlockSplitThreshold = null;
						pngOut.HuffmanBlocksNum = uint.Parse( blockSplit.Text );
						break;
				}
			} catch(FormatException) {
				MessageBox.Show( this, "You must enter a number.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Error );
			} catch(OverflowException) {
				MessageBox.Show( this, "You must enter a number.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			blockSplit.Enabled = blockSplitType.SelectedIndex > 0;
		}

		private void keepAllChunks_CheckedChanged(object sender, EventArgs e) {
			chunks.Enabled = !keepAllChunks.Checked;
		}

		private void bitDepthCombo_SelectedIndexChanged(object sender, EventArgs e) {
			if(bitDepthCombo.SelectedIndex == 0) {
				pngOut.BitDepth = 0;
				return;
			}
			// Index i gives 1 << (i - 1); for example, index 3 gives 1 << 2 = 4 bits.
			pngOut.BitDepth = 1 << (bitDepthCombo.SelectedIndex - 1);
		}

		private void colorTypeChoose_SelectedIndexChanged(object sender, EventArgs e) {
			switch(colorTypeChoose.SelectedIndex) {
				case 0:
					pngOut.ColorType = null;
					break;
				case 1:
					pngOut.ColorType = PngOut.ColorTypes.Gray;
					break;
				case 2:
					pngOut.ColorType = PngOut.ColorTypes.GrayAlpha;
					break;
				case 3:
					pngOut.ColorType = PngOut.ColorTypes.Paletted;
					break;
				case 4:
					pngOut.ColorType = PngOut.ColorTypes.RGB;
					break;
				case 5:
					pngOut.ColorType = PngOut.ColorTypes.RGBAlpha;
					break;
			}
		}

		private void outputFilterChoose_SelectedIndexChanged(object sender, EventArgs e) {
			// This is the inverse of the constructor's mapping: index 5 becomes enum value 4, and
			// index 0 means no filter is forced.
			pngOut.FilterType = (outputFilterChoose.SelectedIndex == 0) ? null : (PngOut.FilterTypes?)(outputFilterChoose.SelectedIndex - 1);
		}

		private void blockSplit_TextChanged(object sender, EventArgs e) {
			// this assumes the event will only be enabled during states where it is valid to bind to this control
			try {
				// Under Automatic (index 0) typing changes nothing. An empty box fails to parse
				// and shows the message, leaving the earlier value in place.
				switch(blockSplitType.SelectedIndex) {
					case 1:
						pngOut.BlockSplitThreshold = uint.Parse( blockSplit.Text );
						break;
					case 2:
						pngOut.HuffmanBlocksNum = uint.Parse( blockSplit.Text );
						break;
				}
			} catch(FormatException) {
				MessageBox.Show( this, "You must enter a number.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Error );
			} catch(OverflowException) {
				MessageBox.Show( this, "You must enter a number.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		private void optiPngLevel_ValueChanged(object sender, EventArgs e) {
			// The control's range of 0 to 7 keeps this cast in range.
			Properties.Settings.Default.OptiPng.OptimizationLevel = (int)optiPngLevel.Value;
		}

		private void buggyDecoderMode_SelectedIndexChanged(object sender, EventArgs e) {
			pngOut.BuggyDecoderMode = (PngOut.BuggyDecoderModes)buggyDecoderMode.SelectedIndex;
		}


	}
}
