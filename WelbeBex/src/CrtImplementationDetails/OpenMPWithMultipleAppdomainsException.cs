/*
 * Defines a serializable exception type that carries no data of its own.
 */
using System;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
    [Serializable]
    class OpenMPWithMultipleAppdomainsException : Exception
    {
        /// <summary>
        /// Rebuilds the exception from serialized data during deserialization.
        /// </summary>
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) :
            base(info, context) { }

        public OpenMPWithMultipleAppdomainsException() { }
    }
}
