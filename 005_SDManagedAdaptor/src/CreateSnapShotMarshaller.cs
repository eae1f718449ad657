/*
 * Serves as the custom marshaler for snapshot-creation input, and GetInstance hands out one shared
 * instance of it. Its native cleanup treats the pointer as a _SNAPSHOT_DRIVE_INPUT and passes it
 * to Module1.CleanUpSnapshotDriveInput. The native-to-managed direction shown here returns null,
 * and GetNativeDataSize reports -1.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    public partial class CreateSnapShotMarshaller : ICustomMarshaler
    {
        private static CreateSnapShotMarshaller marshaler = null;
        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        { 
            SnapSVCStat3 managed = null;

            return managed;
        }

        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
            _SNAPSHOT_DRIVE_INPUT* pTempStruct = (_SNAPSHOT_DRIVE_INPUT*)pNativeData.ToPointer();
            Module1.CleanUpSnapshotDriveInput(pTempStruct);
        }
        public virtual void CleanUpManagedData(object ManagedObj)
        {

        }
        public virtual int GetNativeDataSize()
        {
            int iData;
            iData = -1;
            return iData;
        }

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards; the cookie
        /// is ignored.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new CreateSnapShotMarshaller();
            }
            return marshaler;
        }
    }
}
