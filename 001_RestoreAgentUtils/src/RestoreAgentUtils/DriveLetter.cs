/*
 * Answers drive-letter questions from the letters Environment.GetLogicalDrives reports, comparing
 * only each entry's first character, uppercased.
 */
using System;
using System.Collections.Specialized;



namespace RestoreAgentUtils
{
    public static class DriveLetter
    {
        public static string[] getFreeDriveLetters()
        {
            string[] drives = Environment.GetLogicalDrives();
            StringCollection collection = new StringCollection();
            // Starts from all 26 letters and removes each used one, so the result stays
            // alphabetical; with C:\ and D:\ in use it holds A, B, then E through Z.
            for (char c = 'A'; c <= 'Z'; c++)
            {
                collection.Add(Convert.ToString(c));
            }
            foreach (string drive in drives)
            {
                string key = drive.Substring(0, 1).ToUpper();
                collection.Remove(key);
            }

            string[] freeDrives = new string[collection.Count];
            collection.CopyTo(freeDrives, 0);
            return freeDrives;
        }

        public static bool IsDriveLetterUsed(string  strMountPoint)
        {
            
            GaldaLor.SnapManager.LogUtility.WriteLog("IsDriveLetterUsed call Path " + strMountPoint);
            // Null is logged and returns false; an empty string would fail in Substring below.
            if (strMountPoint == null)
            {
                return false;
            }

            bool bRet = false;
            // Only the first character counts, so E:\mnt and e both match drive E.
            string strDriveLetter = strMountPoint.Substring(0, 1).ToUpper();
            GaldaLor.SnapManager.LogUtility.WriteLog("IsDriveLetterUsed call Path " + strDriveLetter);


            string[] drives = Environment.GetLogicalDrives();
            foreach (string drive in drives)
            {

                GaldaLor.SnapManager.LogUtility.WriteLog("IsDriveLetterUsed " + drive);
                string key = drive.Substring(0, 1).ToUpper();
                if (strDriveLetter.CompareTo(key) == 0)
                {
                    GaldaLor.SnapManager.LogUtility.WriteLog("IsDriveLetterUsed Found");
                    bRet = true;
                    break;
                }

            }

            return bRet;
        }
        public static bool IsDriveLetter(string strMountPoint)
        {
            if (strMountPoint == null)
            {
                return false;
            }

            // Any string of up to three characters counts as a drive letter, such as E:\, E: or
            // even the empty string; E:\mnt does not.
            if (strMountPoint.Length <= 3)
            {
                return true;
            }

            return false;
        }
    }
}
