using System;
using System.IO;
using GaldaLor.SnapManager;

namespace RestoreAgentUtils
{
    public static class VolumeMountPoint
    {

        /// <summary>
        /// Determines whether a path exists
        /// </summary>
        /// <param name="path">path</param>
        /// <returns></returns>
        public static bool DoesPathExixt(string path)
        {
            // Returns false for a path that names a file and for an invalid path, rather than
            // throwing.
            return Directory.Exists(path);
        }

        public static bool IsDirectoryEmpty(string path)
        {
            try
            {
                // Files and subfolders both count as content. Any failure returns false, so
                // false does not prove the folder has content.
                string[] dirs = Directory.GetFileSystemEntries(path);
                if (dirs.Length == 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                LogUtility.WriteLog("IsDirectoryEmpty check Failed. Error  " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Createss a directory for a junction point
        /// </summary>
        /// <param name="path">path</param>
        /// <returns></returns>
        public static bool CreateDirectoryForMountPt(string path)
        {
            // CreateDirectory also creates missing parents and succeeds when the folder already
            // exists, so true does not mean it was newly created.
            LogUtility.WriteLog("CreateDirectoryForMountPt call Path " + path);
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception e)
            {
                LogUtility.WriteLog("CreateDirectoryForMountPt Failed. Error  " + e.Message);
                return false;
            }

        }

    
        /// <summary>
        /// Deletes a directory for a junction point
        /// </summary>
        /// <param name="path">path</param>
        /// <returns></returns>
        public static bool DeleateDirectoryForMountPt(string path)
        {
            LogUtility.WriteLog("DeleateDirectoryForMountPt call Path " + path);
            try
            {
                // The non-recursive overload throws on a non-empty folder, so a mount folder with
                // content is kept and false is returned.
                Directory.Delete(path );
                return true;
            }
            catch (Exception e)
            {
                LogUtility.WriteLog("DeleateDirectoryForMountPt Failed. Error  " + e.Message);
                return false;
            }

        }

    }
}
