/*
 * Maps the running Windows version to a display name. GetOSName asks GetVersionEx only for the
 * product type, which tells workstation from server editions. It reads the platform and major and
 * minor numbers from Environment.OSVersion. Each step it takes is written to the log at error
 * level through LogUtility.WriteLog.
 */
using System;
using System.Runtime.InteropServices;
using GaldaLor.SnapManager;


namespace SnapMgrHelper
{
    // Defines OSInfo class, which can be used to 
    // retrieve operating system name and version 
    public class OSInfo
    {
        
        /// <summary>
        /// The names GetOSName can return for NT 5.x and 6.x; other results are literals or
        /// UNKNOWN.
        /// </summary>
        public const String WINDOWS_SERVER_2000 = "Windows Server 2000";
        public const String WINDOWS_SERVER_2003 = "Windows Server 2003";
        public const String WINDOWS_SERVER_2008 = "Windows Server 2008";
        public const String WINDOWS_XP = "Windows XP";
        public const String WINDOWS_VISTA = "Windows Vista";

        [DllImport("kernel32")]
        private static extern bool GetVersionEx(ref OSVERSIONINFO osvi);//Refer msdn for details

        public static String GetOSName()
        { //Get the OS name
            OSVERSIONINFO osvi = new OSVERSIONINFO();
            // GetVersionEx reads this size to know which structure layout it was given, so it must
            // be set before the call.
            osvi.dwOSVersionInfoSize = (uint)Marshal.SizeOf(osvi);
            // On failure the error is logged and the method goes on regardless.
            if (!GetVersionEx(ref osvi))//Make  a pInvoke call to GetVersionEx
            {
                LogUtility.WriteLog("Failed to Pinvoke GetVersionEx. Error  " + Convert.ToString(Marshal.GetLastWin32Error()));
            }
            else
            {
                LogUtility.WriteLog("invoke GetVersionEx. wProductType =   " + osvi.wProductType);
            }
            
            // Read even if the call failed; the struct was zero-initialized, so the value is 0
            // unless GetVersionEx filled it.
            short productType = osvi.wProductType;

            OperatingSystem osInfo = Environment.OSVersion;
            String osName = "UNKNOWN";
            // Platforms other than Win32Windows and Win32NT, and versions no case matches, return
            // UNKNOWN.
            switch (osInfo.Platform)
            {
                case PlatformID.Win32Windows:
                    {

                        // Test for the Windows 95, 98, or ME.
                        switch (osInfo.Version.Minor)
                        {
                            // Minor 0, 10 and 90 select 95, 98 and Me; other minors stay UNKNOWN.
                            case 0:
                                osName = "Windows 95";
                                break;
                            case 10:
                                if (osInfo.Version.Revision.ToString() == "2222A")
                                    osName = "Windows 98 Second Edition";
                                else
                                    osName = "Windows 98";
                                break;
                            case 90:
                                osName = "Windows Me";
                                break;
                        }
                        break;
                    }
                case PlatformID.Win32NT:
                    {

                        // Major 3 and 4 give fixed NT names; major 7 or above returns UNKNOWN.
                        switch (osInfo.Version.Major)
                        {
                            case 3:
                                osName = "Windows NT 3.51";
                                break;
                            case 4:
                                osName = "Windows NT 4.0";
                                break;
                            case 5:
                                {
                                    LogUtility.WriteLog("osInfo.Version.Major " + osInfo.Version.Major.ToString());
                                    LogUtility.WriteLog("osInfo.Version.Minor " + osInfo.Version.Minor.ToString());

                                    // 5.0 is always named Server 2000, whatever the product type.
                                    if (osInfo.Version.Minor == 0)
                                    {

                                        osName = WINDOWS_SERVER_2000;

                                    }
                                    else if (osInfo.Version.Minor == 1 || (osInfo.Version.Minor == 2 && productType == 1)) // 1: workstation product type
                                    {

                                        // Minor 1, or 5.2 with product type 1, is named XP.
                                        osName = WINDOWS_XP;

                                    }
                                    else if (osInfo.Version.Minor == 2)
                                    {

                                        // 5.2 on any other product type, including 0 after a
                                        // failed GetVersionEx, is Server 2003.
                                        osName = WINDOWS_SERVER_2003;

                                    }

                                    LogUtility.WriteLog("osInfo.osName = " + osName);
                                    break;
                                }
                            case 6:
                                {
                                    LogUtility.WriteLog("osInfo.Version.Major " + osInfo.Version.Major.ToString());
                                    LogUtility.WriteLog("osInfo.Version.Minor " + osInfo.Version.Minor.ToString());


                                    // Every 6.x minor lands here, so 6.1 with product type 1 is
                                    // also reported as Vista, and a failed GetVersionEx reports
                                    // Server 2008.
                                    if (productType == 1) // 1: workstation product type
                                    {

                                        osName = WINDOWS_VISTA;

                                    }
                                    else
                                    {
                                        osName = WINDOWS_SERVER_2008;
                                    }

                                    LogUtility.WriteLog("osInfo.osName = " + osName);


                                    break;
                                }
                        }

                        break;
                    }
            }


            return osName;
        }
    }
}
