/*
 * Defines the exception type for a canceled operation, with the usual message and inner-exception
 * constructors plus the protected one used during serialization.
 */
using System;
using System.Runtime.Serialization;

namespace PngGauntlet
{
    [Serializable]
    public class CanceledException : Exception
    {
        public CanceledException() { }
        public CanceledException(string message) : base(message) { }
        public CanceledException(string message, Exception inner) : base(message, inner) { }
        protected CanceledException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    }
}
