using System;
using System.Runtime.Serialization;

namespace b {
    [Serializable]
    internal class ModuleLoadException : Exception {
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        /// <summary>Initializes a new instance of the Exception class with serialized data.</summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or System.Exception.HResult is zero (0).</exception>
        /// <exception cref="T:System.ArgumentNullException">The info parameter is null.</exception>
        protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        /// <summary>Initializes a new instance of the Exception class with a specified error message and the exception that caused it.</summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) {
        }

        /// <summary>Initializes a new instance of the Exception class with a specified error message.</summary>
        /// <param name="message">The message that describes the error.</param>
        public ModuleLoadException(string message) : base(message) {
        }
    }
}
