/*
 * Keeps an ordered, duplicate-free list of image files and runs each one through a chain of
 * compressors on a background task, reporting every stage through events. AddFiles expands folders
 * recursively and filters by extension. StartOptimize checks the output settings on the calling
 * thread, creates a fresh cancellation source and starts Optimize on a task. Optimize builds the
 * compressor chain, resolves the output folder and hands each file to CompressFile, in parallel or
 * one by one. Events raised from Optimize and CompressFile come from the task's threads, not from
 * the thread that called StartOptimize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PngGauntlet.Compressors;
using PngGauntlet.UI;

namespace PngGauntlet
{
    class PngGauntletRunner
    {
        #region Fields
        /// <summary>
        /// Replaced on every StartOptimize; Cancel signals the token that the running Optimize task
        /// and its CompressFile calls observe.
        /// </summary>
        CancellationTokenSource cancelTokenSource;
        /// <summary>
        /// AddFiles compares against these after lowercasing, and when a folder is added it runs
        /// one recursive search per entry.
        /// </summary>
        static readonly string[] allowedFileExtensions = new string[] { ".png", ".bmp", ".gif", ".jpg", ".jpeg", ".tiff", ".tif" };
        /// <summary>
        /// Rebuilt by SetStrategies at the start of every run; CompressFile runs Clone() copies of
        /// these entries rather than the shared instances.
        /// </summary>
        List<Compressor> pngStrategy;
        #endregion

        #region Events
        public event EventHandler OptimizeStarted;
        public event EventHandler OptimizeFinished;
        public event EventHandler OptimizeCanceled;
        public event FileEventHandler FileStarted;
        public event FileOptimizedEventHandler FileCompleted;
        public event FileEventHandler FileFailed;
        public event FileEventHandler FileCanceled;
        public event FileEventHandler FileAdded;
        public event FileEventHandler FileRemoved;
        public event ProgressChangedEventHandler ProgressChanged;
        #endregion

        #region Public Properties
        /// <summary>
        /// When true, results are written beside each input and OutputDir is not checked or used.
        /// </summary>
        public bool OverwriteFiles { get; set; }
        public string OutputDir { get; set; }
        /// <summary>
        /// PngOut is always in the chain; OptiPng and DeflOpt join it only when their Enabled flag
        /// is set.
        /// </summary>
        public PngOut PngOut { get; set; }
        public DeflOpt DeflOpt { get; set; }
        public OptiPng OptiPng { get; set; }
        public bool UseThreads { get; set; }
        /// <summary>
        /// Lets a converted non-PNG input keep its PNG result even when that result is larger than
        /// the original.
        /// </summary>
        public bool AlwaysToPng { get; set; }
        public int NumFiles => files.Count;

        #endregion

        #region Private Fields
        /// <summary>
        /// AddFiles and DeleteFile check Contains first, so FileAdded and FileRemoved fire once per
        /// path.
        /// </summary>
        OrderedHashSet<string> files = new OrderedHashSet<string>();
        #endregion

        #region Delegates
        delegate void TOptimize(); 
        #endregion

        public PngGauntletRunner()
        {
        }

        /// <summary>
        /// Packs the file and compressor name into a FileProgressInfo user state; compressorName is
        /// null for the final 100% report.
        /// </summary>
        void OnProgressChanged(int progressPercentage, string filename, string compressorName)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressChangedEventArgs(progressPercentage, new FileProgressInfo() { CompressorName = compressorName, FileName = filename }));
            }
        }

        /// <summary>
        /// A path that is a folder is searched once per allowed extension across all subfolders,
        /// and the matches are fed back into AddFiles; a path found by two patterns is still added
        /// once.
        /// </summary>
        public void AddFiles(string[] filenames)
        {
            bool unsupportedFileTypeMessageDisplayed = false;
            foreach (string filename in filenames)
            {
                if (Directory.Exists(filename))
                {
                    foreach (string fileExtension in allowedFileExtensions)
                    {
                        string[] filesInDirectory = Directory.GetFiles(filename, "*" + fileExtension, SearchOption.AllDirectories);
                        AddFiles(filesInDirectory);
                    }
                }
                else
                {
                    // Path.GetExtension keeps the dot, so "PHOTO.JPG" becomes ".jpg" and matches
                    // the table.
                    var extension = Path.GetExtension(filename).ToLower();
                    if (Array.IndexOf(allowedFileExtensions, extension) != -1)
                    {
                        if (!files.Contains(filename))
                        {
                            files.Add(filename);
                            OnFileAdded(filename);
                        }
                    }
                    else
                    {
                        // The flag is local, so the warning shows at most once per call; recursive
                        // calls get their own flag but only receive files already matched by
                        // pattern.
                        if (!unsupportedFileTypeMessageDisplayed)
                        {
                            MessageBox.Show("This program can only work on PNG, JPEG, GIF, BMP, and TIFF files.\n" +
                                "All files with extensions other than .png, .jpg, .jpeg, .gif, .bmp, .tif or .tiff will be ignored.",
                                "PNGGauntlet - Unsupported File Type", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            unsupportedFileTypeMessageDisplayed = true;
                        }
                    }
                }
            }
        }

        void OnFileAdded(string filename)
        {
            if (FileAdded != null)
                FileAdded(this, new FileEventArgs(filename));
        }

        /// <summary>
        /// Unknown paths are ignored, so FileRemoved fires only for files that were in the list.
        /// </summary>
        public void DeleteFile(string filename)
        {
            if (files.Contains(filename))
            {
                files.Remove(filename);
                OnFileRemoved(filename);
            }
        }

        void OnFileRemoved(string filename)
        {
            if (FileRemoved != null)
                FileRemoved(this, new FileEventArgs(filename));
        }

        public void DeleteFiles(string[] filenames)
        {
            foreach (var file in filenames)
            {
                DeleteFile(file);
            }

        }

        /// <summary>
        /// Optimize turns the resulting OperationCanceledException into OptimizeCanceled followed
        /// by OptimizeFinished.
        /// </summary>
        public void Cancel()
        {
            cancelTokenSource.Cancel();
        }

        /// <summary>
        /// Clears the list without raising FileRemoved for each entry.
        /// </summary>
        public void Reset()
        {
            files.Clear();
        }

        /// <summary>
        /// On failed validation OptimizeCanceled is raised without OptimizeStarted; the token is
        /// also given to StartNew, so a source canceled before the task begins keeps Optimize from
        /// running.
        /// </summary>
        public void StartOptimize()
        {
            if (!Validate())
            {
                OnOptimizeCanceled();
                return;
            }

            cancelTokenSource = new CancellationTokenSource();
            var cancelToken = cancelTokenSource.Token;
            Task.Factory.StartNew(() => Optimize(cancelToken), cancelToken);
        }

        /// <summary>
        /// Only runs checks when not overwriting; for a missing folder the result of
        /// Dialogs.ShowMissingOutputDirectoryDialog becomes the verdict.
        /// </summary>
        protected bool Validate()
        {
            if (!OverwriteFiles)
            {
                if (String.IsNullOrEmpty(OutputDir))
                {
                    MessageBox.Show("You must choose an output directory, or select \"Overwrite Original Files\".", "Output Directory Not Set", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (!Directory.Exists(OutputDir))
                {
                    return Dialogs.ShowMissingOutputDirectoryDialog(OutputDir);
                }
            }

            return true;
        }

        /// <summary>
        /// Order matters: the chain is built before OptimizeStarted, and the output folder is
        /// resolved afterwards, so a bad folder yields OptimizeStarted then OptimizeCanceled.
        /// </summary>
        protected void Optimize(CancellationToken cancelToken)
        {
            Thread.CurrentThread.Name = "Optimizer Thread";
            SetStrategies();
            OnOptimizeStarted();

            try
            {
                var outputdirInfo = GetOutputDirInfo();
                // Returning here skips OptimizeFinished; GetOutputDirInfo has already raised
                // OptimizeCanceled.
                if (outputdirInfo == null)
                    return;

                if (this.UseThreads)
                {
                    // Up to one file per processor runs at once, so file events and progress
                    // reports can arrive concurrently.
                    var options = new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount, CancellationToken = cancelToken };
                    Parallel.ForEach(files, options, filename =>
                    {
                        if (!CompressFile(outputdirInfo, filename, cancelToken))
                            OnFileFailed(filename);
                    });
                }
                else
                {
                    // A cancellation rethrown by CompressFile leaves this loop and reaches the
                    // catch below, so the remaining files are not processed.
                    foreach (var filename in files)
                    {
                        if (!CompressFile(outputdirInfo, filename, cancelToken))
                            OnFileFailed(filename);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                OnOptimizeCanceled();
            }
            catch (Exception err)
            {
                // Any other error stops the whole run after the dialog; files not yet reached are
                // left alone.
                Dialogs.ShowErrorDialog(err, "Something went wrong while compressing files", "Error");
            }

            // Reached after a cancellation or an error as well, so listeners see OptimizeCanceled
            // followed by OptimizeFinished.
            OnOptimizeFinished();
        }

        /// <summary>
        /// With both optional tools enabled the order is OptiPng, PngOut, DeflOpt; with neither it
        /// is PngOut alone.
        /// </summary>
        void SetStrategies()
        {
            
            pngStrategy = new List<Compressor>() { this.PngOut };
            if(OptiPng.Enabled)
                pngStrategy.Insert(0, OptiPng);
            if(DeflOpt.Enabled)
                pngStrategy.Add(DeflOpt);

        }

        /// <summary>
        /// When overwriting, the root placeholder is returned and never used, because CompressFile
        /// writes beside each input in that case.
        /// </summary>
        DirectoryInfo GetOutputDirInfo()
        {
            var outputdirInfo = new System.IO.DirectoryInfo(@"\");
            if (!OverwriteFiles)
            {
                try
                {
                    // The constructor throws ArgumentException for malformed paths; that and a
                    // missing folder both end in a message, OptimizeCanceled and null. The folder
                    // is checked again here because this runs later than Validate, on the worker
                    // thread.
                    outputdirInfo = new DirectoryInfo(OutputDir);
                }
                catch (ArgumentException)
                {
                    OutPutDirDoesNotExist();
                    OnOptimizeCanceled();
                    return null;
                }

                if (!outputdirInfo.Exists)
                {
                    OutPutDirDoesNotExist();
                    OnOptimizeCanceled();
                    return null;
                }
            }
            return outputdirInfo;
        }

        private void OutPutDirDoesNotExist()
        {
            MessageBox.Show("Output directory '" + OutputDir + "' does not exist.");
        }

        void OnFileFailed(string filename)
        {
            if (FileFailed != null)
                FileFailed(this, new FileEventArgs(filename));
        }

        void OnFileCanceled(string filename)
        {
            if (FileCanceled != null)
                FileCanceled(this, new FileEventArgs(filename));
        }

        void OnOptimizeCanceled()
        {
            if (OptimizeCanceled != null)
                OptimizeCanceled(this, new EventArgs());
        }

        void OnOptimizeFinished()
        {
            if (OptimizeFinished != null)
            {
                OptimizeFinished(this, new EventArgs());
            }
        }

        void OnOptimizeStarted()
        {
            if (OptimizeStarted != null)
                OptimizeStarted(this, new EventArgs());
        }


        /// <summary>
        /// Returns false on a conversion failure, a compressor failure or any other error (after a
        /// dialog), and rethrows OperationCanceledException after raising FileCanceled.
        /// </summary>
        bool CompressFile(DirectoryInfo outputdirInfo, string inputFilename, CancellationToken cancelToken)
        {
            var inputFileInfo = new FileInfo(inputFilename);

            long oldsize = inputFileInfo.Length;

            FileInfo tempOutputFile;
            try
            {
                // ConvertImageToPng throws ArgumentException for multi-frame images, which fail
                // quietly; other errors show a dialog. In both cases no temporary file exists yet
                // to clean up.
                tempOutputFile = GetTempOutputFile(inputFileInfo);
            }
            catch (ArgumentException)
            {
                /* File is uncompressible on account of being animated.*/
                return false;
            }
            catch (Exception ex)
            {
                Dialogs.ShowErrorDialog(ex, String.Format("There was a problem converting \"{0}\" to a PNG", inputFilename), "Error converting image");
                return false;
            }

            long newsize;
            try
            {
                // Checked before FileStarted, so a file reached after cancellation gets
                // FileCanceled without FileStarted.
                cancelToken.ThrowIfCancellationRequested();
                OnFileStarted(inputFilename);
                int numCompressor = 0;

                var strategyClones = new List<Compressor>(pngStrategy.Count);
                foreach (var compressor in pngStrategy)
                {
                    strategyClones.Add(compressor.Clone());
                }

                foreach (var compressor in strategyClones)
                {
                    numCompressor++;
                    // The divisor is Count + 1; with three compressors, stages start at 25, 50 and
                    // 75, and a report of 60 from the second becomes 60 / 3 + 50 = 70.
                    var progressOffset = (double)numCompressor / (pngStrategy.Count + 1) * 100;
                    ProgressChangedEventHandler progressHandler = delegate(object sender, ProgressChangedEventArgs e)
                                                                            {
                                                                                // Reports are dropped once cancellation is
                                                                                // requested; the handler stays attached, but the
                                                                                // clone is discarded after this file.
                                                                                if (!cancelToken.IsCancellationRequested)
                                                                                OnProgressChanged(
                                                                                    (int) ((e.ProgressPercentage/
                                                                                            ((double) pngStrategy.Count))
                                                                                           + progressOffset), inputFilename,
                                                                                    compressor.Name);
                                                                            };

                    compressor.ProgressChanged += progressHandler;
                    cancelToken.ThrowIfCancellationRequested();
                    OnProgressChanged((int)progressOffset, inputFilename, compressor.Name);
                    // Optimize raises FileFailed for a false result.
                    if (!compressor.Run(tempOutputFile, cancelToken))
                    {
                        // The finally block removes the temporary file, and no output is written
                        // for this input.
                        return false;
                    }
                    cancelToken.ThrowIfCancellationRequested();
                }
                OnProgressChanged(100, inputFilename, null);
                // FileInfo caches Length from the first read, so Refresh is needed to see the size
                // the compressors left.
                tempOutputFile.Refresh();
                newsize = tempOutputFile.Length;
                // A larger result is discarded unless AlwaysToPng is set and the input is not a
                // PNG; a 100 KB .bmp that becomes 120 KB keeps its PNG only with AlwaysToPng, and
                // equal sizes keep the result.
                if (newsize > oldsize && !(AlwaysToPng && !inputFileInfo.Extension.Equals(".png", StringComparison.OrdinalIgnoreCase)))
                {
                    tempOutputFile.Delete();
                    if (!OverwriteFiles)
                    {
                        // The unchanged original is copied to the output folder under its own
                        // name; when overwriting, nothing needs writing. newsize is then reported
                        // as oldsize, a saving of zero.
                        inputFileInfo.CopyTo(Path.Combine(outputdirInfo.FullName, inputFileInfo.Name), true);
                    }
                    newsize = oldsize;
                }
                else
                {
                    if(!OverwriteFiles)
                    {
                        tempOutputFile.CopyTo(Path.Combine(outputdirInfo.FullName, Path.ChangeExtension(inputFileInfo.Name, "png")), true);
                    }
                    else
                    {
                        // Output always gets a .png name, so overwriting photo.bmp creates
                        // photo.png beside it and leaves the .bmp in place.
                        tempOutputFile.CopyTo(Path.ChangeExtension(inputFileInfo.FullName, "png"), true);
                    }
                }
                if (FileCompleted != null)
                    FileCompleted(this, new FileOptimizedEventArgs(inputFilename, newsize, oldsize));
                return true;
            }
            catch (OperationCanceledException)
            {

                OnFileCanceled(inputFilename);
                // Rethrown so Optimize stops processing further files.
                throw;
            }
            catch (Exception ex)
            {
                Dialogs.ShowErrorDialog(ex, String.Format("There was a problem compressing \"{0}\"", inputFilename), "Error compressing image");
                return false;
            }
            finally
            {
                // Runs on every exit after the temporary file was made, including success and the
                // case where a larger result was already deleted, hence the Exists check.
                if (File.Exists(tempOutputFile.FullName))
                {
                    try
                    {
                        tempOutputFile.Delete();
                    }
                    catch (Exception)
                    {
                        /*If the file is locked for deletion, don't worry about it.*/
                    }
                }
            }
        }

        /// <summary>
        /// Only the first frame dimension is counted; animated or multi-page images are rejected
        /// before anything is saved.
        /// </summary>
        void ConvertImageToPng(FileInfo inputFileInfo, string outputFileName)
        {
            using (Image img = Image.FromFile(inputFileInfo.FullName))
            {
                var fd = new FrameDimension(img.FrameDimensionsList[0]);
                int frames = img.GetFrameCount(fd);
                if (frames > 1)
                {
                    throw new ArgumentException("Uncompressible Image");
                }
                img.Save(outputFileName, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Same frame test as ConvertImageToPng, returning the answer instead of throwing.
        /// </summary>
        bool FileIsUncompressible(FileInfo inputFileInfo)
        {
            using (Image img = Image.FromFile(inputFileInfo.FullName))
            {
                var fd = new FrameDimension(img.FrameDimensionsList[0]);
                int frames = img.GetFrameCount(fd);
                return (frames > 1);
            }
        }

        void OnFileStarted(string filename)
        {
            if (this.FileStarted != null)
                FileStarted(this, new FileEventArgs(filename));
        }

        /// <summary>
        /// The compressors work on a randomly named .png copy in the temp folder, never on the
        /// input itself; non-PNG inputs are converted there, PNG inputs copied.
        /// </summary>
        FileInfo GetTempOutputFile(FileInfo inputFileInfo)
        {
            var temppath = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), ".png"));
            if (!inputFileInfo.Extension.Equals(".png", StringComparison.OrdinalIgnoreCase))
            {
                ConvertImageToPng(inputFileInfo, temppath);
            }
            else
            {
                inputFileInfo.CopyTo(temppath, true);
            }

            return new FileInfo(temppath);
        }
    }
}
