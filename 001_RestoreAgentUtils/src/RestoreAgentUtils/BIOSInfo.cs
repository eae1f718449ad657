/*
 * Reads the machine UUID through WMI and reorders it into a lowercase form whose first three
 * groups have their byte pairs reversed.
 */
using System;
using System.Management;

namespace RestoreAgentUtils
{
    public static class BIOSInfo
    {
        public static bool GetBIOSId(out string biosID)
        {
            string query = "select UUID from Win32_ComputerSystemProduct";
            ObjectQuery oq = new ObjectQuery(query);
            ManagementObjectSearcher query1 = null;
            ManagementObjectCollection queryCollection1 = null;
            ManagementObjectCollection.ManagementObjectEnumerator enumerator = null;
            ManagementObject mo = null;
            bool bRet = false;

            biosID = null;
            try
            {
                query1 = new ManagementObjectSearcher(oq);
                queryCollection1 = query1.Get();

                // No rows leaves biosID null and returns false. Only the first row is read. WMI
                // exceptions pass to the caller after the finally block disposes what was created.
                if (queryCollection1.Count > 0)
                {
                    enumerator = queryCollection1.GetEnumerator();
                    enumerator.MoveNext();
                    mo = (ManagementObject)enumerator.Current;
                    biosID = ConvertUUIDFormat((string)mo["UUID"]);
                    bRet = true;
                }
            }
            finally
            {
                if (query1 != null)
                    query1.Dispose();
                if (queryCollection1 != null)
                    queryCollection1.Dispose();
                if (mo != null)
                    mo.Dispose();
                if (enumerator != null)
                    enumerator.Dispose();
            }

            return bRet;
        }

        /// <summary>
        /// Needs at least three hyphens in orgUUID. Example: 00112233-4455-6677-8899-AABBCCDDEEFF
        /// gives 33221100-5544-7766-8899-aabbccddeeff.
        /// </summary>
        public static string ConvertUUIDFormat(string orgUUID)
        {
            string resUUID = string.Empty;

            int offsetInArray = -1;
            int substringStart = 0;
            int hyphenCount = 3;

            for (int hi = 0; hi < hyphenCount; hi++)
            {
                // IndexOf starts just past the previous hyphen, and the group is the text between
                // the two.
                offsetInArray = orgUUID.IndexOf("-", offsetInArray + 1);
                string tempStr = orgUUID.Substring(substringStart, offsetInArray - substringStart);
                substringStart = offsetInArray + 1;

                // Walks each group backwards two characters at a time, so 00112233 becomes
                // 33221100; the part after the third hyphen is copied unchanged.
                for (int i = tempStr.Length - 2; i >= 0; i--, i--)
                {
                    resUUID += tempStr.Substring(i, 2);
                }

                resUUID += "-";
            }
            resUUID += orgUUID.Substring(substringStart, orgUUID.Length - substringStart);

            return resUUID.ToLower();
        }
    }
}
