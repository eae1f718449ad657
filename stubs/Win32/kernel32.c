/* Stands in for kernel32.dll under Mono: the kernel32 functions the programs call through DllImport.
   Built as libkernel32.so beside the programs, where Mono finds it. */
#include <string.h>
#include <stdio.h>
#include <sys/utsname.h>

/* OSVERSIONINFO as the programs declare it (ANSI, 128-character service pack text). */
typedef struct
{
    unsigned int dwOSVersionInfoSize;
    unsigned int dwMajorVersion;
    unsigned int dwMinorVersion;
    unsigned int dwBuildNumber;
    unsigned int dwPlatformId;
    char szCSDVersion[128];
    short wServicePackMajor;
    short wServicePackMinor;
    short wSuiteMask;
    unsigned char wProductType;
    unsigned char wReserved;
} OSVERSIONINFO;

#define VER_PLATFORM_WIN32_NT 2
#define VER_NT_WORKSTATION 1

/* Reports this machine's operating system version (the kernel release), as GetVersionEx does on Windows. */
int GetVersionEx(OSVERSIONINFO *info)
{
    struct utsname name;
    unsigned int major = 0, minor = 0, build = 0;

    if (info == NULL || info->dwOSVersionInfoSize < sizeof(OSVERSIONINFO) || uname(&name) != 0)
        return 0;
    sscanf(name.release, "%u.%u.%u", &major, &minor, &build);
    memset((char *)info + sizeof(unsigned int), 0, sizeof(OSVERSIONINFO) - sizeof(unsigned int));
    info->dwMajorVersion = major;
    info->dwMinorVersion = minor;
    info->dwBuildNumber = build;
    info->dwPlatformId = VER_PLATFORM_WIN32_NT;
    info->wProductType = VER_NT_WORKSTATION;
    return 1;
}
