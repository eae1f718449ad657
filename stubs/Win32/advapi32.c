/* Stands in for advapi32.dll under Mono: the credential functions the programs call through DllImport.
   Built as libadvapi32.so beside the programs, where Mono finds it. */
#include <errno.h>

#define ERROR_NOT_FOUND 1168

/* This machine has no credential store, so no credential is ever found: the answer Windows gives for an
   unknown target. */
int CredDeleteW(const unsigned short *targetName, int type, int flags)
{
    (void)targetName; (void)type; (void)flags;
    errno = ERROR_NOT_FOUND;
    return 0;
}
