/*
 * Declares a serializable exception type with no data of its own; the protected constructor that
 * takes SerializationInfo and StreamingContext lets it be rebuilt when deserialized.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;

using Interlocked = System.Threading.Interlocked;

namespace b
{
    [SerializableAttribute]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context){}

        public OpenMPWithMultipleAppdomainsException() { }
    }
}
