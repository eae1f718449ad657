/*
 * Converts native file, volume, iSCSI target, authentication, session and connection records into
 * managed SDManagedInterfaces objects. For authentication parameters and connection lists it also
 * converts in the other direction, into native memory. Each marshaler implements ICustomMarshaler
 * and keeps one lazily created static instance, which GetInstance returns. The list methods read a
 * native array header (a size plus a pointer to the first element), walk the elements, and pass
 * each one to that instance's MarshalNativeToManaged. Nested records are reached by handing fixed
 * byte offsets to other marshalers, so converting one connected target array builds targets, then
 * sessions, then connections, then portals. Native memory is released either by SDMgdAdaptor
 * cleanup functions or by FreeCoTaskMem on individual string fields.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using SDManagedInterfaces;
using System;

#region FileInfoMarshaller

namespace SDManagedAdaptor
{
    //===============Marshaling helper classes==================
    public class FileInfoMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Shared instance returned by GetInstance and reused by MarshalNativeToManagedList. It
        /// stays null until the first GetInstance call and is not reset afterwards.
        /// </summary>
        static FileInfoMarshaler marshaler = null;

        /// <summary>
        /// Produces no native data in the managed-to-native direction: whatever object is passed,
        /// the result is IntPtr.Zero, so only the native-to-managed direction yields content.
        /// </summary>
        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            IntPtr pNativeData = IntPtr.Zero;
            return pNativeData;
        }

        /// <summary>
        /// Reads one native _FILEINFO record in place and builds a new managed FileInfo from it.
        /// The native memory is neither modified nor released here, so the caller still owns it and
        /// frees it through CleanUpFileInfo or CleanUpNativeData.
        /// </summary>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            unsafe
            {
                SDManagedInterfaces.FileInfo fileinfo = null;
                // A zero pointer yields null rather than an empty FileInfo, so callers must
                // null-check the result before using it.
                if (pNativeData == IntPtr.Zero)
                {
                    return null;
                }
                // The pointer is reinterpreted directly as the native layout, so it must point at
                // a real _FILEINFO and not at an array header.
                _FILEINFO* sd_fileinfo = (_FILEINFO*)(pNativeData.ToPointer());

                fileinfo = new SDManagedInterfaces.FileInfo();
                if (fileinfo == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                // The three string pointers are converted independently, and the resulting managed
                // strings are separate objects, so freeing the native strings afterwards leaves
                // this FileInfo intact.
                fileinfo.path = StringMarshaler.NativeToManagedString(sd_fileinfo->path);
                fileinfo.full_path = StringMarshaler.NativeToManagedString(sd_fileinfo->full_path);
                fileinfo.name = StringMarshaler.NativeToManagedString(sd_fileinfo->name);

                // Four native type codes are mapped: 0x01 to file, 0x02 to directory, 0x09 to
                // volume and 0x0A to share. Any other code, for example 0x03, matches no branch
                // and leaves filetype at whatever the FileInfo constructor set.
                if (sd_fileinfo->filetype == 0x01)
                {
                    fileinfo.filetype = M_FileType.M_FILE_TYPE_FILE;
                }
                else if (sd_fileinfo->filetype == 0x02)
                {
                    fileinfo.filetype = M_FileType.M_FILE_TYPE_DIR;
                }
                else if (sd_fileinfo->filetype == 0x09)
                {
                    fileinfo.filetype = M_FileType.M_FILE_TYPE_VOLUME;
                }
                else if (sd_fileinfo->filetype == 0x0A)
                {
                    fileinfo.filetype = M_FileType.M_FILE_TYPE_SHARE;
                }
                return fileinfo;
            }
        }

        /// <summary>
        /// Converts a native _FILEINFO_ARRAY header into a List of FileInfo in native order. A zero
        /// pointer yields null, while a header whose size is 0 yields an empty list, so callers can
        /// tell "no array" apart from "no entries".
        /// </summary>
        public virtual List<SDManagedInterfaces.FileInfo> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            unsafe
            {
                List<SDManagedInterfaces.FileInfo> fileinfo_list = null;
                SDManagedInterfaces.FileInfo fileinfo = null;
                if (nativeObj == IntPtr.Zero)
                {
                    return null;
                }
                fileinfo_list = new List<SDManagedInterfaces.FileInfo>();
                if (fileinfo_list == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                _FILEINFO_ARRAY* sd_fileinfo_arr = (_FILEINFO_ARRAY*)(nativeObj.ToPointer());
                _FILEINFO* sd_fileinfo = (_FILEINFO*)sd_fileinfo_arr->array;

                // Elements are converted through the instance held in the static field, which
                // GetInstance creates on first use.
                ICustomMarshaler marshaler = GetInstance("");

                // Pointer arithmetic advances by whole _FILEINFO records. With size 3, the loop
                // reads array, array+1 and array+2, each sizeof(_FILEINFO) bytes apart, and
                // appends them in that order.
                for (uint count = 0; count < sd_fileinfo_arr->size && sd_fileinfo + count != null; count = count + 1)
                {
                    // Each element address is wrapped in an IntPtr because MarshalNativeToManaged
                    // has the ICustomMarshaler signature.
                    IntPtr fileinfo_ptr = new IntPtr(sd_fileinfo + count);
                    fileinfo = (SDManagedInterfaces.FileInfo)marshaler.MarshalNativeToManaged(fileinfo_ptr);
                    fileinfo_list.Add(fileinfo);
                }
                return fileinfo_list;
            }
        }

        /// <summary>
        /// Releases a whole native _FILEINFO_ARRAY by passing it to
        /// SDMgdAdaptor.FREE_FILEINFO_ARRAY. The pointer must be an array header rather than a
        /// single _FILEINFO, and a zero pointer is ignored.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            unsafe
            {
                if (pNativeData == IntPtr.Zero)
                {
                    return;
                }
                _FILEINFO_ARRAY* fileinfo_arr = (_FILEINFO_ARRAY*)(pNativeData.ToPointer());
                SDMgdAdaptor.FREE_FILEINFO_ARRAY(fileinfo_arr);
            }
        }

        /// <summary>
        /// No managed-side cleanup is performed; the FileInfo objects built here hold only managed
        /// strings and an enum value.
        /// </summary>
        public virtual void CleanUpManagedData(object ManagedObj) { }

        /// <summary>
        /// Frees the three string fields of one native _FILEINFO with FreeCoTaskMem, so those
        /// strings must come from the COM task allocator. The record itself is not freed. Each
        /// pointer is set to zero after release, so a second call on the same record finds only
        /// zero pointers and frees nothing.
        /// </summary>
        public virtual void CleanUpFileInfo(IntPtr nativeObj)
        {
            unsafe
            {
                if (nativeObj == IntPtr.Zero)
                {
                    return;
                }
                _FILEINFO* fileinfo = (_FILEINFO*)(nativeObj.ToPointer());
                if (fileinfo->path != IntPtr.Zero)
                {
                    if (fileinfo->path != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(fileinfo->path);
                        fileinfo->path = IntPtr.Zero;
                    }
                    fileinfo->path = IntPtr.Zero;
                }
                if (fileinfo->full_path != IntPtr.Zero)
                {
                    if (fileinfo->full_path != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(fileinfo->full_path);
                        fileinfo->full_path = IntPtr.Zero;
                    }
                    fileinfo->full_path = IntPtr.Zero;
                }
                if (fileinfo->name != IntPtr.Zero)
                {
                    if (fileinfo->name != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(fileinfo->name);
                        fileinfo->name = IntPtr.Zero;
                    }
                    fileinfo->name = IntPtr.Zero;
                }
            }
        }
        /// <summary>
        /// A return of -1 reports that this marshaler declares no fixed native size.
        /// </summary>
        public virtual int GetNativeDataSize() { return -1; }

        /// <summary>
        /// Creates the single shared instance on the first call and returns it on every call. The
        /// cookie argument is not used, so every caller gets the same object.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new FileInfoMarshaler();
            }
            return marshaler;
        }
    }
}
#endregion

#region VolumeInfoMarshaller

namespace SDManagedAdaptor
{
    //===============Marshaling helper classes==================
    public class VolumeInfoMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Shared instance behind GetInstance, created on first request and also used by the list
        /// conversion.
        /// </summary>
        static VolumeInfoMarshaler marshaler = null;

        /// <summary>
        /// Produces no native data; every input maps to IntPtr.Zero.
        /// </summary>
        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            IntPtr pNativeData = IntPtr.Zero;
            return pNativeData;
        }

        /// <summary>
        /// Builds a managed VolumeInfo from one native _VOLUMEINFO without touching or freeing the
        /// native record. A zero pointer gives null.
        /// </summary>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            unsafe
            {
                SDManagedInterfaces.VolumeInfo volumeinfo = null;
                if (pNativeData == IntPtr.Zero)
                {
                    return null;
                }
                _VOLUMEINFO* sd_volumeinfo = (_VOLUMEINFO*)(pNativeData.ToPointer());

                volumeinfo = new SDManagedInterfaces.VolumeInfo();
                if (volumeinfo == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                volumeinfo.name = StringMarshaler.NativeToManagedString(sd_volumeinfo->name);
                // The native flags are integers: any non-zero value, such as 1 or 0xFF, becomes
                // true, and only 0 becomes false. The same rule applies to the storage-root flag
                // on the next line.
                volumeinfo.bIsItClone = sd_volumeinfo->bIsItClone != 0 ? true : false;
                volumeinfo.bIsItStorageRoot = sd_volumeinfo->bIsItStorageRoot != 0 ? true : false;

                return volumeinfo;
            }
        }

        /// <summary>
        /// Turns a _VOLUMEINFO_ARRAY header into a List of VolumeInfo in native order. A zero
        /// pointer gives null, and size 0 gives an empty list.
        /// </summary>
        public virtual List<SDManagedInterfaces.VolumeInfo> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            unsafe
            {
                List<SDManagedInterfaces.VolumeInfo> volumeinfo_list = null;
                SDManagedInterfaces.VolumeInfo volumeinfo = null;
                if (nativeObj == IntPtr.Zero)
                {
                    return null;
                }
                volumeinfo_list = new List<SDManagedInterfaces.VolumeInfo>();
                if (volumeinfo_list == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                _VOLUMEINFO_ARRAY* sd_volumeinfo_arr = (_VOLUMEINFO_ARRAY*)(nativeObj.ToPointer());
                _VOLUMEINFO* sd_volumeinfo = sd_volumeinfo_arr->array;

                ICustomMarshaler marshaler = GetInstance("");

                // Walks size entries with a stride of one _VOLUMEINFO record; for size 2 it reads
                // array and then array+1.
                for (uint count = 0; count < sd_volumeinfo_arr->size && sd_volumeinfo + count != null; count = count + 1)
                {
                    IntPtr volumeinfo_ptr = new IntPtr(sd_volumeinfo + count);
                    volumeinfo = (SDManagedInterfaces.VolumeInfo)marshaler.MarshalNativeToManaged(volumeinfo_ptr);
                    volumeinfo_list.Add(volumeinfo);
                }
                return volumeinfo_list;
            }
        }

        /// <summary>
        /// Releases the whole array through SDMgdAdaptor.FREE_VOLUMEINFO_ARRAY and ignores a zero
        /// pointer. The argument must be the array header, not a single record.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            unsafe
            {
                if (pNativeData == IntPtr.Zero)
                {
                    return;
                }
                _VOLUMEINFO_ARRAY* volumeinfo_arr = (_VOLUMEINFO_ARRAY*)(pNativeData.ToPointer());
                SDMgdAdaptor.FREE_VOLUMEINFO_ARRAY(volumeinfo_arr);
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj) { }

        /// <summary>
        /// Frees only the name string of one _VOLUMEINFO with FreeCoTaskMem and zeroes it, so a
        /// repeated call frees nothing. The flag fields need no release, and the record itself
        /// stays allocated.
        /// </summary>
        public virtual void CleanUpVolumeInfo(IntPtr nativeObj)
        {
            unsafe
            {
                if (nativeObj == IntPtr.Zero)
                {
                    return;
                }
                _VOLUMEINFO* volumeinfo = (_VOLUMEINFO*)(nativeObj.ToPointer());
                if (volumeinfo->name != IntPtr.Zero)
                {
                    if (volumeinfo->name != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(volumeinfo->name);
                        volumeinfo->name = IntPtr.Zero;
                    }
                    volumeinfo->name = IntPtr.Zero;
                }
            }
        }
        public virtual int GetNativeDataSize() { return -1; }

        /// <summary>
        /// Same lazy singleton pattern as the other marshalers; the cookie is not used.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new VolumeInfoMarshaler();
            }
            return marshaler;
        }
    }
}
#endregion


#region ISCSI_TARGET_MARSHALLER

namespace SDManagedAdaptor
{
    public class ISCSITargetMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Shared instance used by GetInstance and by the list conversion below.
        /// </summary>
        static ISCSITargetMarshaler marshaler = null;

        /// <summary>
        /// Produces no native data; every input maps to IntPtr.Zero.
        /// </summary>
        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            IntPtr pNativeData = IntPtr.Zero;
            return pNativeData;
        }

        /// <summary>
        /// Builds an ISCSITarget by copying the scalar fields directly and delegating the embedded
        /// blocks to other marshalers at fixed byte offsets from the start of the native
        /// _ISCSI_TARGET. These offsets have to match the native layout of _ISCSI_TARGET. If that
        /// struct changes, the offsets must change with it, or the nested reads pick up the wrong
        /// memory.
        /// </summary>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            unsafe
            {
                SDManagedInterfaces.ISCSITarget iscsi_target = null;
                if (pNativeData == IntPtr.Zero)
                {
                    return null;
                }
                _ISCSI_TARGET* sd_iscsi_target =
                    (_ISCSI_TARGET*)(pNativeData.ToPointer());

                iscsi_target = new SDManagedInterfaces.ISCSITarget();
                if (iscsi_target == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                // Both helper singletons are fetched once per call, and the auth helper is reused
                // for both authentication blocks.
                AuthParamsMarshaler authParamMarshalHelper =
                    (AuthParamsMarshaler)AuthParamsMarshaler.GetInstance("");

                IscsiPortalMarshaller iscsiPortalMashalHelper =
                    (IscsiPortalMarshaller)IscsiPortalMarshaller.GetInstance("");

                iscsi_target.szNodeName =
                    StringMarshaler.NativeToManagedString(sd_iscsi_target->szNodeName);
                iscsi_target.infoSpecifiedFlags = sd_iscsi_target->infoSpecifiedFlags;
                iscsi_target.LUNCount = sd_iscsi_target->LUNCount;

                // The block starting at byte offset 20 is read as the inbound authentication
                // parameters.
                IntPtr auth_ptr1 = new IntPtr((byte*)sd_iscsi_target + 20);
                iscsi_target.inboundAuth = (AuthParams)authParamMarshalHelper.MarshalNativeToManaged(auth_ptr1);

                // The block starting at byte offset 8 is read as the outbound authentication
                // parameters. The two reads are independent of each other, so their order does not
                // affect the result.
                IntPtr auth_ptr2 = new IntPtr((byte*)sd_iscsi_target + 8);
                iscsi_target.outboundAuth = (AuthParams)authParamMarshalHelper.MarshalNativeToManaged(auth_ptr2);

                // Offset 36 is treated as an embedded portal array header (a size plus an element
                // pointer). For that reason the portal marshaler's list method is called instead
                // of its single-item method, and portals ends up as a List.
                IntPtr portal_list_ptr = new IntPtr((byte*)sd_iscsi_target + 36);
                iscsi_target.portals = iscsiPortalMashalHelper.MarshalNativeToManagedList(portal_list_ptr);

                return iscsi_target;
            }
        }

        /// <summary>
        /// Converts an _ISCSI_TARGET_ARRAY header into a list. Each element goes through
        /// MarshalNativeToManaged, so every target also carries its two auth blocks and its portal
        /// list.
        /// </summary>
        public virtual List<SDManagedInterfaces.ISCSITarget> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            unsafe
            {
                List<SDManagedInterfaces.ISCSITarget> iscsi_target_list = null;
                SDManagedInterfaces.ISCSITarget iscsi_target = null;
                if (nativeObj == IntPtr.Zero)
                {
                    return null;
                }
                iscsi_target_list = new List<SDManagedInterfaces.ISCSITarget>();
                if (iscsi_target_list == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                _ISCSI_TARGET_ARRAY* sd_iscsi_target_arr =
                    (_ISCSI_TARGET_ARRAY*)(nativeObj.ToPointer());
                _ISCSI_TARGET* sd_iscsi_target = sd_iscsi_target_arr->array;

                ICustomMarshaler marshaler = GetInstance("");

                // Advances one whole _ISCSI_TARGET record per step, up to the header's size.
                for (uint count = 0; count < sd_iscsi_target_arr->size && sd_iscsi_target + count != null;
                        count = count + 1)
                {
                    IntPtr iscsi_target_ptr = new IntPtr(sd_iscsi_target + count);
                    iscsi_target = (SDManagedInterfaces.ISCSITarget)marshaler.MarshalNativeToManaged(iscsi_target_ptr);
                    iscsi_target_list.Add(iscsi_target);
                }
                return iscsi_target_list;
            }
        }

        /// <summary>
        /// Release of the whole array is delegated to the SDMgdAdaptor.CleanUp overload for
        /// _ISCSI_TARGET_ARRAY. Nothing in this class frees the nested portal or auth memory
        /// separately.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            unsafe
            {
                if (pNativeData == IntPtr.Zero)
                {
                    return;
                }
                _ISCSI_TARGET_ARRAY* iscsi_target_arr = (_ISCSI_TARGET_ARRAY*)(pNativeData.ToPointer());
                SDMgdAdaptor.CleanUp(iscsi_target_arr);
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj) { }

        public virtual int GetNativeDataSize() { return -1; }

        /// <summary>
        /// Lazily creates and returns the shared instance; the cookie is not used.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new ISCSITargetMarshaler();
            }
            return marshaler;
        }
    }
}

#endregion

#region AuthParamsMarshaller

namespace SDManagedAdaptor
{
    public class AuthParamsMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Shared instance returned by GetInstance, also fetched by ISCSITargetMarshaler for its
        /// two auth blocks.
        /// </summary>
        static AuthParamsMarshaler marshaler = null;

        /// <summary>
        /// Allocates a 12-byte native _AUTH_PARAMS block with the COM task allocator and fills it
        /// from a managed AuthParams. The caller owns the returned block and the strings it points
        /// to, and releases them through CleanUpNativeData. A null input returns IntPtr.Zero
        /// without allocating anything.
        /// </summary>
        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            unsafe
            {
                SDManagedInterfaces.AuthParams auth = null;
                _AUTH_PARAMS* sd_authparams;
                if (managedObj == null)
                {
                    return IntPtr.Zero;
                }
                auth = (SDManagedInterfaces.AuthParams)managedObj;
                // The fixed size 12 has to equal the native size of _AUTH_PARAMS, because the loop
                // below clears exactly 12 bytes and the field writes assume that layout.
                sd_authparams = (_AUTH_PARAMS*)Marshal.AllocCoTaskMem(12);
                if (sd_authparams == null)
                {
                    throw (new Exception("Could not allocate memory"));
                }

                // Zero-filling first means any string pointer left unset (a null chap, userName or
                // password) reads as zero natively. It also means the type field stays 0 for an
                // authType other than NONE or CHAP.
                for (int index = 0; index < 12; index++)
                {
                    ((byte*)sd_authparams)[index] = 0;
                }

                //write to IntPtr
                if (auth.authType == M_EAuthType.M_ISCSI_AUTH_TYPE_NONE)
                {
                    // Managed NONE maps to 0 and CHAP maps to 1, the same codes that
                    // MarshalNativeToManaged tests when reading back.
                    sd_authparams->type = 0;
                }
                else if (auth.authType == M_EAuthType.M_ISCSI_AUTH_TYPE_CHAP)
                {
                    sd_authparams->type = 1;
                }

                // Credentials are copied whenever chap is present, even when authType is NONE.
                // Each non-null string becomes a separately allocated native string owned by the
                // returned block.
                if (auth.chap != null)
                {
                    if (auth.chap.password != null)
                    {
                        sd_authparams->chap.password =
                            StringMarshaler.ManagedToNativeComString(auth.chap.password);
                    }

                    if (auth.chap.userName != null)
                    {
                        sd_authparams->chap.userName =
                            StringMarshaler.ManagedToNativeComString(auth.chap.userName);
                    }
                }

                return (IntPtr)sd_authparams;
            }
        }

        /// <summary>
        /// Reverses MarshalManagedToNative: type 1 becomes CHAP with its strings copied, and any
        /// other value becomes NONE with the native strings ignored. For example, a managed CHAP
        /// with a user and password becomes type 1 with both pointers set, and reads back as CHAP
        /// with both strings.
        /// </summary>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            unsafe
            {
                SDManagedInterfaces.AuthParams auth = null;
                if (pNativeData == IntPtr.Zero)
                {
                    return null;
                }
                _AUTH_PARAMS* sd_authparams = (_AUTH_PARAMS*)(pNativeData.ToPointer());

                auth = new SDManagedInterfaces.AuthParams();
                if (auth == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                if (sd_authparams->type == 1)
                {
                    auth.authType = M_EAuthType.M_ISCSI_AUTH_TYPE_CHAP;
                    // A zero string pointer is skipped, so the matching managed field keeps
                    // whatever value it already had.
                    if (sd_authparams->chap.userName != IntPtr.Zero)
                    {
                        auth.chap.userName =
                            StringMarshaler.NativeToManagedString(sd_authparams->chap.userName);
                    }
                    if (sd_authparams->chap.password != IntPtr.Zero)
                    {
                        auth.chap.password =
                            StringMarshaler.NativeToManagedString(sd_authparams->chap.password);
                    }
                }
                else
                {
                    auth.authType = M_EAuthType.M_ISCSI_AUTH_TYPE_NONE;
                }
                return auth;
            }
        }

        /// <summary>
        /// Hands the block to the SDMgdAdaptor.CleanUp overload for a single _AUTH_PARAMS, which
        /// pairs with blocks returned by MarshalManagedToNative.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            unsafe
            {
                _AUTH_PARAMS* sd_authparams = (_AUTH_PARAMS*)(pNativeData.ToPointer());
                SDMgdAdaptor.CleanUp(sd_authparams);
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj) { }

        public virtual int GetNativeDataSize() { return -1; }

        /// <summary>
        /// Lazily creates and returns the shared instance; the cookie is not used.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new AuthParamsMarshaler();
            }
            return marshaler;
        }
    }
}

#endregion

namespace SDManagedAdaptor
{
    #region ConnectedISCITarget
    public partial class SDConnectedISCITargetMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Shared instance returned by GetInstance and used by the list conversion.
        /// </summary>
        static SDConnectedISCITargetMarshaler marshaler = null;

        /// <summary>
        /// Builds a connected target from one native _SD_CONNECTED_ISCSI_TARGET, then hands its
        /// embedded session array to SDConnectedISCISessionMarshaler. That marshaler in turn
        /// reaches connections and portals, so one call builds the whole tree under this target.
        /// </summary>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            unsafe
            {
                SDManagedInterfaces.SDConnectedISCITarget sd_iscsi = null;
                if (pNativeData == IntPtr.Zero)
                {
                    return null;
                }
                _SD_CONNECTED_ISCSI_TARGET* sd_connect =
                    (_SD_CONNECTED_ISCSI_TARGET*)(pNativeData.ToPointer());

                sd_iscsi = new SDManagedInterfaces.SDConnectedISCITarget();
                if (sd_iscsi == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                SDConnectedISCISessionMarshaler sessionMarshal =
                (SDConnectedISCISessionMarshaler)SDConnectedISCISessionMarshaler.GetInstance("");
                // Flags are copied as they are. Unlike the session marshaler, this method reads
                // the name, LUN count and sessions regardless of which flag bits are set.
                sd_iscsi.info_specified_flags = sd_connect->info_specified_flags;

                sd_iscsi.name = StringMarshaler.NativeToManagedString(sd_connect->name);

                sd_iscsi.number_of_luns = sd_connect->number_of_luns;

                // Byte offset 12 is read as an embedded session array header. The offset has to
                // track the native layout of _SD_CONNECTED_ISCSI_TARGET.
                IntPtr session_ptr = new IntPtr((byte*)sd_connect + 12);


                sd_iscsi.sessions = sessionMarshal.MarshalNativeToManagedList(session_ptr);

                return sd_iscsi;
            }
        }

        /// <summary>
        /// Converts a connected-target array header into a list in native order. A zero pointer
        /// gives null, and size 0 gives an empty list.
        /// </summary>
        public virtual List<SDManagedInterfaces.SDConnectedISCITarget> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            unsafe
            {
                List<SDManagedInterfaces.SDConnectedISCITarget> sd_iscsi_target_list = null;
                SDManagedInterfaces.SDConnectedISCITarget sd_iscsi = null;
                if (nativeObj == IntPtr.Zero)
                {
                    return null;
                }
                sd_iscsi_target_list = new List<SDManagedInterfaces.SDConnectedISCITarget>();
                if (sd_iscsi_target_list == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                _SD_CONNECTED_ISCSI_TARGET_ARRAY* sd_arr = (_SD_CONNECTED_ISCSI_TARGET_ARRAY*)(nativeObj.ToPointer());
                _SD_CONNECTED_ISCSI_TARGET* target = sd_arr->array;

                ICustomMarshaler marshaler = GetInstance("");

                // Advances one _SD_CONNECTED_ISCSI_TARGET record per step, so with size 2 it reads
                // target and then target+1.
                for (uint count = 0; count < sd_arr->size && target + count != null; count = count + 1)
                {
                    IntPtr target_ptr = new IntPtr(target + count);
                    sd_iscsi = (SDManagedInterfaces.SDConnectedISCITarget)marshaler.MarshalNativeToManaged(target_ptr);
                    sd_iscsi_target_list.Add(sd_iscsi);
                }
                return sd_iscsi_target_list;
            }
        }

        /// <summary>
        /// Releases the whole array via the SDMgdAdaptor.CleanUp overload for the connected target
        /// array and ignores a zero pointer.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            unsafe
            {
                if (pNativeData == IntPtr.Zero)
                {
                    return;
                }
                _SD_CONNECTED_ISCSI_TARGET_ARRAY* sd_arr = (_SD_CONNECTED_ISCSI_TARGET_ARRAY*)(pNativeData.ToPointer());
                SDMgdAdaptor.CleanUp(sd_arr);
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj) { }

        public virtual int GetNativeDataSize() { return -1; }

        /// <summary>
        /// Lazily creates and returns the shared instance; the cookie is not used.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SDConnectedISCITargetMarshaler();
            }
            return marshaler;
        }
    }
    #endregion

    #region SDISCSISession
    public partial class SDConnectedISCISessionMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Shared instance, also fetched by SDConnectedISCITargetMarshaler for each target's
        /// sessions.
        /// </summary>
        static SDConnectedISCISessionMarshaler marshaler = null;

        /// <summary>
        /// Reads one _SD_ISCSI_SESSION and uses info_specified_flags to decide which optional parts
        /// are read: bit 0x01 gates session_id, 0x04 gates the adapter and 0x08 gates the
        /// connections. With flags 0x0D (0x01|0x04|0x08) all three are filled. With flags 0x04 only
        /// the adapter is assigned here. The initiator name is converted unconditionally.
        /// </summary>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            unsafe
            {
                SDManagedInterfaces.SDISCSISession session = null;
                if (pNativeData == IntPtr.Zero)
                {
                    return null;
                }
                _SD_ISCSI_SESSION* sd_session =
                    (_SD_ISCSI_SESSION*)(pNativeData.ToPointer());

                session = new SDManagedInterfaces.SDISCSISession();
                if (session == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                // Both helper singletons are fetched up front, even when the flags later skip
                // their use.
                SDMsftIscsiAdapterMarshaller adaptor =
                    (SDMsftIscsiAdapterMarshaller)SDMsftIscsiAdapterMarshaller.GetInstance("");
                SDISCSIConnectionMarshaler connectionMarshal =
                    (SDISCSIConnectionMarshaler)SDISCSIConnectionMarshaler.GetInstance("");

                session.info_specified_flags = sd_session->info_specified_flags;

                // session_id is assigned only when bit 0x01 is set, so a session without that bit
                // does not get an ID from this method.
                if ((sd_session->info_specified_flags & 0x01) == 0x01)
                {
                    session.session_id = new SDManagedInterfaces.SDISCSISessionID();
                    session.session_id.adapter_specific = sd_session->session_id.adapter_specific;
                    session.session_id.adapter_unique = sd_session->session_id.adapter_unique;
                }

                session.initiator_name = StringMarshaler.NativeToManagedString(sd_session->initiator_name);

                if ((sd_session->info_specified_flags & 0x04) == 0x04)
                {
                    // Offset 32 holds the adapter struct inline and is read with the single-item
                    // adapter marshaler.
                    IntPtr adapter_ptr = new IntPtr((byte*)sd_session + 32);
                    session.adapter = (SDManagedInterfaces.SDMsftIscsiAdapter)adaptor.MarshalNativeToManaged(adapter_ptr);
                }

                if ((sd_session->info_specified_flags & 0x08) == 0x08)
                {
                    // Offset 56 holds an embedded connection array header, so the list method is
                    // used and connections becomes a List.
                    IntPtr connection_ptr = new IntPtr((byte*)sd_session + 56);
                    session.connections = connectionMarshal.MarshalNativeToManagedList(connection_ptr);
                }

                return session;
            }
        }

        /// <summary>
        /// Converts an _SD_ISCSI_SESSION_ARRAY header into a list, applying the flag rules above to
        /// each session.
        /// </summary>
        public virtual List<SDManagedInterfaces.SDISCSISession> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            unsafe
            {
                List<SDManagedInterfaces.SDISCSISession> sd_session_list = null;
                SDManagedInterfaces.SDISCSISession sd_session = null;
                if (nativeObj == IntPtr.Zero)
                {
                    return null;
                }
                sd_session_list = new List<SDManagedInterfaces.SDISCSISession>();
                if (sd_session_list == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                _SD_ISCSI_SESSION_ARRAY* sd_arr = (_SD_ISCSI_SESSION_ARRAY*)(nativeObj.ToPointer());
                _SD_ISCSI_SESSION* session = (_SD_ISCSI_SESSION*)(sd_arr->array);

                ICustomMarshaler marshaler = GetInstance("");

                // Advances one _SD_ISCSI_SESSION record per step, up to the header's size.
                for (uint count = 0; count < sd_arr->size && session + count != null; count = count + 1)
                {
                    IntPtr session_ptr = new IntPtr(session + count);
                    sd_session = (SDManagedInterfaces.SDISCSISession)marshaler.MarshalNativeToManaged(session_ptr);
                    sd_session_list.Add(sd_session);
                }
                return sd_session_list;
            }
        }

        /// <summary>
        /// Treats the pointer as one _SD_ISCSI_SESSION rather than an array, and passes it to the
        /// matching SDMgdAdaptor.CleanUp overload. A zero pointer is ignored.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            unsafe
            {
                if (pNativeData == IntPtr.Zero)
                {
                    return;
                }
                _SD_ISCSI_SESSION* sd_session = (_SD_ISCSI_SESSION*)(pNativeData.ToPointer());
                SDMgdAdaptor.CleanUp(sd_session);
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj) { }

        public virtual int GetNativeDataSize() { return -1; }

        /// <summary>
        /// Lazily creates and returns the shared instance; the cookie is not used.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SDConnectedISCISessionMarshaler();
            }
            return marshaler;
        }
    }
    #endregion

    #region SDISCSIConnection
    public class SDISCSIConnectionMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Shared instance, also fetched by the session marshaler for each session's connection
        /// list.
        /// </summary>
        static SDISCSIConnectionMarshaler marshaler = null;

        /// <summary>
        /// Packs a managed List of SDISCSIConnection into one contiguous native array of 88-byte
        /// _SD_ISCSI_CONNECTION records, allocated with the COM task allocator. Only the element
        /// block is returned, with no array header or count, so the caller must keep track of how
        /// many elements it holds. A null input returns IntPtr.Zero.
        /// </summary>
        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            unsafe
            {
                List<SDManagedInterfaces.SDISCSIConnection> connections = null;
                _SD_ISCSI_CONNECTION* sd_connection;
                if (managedObj == null)
                {
                    return IntPtr.Zero;
                }
                connections =
                    (List<SDManagedInterfaces.SDISCSIConnection>)managedObj;
                // For example, 3 connections allocate 3 × 88 = 264 bytes, and the loop below
                // clears all 264. The 88 has to equal the native record size for
                // sd_connection[count] to land on the right record.
                sd_connection = (_SD_ISCSI_CONNECTION*)Marshal.AllocCoTaskMem(connections.Count * 88);
                if (sd_connection == null)
                {
                    throw (new Exception("Could not allocate memory"));
                }

                // Zeroing means any field skipped below, because its managed source is null, reads
                // as zero natively, including string pointers.
                for (int index = 0; index < connections.Count * 88; index++)
                {
                    ((byte*)sd_connection)[index] = 0;
                }
                //write to IntPtr
                IscsiPortalMarshaller iscsiPortalMashalHelper =
                   (IscsiPortalMarshaller)IscsiPortalMarshaller.GetInstance("");

                for (int count = 0; count < connections.Count; count++)
                {
                    // Flags are copied verbatim, and the fields written below do not depend on
                    // them.
                    sd_connection[count].info_specified_flags = connections[count].info_specified_flags;

                    if (connections[count].connection_id != null)
                    {
                        sd_connection[count].connection_id.adapter_unique = connections[count].connection_id.adapter_unique;
                        sd_connection[count].connection_id.adapter_specific = connections[count].connection_id.adapter_specific;
                    }
                    // Only the first two CID bytes are copied. A shorter managed CID throws
                    // IndexOutOfRangeException, and any extra bytes are ignored.
                    if (connections[count].CID != null)
                    {
                        sd_connection[count].CID[0] = connections[count].CID[0];
                        sd_connection[count].CID[1] = connections[count].CID[1];
                    }
                    if (connections[count].initiator_portal != null)
                    {
                        // id and IPAddress are cast to UInt32, and IPPort is cast to uint.
                        // strIPAddress becomes newly allocated native memory referenced from the
                        // returned block.
                        sd_connection[count].initiator_portal.id =
                            (UInt32)connections[count].initiator_portal.id;
                        sd_connection[count].initiator_portal.IPAddress =
                            (UInt32)connections[count].initiator_portal.IPAddress;
                        sd_connection[count].initiator_portal.strIPAddress =
                            StringMarshaler.ManagedToNativeComString(connections[count].initiator_portal.strIPAddress);
                        sd_connection[count].initiator_portal.IPPort =
                            (uint)connections[count].initiator_portal.IPPort;
                        sd_connection[count].initiator_portal.tagID =
                            connections[count].initiator_portal.tagID;
                        sd_connection[count].initiator_portal.infoSpecifiedFlags =
                            connections[count].initiator_portal.infoSpecifiedFlags;
                    }
                    // The target portal is filled field by field in the same way as the initiator
                    // portal.
                    if (connections[count].target_portal != null)
                    {
                        sd_connection[count].target_portal.id =
                            (UInt32)connections[count].target_portal.id;
                        sd_connection[count].target_portal.IPAddress =
                            (UInt32)connections[count].target_portal.IPAddress;
                        sd_connection[count].target_portal.strIPAddress =
                            StringMarshaler.ManagedToNativeComString(connections[count].target_portal.strIPAddress);
                        sd_connection[count].target_portal.IPPort =
                            (uint)connections[count].target_portal.IPPort;
                        sd_connection[count].target_portal.tagID =
                            connections[count].target_portal.tagID;
                        sd_connection[count].target_portal.infoSpecifiedFlags =
                            connections[count].target_portal.infoSpecifiedFlags;
                    }
                }

                return (IntPtr)sd_connection;
            }
        }

        /// <summary>
        /// Reads one _SD_ISCSI_CONNECTION. connection_id and CID are always created and copied
        /// regardless of the flag bits, and both portals are read from fixed offsets.
        /// </summary>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            unsafe
            {
                SDManagedInterfaces.SDISCSIConnection sd_connection = null;
                if (pNativeData == IntPtr.Zero)
                {
                    return null;
                }
                _SD_ISCSI_CONNECTION* sd_connect = (_SD_ISCSI_CONNECTION*)(pNativeData.ToPointer());

                sd_connection = new SDManagedInterfaces.SDISCSIConnection();
                if (sd_connection == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                IscsiPortalMarshaller iscsiPortalMashalHelper =
                   (IscsiPortalMarshaller)IscsiPortalMarshaller.GetInstance("");

                sd_connection.info_specified_flags = sd_connect->info_specified_flags;

                sd_connection.connection_id = new SDManagedInterfaces.SDISCSISessionID();
                sd_connection.connection_id.adapter_specific = sd_connect->connection_id.adapter_specific;
                sd_connection.connection_id.adapter_unique = sd_connect->connection_id.adapter_unique;

                // CID is exactly two bytes, matching what MarshalManagedToNative writes.
                sd_connection.CID = new byte[2];
                sd_connection.CID[0] = sd_connect->CID[0];
                sd_connection.CID[1] = sd_connect->CID[1];

                // Offset 28 holds the initiator portal inline and is read with the single-item
                // portal marshaler.
                IntPtr initiator_portal_ptr = new IntPtr((byte*)sd_connect + 28);
                sd_connection.initiator_portal =
                    (SDManagedInterfaces.IscsiPortal)iscsiPortalMashalHelper.MarshalNativeToManaged(initiator_portal_ptr);

                // Offset 56 holds the target portal inline and is read the same way.
                IntPtr target_portal_ptr = new IntPtr((byte*)sd_connect + 56);
                sd_connection.target_portal =
                    (SDManagedInterfaces.IscsiPortal)iscsiPortalMashalHelper.MarshalNativeToManaged(target_portal_ptr);
                return sd_connection;
            }
        }

        /// <summary>
        /// Converts an _SD_ISCSI_CONNECTION_ARRAY header into a list in native order. A zero
        /// pointer gives null, and size 0 gives an empty list.
        /// </summary>
        public virtual List<SDManagedInterfaces.SDISCSIConnection> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            unsafe
            {
                List<SDManagedInterfaces.SDISCSIConnection> sd_connect_list = null;
                SDManagedInterfaces.SDISCSIConnection sd_connect = null;
                if (nativeObj == IntPtr.Zero)
                {
                    return null;
                }
                sd_connect_list = new List<SDManagedInterfaces.SDISCSIConnection>();
                if (sd_connect_list == null)
                {
                    throw (new System.Exception("Could not allocate memory"));
                }

                _SD_ISCSI_CONNECTION_ARRAY* sd_conn_arr = (_SD_ISCSI_CONNECTION_ARRAY*)(nativeObj.ToPointer());
                _SD_ISCSI_CONNECTION* sd_conn = (_SD_ISCSI_CONNECTION*)(sd_conn_arr->array);

                ICustomMarshaler marshaler = GetInstance("");

                // Advances one _SD_ISCSI_CONNECTION record per step; with size 2 it reads sd_conn
                // and then sd_conn+1.
                for (uint count = 0; count < sd_conn_arr->size && sd_conn + count != null; count = count + 1)
                {
                    IntPtr conn_ptr = new IntPtr(sd_conn + count);
                    sd_connect = (SDManagedInterfaces.SDISCSIConnection)marshaler.MarshalNativeToManaged(conn_ptr);
                    sd_connect_list.Add(sd_connect);
                }
                return sd_connect_list;
            }
        }

        /// <summary>
        /// Releases through the SDMgdAdaptor.CleanUp overload for a connection array header. That
        /// is a header, not the bare element block that MarshalManagedToNative returns. A zero
        /// pointer is ignored.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            unsafe
            {
                if (pNativeData == IntPtr.Zero)
                {
                    return;
                }
                _SD_ISCSI_CONNECTION_ARRAY* sd_conn_arr = (_SD_ISCSI_CONNECTION_ARRAY*)(pNativeData.ToPointer());
                SDMgdAdaptor.CleanUp(sd_conn_arr);
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj) { }

        public virtual int GetNativeDataSize() { return -1; }

        /// <summary>
        /// Lazily creates and returns the shared instance; the cookie is not used.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SDISCSIConnectionMarshaler();
            }
            return marshaler;
        }
    }
}
#endregion
