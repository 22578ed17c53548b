/*
 * Event argument carriers that report a file name, a text message, or a file's size before and
 * after optimization. Each exposes settable properties that its constructor fills.
 */
using System;


namespace PngGauntlet
{
    class FileEventArgs : EventArgs
    {

        public FileEventArgs(string filename)
        {
            this.FileName = filename;
        }

        public string FileName
        {
            get;
            set;
        }
    }

    class MessageEventArgs : EventArgs
    {

        public MessageEventArgs(string message)
        {
            this.Message = message;
        }

        public string Message
        {
            get;
            set;
        }
    }

    class FileOptimizedEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor takes the new size before the old size, the reverse of the order in
        /// which the properties are declared.
        /// </summary>
        public FileOptimizedEventArgs(string filename, long newSize, long oldSize)
        {
            this.FileName = filename;
            this.OldSize = oldSize;
            this.NewSize = newSize;
        }

        public string FileName
        {
            get;
            set;
        }

        public long OldSize
        {
            get;
            set;
        }

        public long NewSize
        {
            get;
            set;
        }
    }
}
