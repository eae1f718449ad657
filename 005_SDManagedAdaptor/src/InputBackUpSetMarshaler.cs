/*
 * Copies a managed InputBackupSet into CoTaskMem-allocated native memory for an unmanaged call,
 * then frees it again afterwards. MarshalManagedToNative builds a zeroed element array and a
 * zeroed set header pointing at it, converting each element's two strings to COM strings.
 * CleanUpNativeData walks the same count, calling CleanUpBackUpSetElement on each entry before
 * freeing the array and the header. The native-to-managed direction returns null, so data only
 * flows into native code.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;
using SDAPIInterface;
using System.Runtime.CompilerServices;

namespace SDManagedAdaptor
{
    /// <summary>
    /// Marshals a backup set to native memory. The element array is wrapped in an enclosing
    /// _INPUT_BACKUP_SET, which cleanup expects.
    /// </summary>
    public class InputBackUpSetMarshaler : ICustomMarshaler
    {
        private static InputBackUpSetMarshaler marshaler = null;

        public unsafe virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            _INPUT_BACKUP_SET_ELEM* native;
            // The header stays null unless there is at least one element, so an empty element list
            // returns IntPtr.Zero and allocates nothing.
            _INPUT_BACKUP_SET* pset = (_INPUT_BACKUP_SET*)0;
            int i;
            InputBackupSet input = null;
            if (managedObj == null)
            {
                return IntPtr.Zero;
            }

            input = (InputBackupSet)managedObj;
            native = (_INPUT_BACKUP_SET_ELEM*)0;


            if (input.InputBackupSetElem.Count != 0)
            {
                // For example, with 3 elements the array takes 3 * sizeof(_INPUT_BACKUP_SET_ELEM)
                // bytes, and the header's count ends at 3.
                native = (_INPUT_BACKUP_SET_ELEM*)Module1.CoTaskMemAlloc((uint)(input.InputBackupSetElem.Count * sizeof(_INPUT_BACKUP_SET_ELEM)));
                // Both blocks are zeroed, so unfilled string pointers read as 0 and the count
                // starts at 0 before the loop adds to it.
                Module1.memset(native, 0, (uint)(input.InputBackupSetElem.Count * sizeof(_INPUT_BACKUP_SET_ELEM)));
                pset = (_INPUT_BACKUP_SET*)Module1.CoTaskMemAlloc((uint)sizeof(_INPUT_BACKUP_SET));
                Module1.memset(pset, 0, (uint)sizeof(_INPUT_BACKUP_SET));
                *(_INPUT_BACKUP_SET_ELEM**)&pset->backup_set_elds = native;
                i = 0;
                while (i < input.InputBackupSetElem.Count)
                {
                    native[i].LUNIdentification = StringMarshaler.ManagedToNativeComString(input.InputBackupSetElem[i].LUNIdentification);
                    native[i].SourceSnapshot = StringMarshaler.ManagedToNativeComString(input.InputBackupSetElem[i].SourceSnapshot);
                    // The count rises once per element converted, so it equals the number of
                    // entries that cleanup must visit.
                    pset->backup_set_elds_count++;
                    i++;
                }
            }
            return (IntPtr)pset;
        }

        /// <summary>
        /// Returns null for any input; no native-to-managed conversion is done.
        /// </summary>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
             
            return null;
        }
        /// <summary>
        /// Frees every element's strings, then the element array, then clears the head of the set
        /// and frees the set.
        /// Elements come first because their pointers live in the array being freed.
        /// </summary>
        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            _INPUT_BACKUP_SET* pinput;
            
            uint i;
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }

            InputBackUpSetMarshaler marshaler;
            pinput = (_INPUT_BACKUP_SET*)pNativeData.ToPointer();
            // Fetches the shared instance to reach CleanUpBackUpSetElement for each entry.
            marshaler = (InputBackUpSetMarshaler)InputBackUpSetMarshaler.GetInstance("");
            // A zero count skips both the element loop and the array free; only the header is
            // released.
            if (pinput->backup_set_elds_count != 0)
            {
                i = 0;
                while (i < pinput->backup_set_elds_count)
                {
                    // Entry i is found at backup_set_elds plus i * sizeof(_INPUT_BACKUP_SET_ELEM).
                    IntPtr ptr = new IntPtr((pinput->backup_set_elds) + (i * sizeof(_INPUT_BACKUP_SET_ELEM)));
                    marshaler.CleanUpBackUpSetElement(ptr);
                    i++;
                }
                if (pinput->backup_set_elds != 0)
                {
                    Module1.CoTaskMemFree(pinput->backup_set_elds);
                    pinput->backup_set_elds = 0;
                }
                pinput->backup_set_elds = 0;
            }

            Module1.memset(pinput, 0, 4U);
            Module1.CoTaskMemFree(pinput);
        }
        public virtual void CleanUpManagedData(object ManagedObj)
        {

        }

        /// <summary>
        /// Frees LUNIdentification and SourceSnapshot if set and writes 0 back to each, so a
        /// repeated call on the same entry never frees a string twice.
        /// </summary>
        public unsafe virtual void CleanUpBackUpSetElement(IntPtr nativeObj)
        {
            if (nativeObj == IntPtr.Zero)
            {
                return;
            }
            _INPUT_BACKUP_SET_ELEM* front = (_INPUT_BACKUP_SET_ELEM*)nativeObj.ToPointer();
            if (front->LUNIdentification != 0)
            {
                if (front->LUNIdentification != 0)
                {
                    Module1.CoTaskMemFree(front->LUNIdentification);
                    front->LUNIdentification = 0;
                }
                front->LUNIdentification = 0;
            }
            if (front->SourceSnapshot != 0)
            {
                if (front->SourceSnapshot != 0)
                {
                    Module1.CoTaskMemFree(front->SourceSnapshot);
                    front->SourceSnapshot = 0;
                }
                front->SourceSnapshot = 0;
            }
            Module1.memset(front, 0, 4U);
        }
        public virtual int GetNativeDataSize()
        {
            int iData;
            iData = -1;
            return iData;
        }

        /// <summary>
        /// Creates the instance once and returns it on later calls; the cookie is not read.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new InputBackUpSetMarshaler();
            }
            return marshaler;
        }
    }
}
