/*
 * Converts a native _tagDPPolicyInfo record into a managed DatasetPolicyInfo1. The result holds
 * the policy name, description and two flags, plus one array of connections between policy nodes
 * and one array of nodes. Compared with the unnumbered policy marshaler, it also copies backup
 * schedule data per connection and retention counts and durations per node. Native-bound values
 * pass through as pointers, cleanup zeroes the native record, and one lazily built instance is
 * shared.
 */
using System;
using System.Runtime.InteropServices;
using SDAPIWCFInterfaces;
using DatasetsNative;

namespace SDManagedAdaptor
{
    // DPPolicyInfo1Marshaller implementation
    public class DPPolicyInfo1Marshaller : ICustomMarshaler
    {
        /// <summary>
        /// Creates the instance on the first call; every later call returns the same object.
        /// </summary>
        public static DPPolicyInfo1Marshaller GetInstance()
        {
            if ( null == marshaler )
                marshaler = new DPPolicyInfo1Marshaller(); 
            return marshaler;
        }

        public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            if ( null == managedObj )
                return IntPtr.Zero;
            // Unboxing cast: a non-null argument must be a boxed IntPtr.
            return ( IntPtr )managedObj;
        }

        /// <summary>
        /// A zero pointer yields null. Otherwise scalar fields are copied first, then the two
        /// native collections are walked by index into managed arrays.
        /// </summary>
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if ( IntPtr.Zero == pNativeData )
                return null;
            unsafe
            {
                DatasetsNative._tagDPPolicyInfo* pNative = (DatasetsNative._tagDPPolicyInfo*)pNativeData.ToPointer();
                DatasetPolicyInfo1 policyInfo = new DatasetPolicyInfo1();
                if ( null == policyInfo )
                    throw new Exception("Could not allocate memory");
            
                policyInfo.PolicyName = StringMarshaler.NativeToManagedString(&pNative->policyName);
                policyInfo.Description = StringMarshaler.NativeToManagedString(&pNative->description);
                // The Specified flags are set to true so both booleans count as present.
                policyInfo.IsNDLRCompatibleSpecified = true;
                // Any nonzero native value maps to true, e.g. isNDLRCompatible 2 gives true and 0
                // gives false.
                policyInfo.IsNDLRCompatible = pNative->isNDLRCompatible == 0 ? false : true;
                policyInfo.IsModifiableSpecified = true;
                policyInfo.IsModifiable = pNative->isModifiable == 0 ? false : true;
                
                uint i;
                // Both arrays are sized from the native collection counts, so a policy with no
                // connections or nodes gets empty arrays, not null.
                PolicyConnectionInfo1[] policyConnectionInfo1Array = new PolicyConnectionInfo1[pNative->policyConnections.size()];
                PolicyNodeInfo1[] policyNodeInfo1Array = new PolicyNodeInfo1[pNative->policyNodes.size()];
                for(i = 0; i < pNative->policyConnections.size(); i++)
                {
                    PolicyConnectionInfo1 policyConnectionInfo1Obj = new PolicyConnectionInfo1();

                    // Node names and the schedule name go through StringMarshaler; the node ids
                    // and the schedule id are copied as plain values.
                    policyConnectionInfo1Obj.FromNodeName = StringMarshaler.NativeToManagedString(&pNative->policyConnections[i].fromNodeName);
                    policyConnectionInfo1Obj.FromNodeId = pNative->policyConnections[i].fromNodeId;
                    policyConnectionInfo1Obj.ToNodeName = StringMarshaler.NativeToManagedString(&pNative->policyConnections[i].toNodeName);
                    policyConnectionInfo1Obj.ToNodeId = pNative->policyConnections[i].toNodeId;
                    policyConnectionInfo1Obj.BackupScheduleId = pNative->policyConnections[i].backupScheduleId;
                    policyConnectionInfo1Obj.BackupScheduleName = StringMarshaler.NativeToManagedString(&pNative->policyConnections[i].backupScheduleName);
                    // Native 0 maps to BACKUP_CONNECTION and 1 maps to DR_CONNECTION. Any other
                    // value sets nothing, so ConnectionType keeps whatever the new object holds.
                    if (pNative->policyConnections[i].connectionType == 0)
                        policyConnectionInfo1Obj.ConnectionType = ConnectionType.BACKUP_CONNECTION;
                    else if (pNative->policyConnections[i].connectionType == 1)
                        policyConnectionInfo1Obj.ConnectionType = ConnectionType.DR_CONNECTION;

                    policyConnectionInfo1Array[i] = policyConnectionInfo1Obj;
                }    

                // Each node carries four retention pairs, hourly, daily, weekly and monthly, each
                // a count plus a duration copied straight from the native node.
                for(i = 0; i < pNative->policyNodes.size(); i++)
                {
                    PolicyNodeInfo1 policyNodeInfo1Obj = new PolicyNodeInfo1();
                    policyNodeInfo1Obj.NodeName = StringMarshaler.NativeToManagedString(&pNative->policyNodes[i].nodeName);
                    policyNodeInfo1Obj.NodeId = pNative->policyNodes[i].nodeId;
                    policyNodeInfo1Obj.HourlyRetentionCount = pNative->policyNodes[i].hourlyRetentionCount;
                    policyNodeInfo1Obj.HourlyRetentionDuration = pNative->policyNodes[i].hourlyRetentionDuration;
                    policyNodeInfo1Obj.DailyRetentionCount = pNative->policyNodes[i].dailyRetentionCount;
                    policyNodeInfo1Obj.DailyRetentionDuration = pNative->policyNodes[i].dailyRetentionDuration;
                    policyNodeInfo1Obj.WeeklyRetentionCount = pNative->policyNodes[i].weeklyRetentionCount;
                    policyNodeInfo1Obj.WeeklyRetentionDuration = pNative->policyNodes[i].weeklyRetentionDuration;
                    policyNodeInfo1Obj.MonthlyRetentionCount = pNative->policyNodes[i].monthlyRetentionCount;
                    policyNodeInfo1Obj.MonthlyRetentionDuration = pNative->policyNodes[i].monthlyRetentionDuration;
                    policyNodeInfo1Array[i] = policyNodeInfo1Obj;
                }

                // The arrays are attached only after both loops finish, so an exception part-way
                // leaves no half-filled object behind.
                policyInfo.PolicyConnections = policyConnectionInfo1Array;
                policyInfo.PolicyNodes = policyNodeInfo1Array;

                return policyInfo;
            }
        }
        
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (IntPtr.Zero == pNativeData)
                return;
            unsafe
            {
                DatasetsNative._tagDPPolicyInfo* pNative = (DatasetsNative._tagDPPolicyInfo*)pNativeData.ToPointer();
                // Overwrites 112 bytes at the record with zeros from a new managed array; no
                // memory is freed.
                Marshal.Copy(new byte[112], 0, (IntPtr)pNative, 112); //sizeof(_tagDPPolicyInfo)
                pNative = null;
            }
        }

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            // Nothing to do, since we return .Net-allocated memory
        }

        public virtual int GetNativeDataSize()
        {
            // -1 reports no fixed native size.
            int nBytes = -1;
            return nBytes;
        }

        private static DPPolicyInfo1Marshaller marshaler = null;
    }
}
