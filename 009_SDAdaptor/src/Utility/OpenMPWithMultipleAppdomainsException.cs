/*
 * Exception type with a default constructor and the protected serialization constructor needed to
 * rebuild it from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace SDAdaptor.Utility
{
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }
}
