using System;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Checks a condition the code relies on and throws with the given message when it fails.
    /// </summary>
    public static class RuntimeCheck
    {
        public static void CheckCondition(bool condition, string message)
        {
            if (!condition)
                throw new InvalidOperationException(message);
        }
    }
}
