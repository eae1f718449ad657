// Stands in for the native engine's module functions: the COM task-memory and BSTR calls, COM
// uninitialization, and the two virtual disk cleanup routines (for _VD_INFO and _VD_INFO_1).
using System;
using System.Runtime.InteropServices;

namespace SDAdaptor
{
    public static unsafe class Module1
    {
        public static void* CoTaskMemAlloc(uint cb)
        {
            return (void*)Marshal.AllocCoTaskMem((int)cb);
        }

        public static void CoTaskMemFree(void* pv)
        {
            Marshal.FreeCoTaskMem((IntPtr)pv);
        }

        public static void SysFreeString(char* bstrString)
        {
            Marshal.FreeBSTR((IntPtr)bstrString);
        }

        /// <summary>
        /// No COM apartment is entered on this machine, so there is nothing to leave.
        /// </summary>
        public static void CoUninitialize()
        {
        }

        /// <summary>
        /// Frees the strings of count entries and then the array itself.
        /// </summary>
        public static void CleanUpVDInfoArray(_VD_INFO* pVDInfo, uint count)
        {
            if (pVDInfo == null)
            {
                return;
            }

            for (uint i = 0; i < count; i++)
            {
                _VD_INFO* p = pVDInfo + i;
                CoTaskMemFree(p->szUNCDiskPath);
                CoTaskMemFree(p->szFilerName);
                CoTaskMemFree(p->szFilerDiskPath);
                CoTaskMemFree(p->szVolumeName);
                CoTaskMemFree(p->szDiskSerialNum);
                CoTaskMemFree(p->szBackedBySnapPath);
                CoTaskMemFree(p->szLunDescription);
                CoTaskMemFree(p->szDataStoreName);
                CoTaskMemFree(p->szRdmFileName);
                CoTaskMemFree(p->szCSVReparsePoint);
            }

            CoTaskMemFree(pVDInfo);
        }

        /// <summary>
        /// Frees the _VD_INFO each of count entries points to and then the array itself.
        /// </summary>
        public static void CleanUpVDInfo1Array(_VD_INFO_1* pVDInfo1, uint count)
        {
            if (pVDInfo1 == null)
            {
                return;
            }

            for (uint i = 0; i < count; i++)
            {
                CleanUpVDInfoArray(pVDInfo1[i].pVDInfo, 1u);
            }

            CoTaskMemFree(pVDInfo1);
        }
    }
}
