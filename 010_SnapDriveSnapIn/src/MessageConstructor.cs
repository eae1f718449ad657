using System;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Builds the error texts the snap-in shows: a message from the resource set followed by the
    /// detail of the failure.
    /// </summary>
    public class MessageConstructor
    {
        /// <summary>
        /// Looks up msgKey (usually a MessageConstants value) and appends the detail, such as an
        /// exception's or a service result's message, on a new line.
        /// </summary>
        /// <param name="msgKey">resource key of the message; a text that is no key is used as it is</param>
        /// <param name="detail">detail of the failure; null or empty adds nothing</param>
        public static string ConstructErrorString(string msgKey, string detail)
        {
            string message = SDResourceAccessor.GetString(msgKey);
            if (message == null)
            {
                message = msgKey;
            }
            if (!String.IsNullOrEmpty(detail))
            {
                message = message + Environment.NewLine + detail;
            }
            return message;
        }
    }
}
