/*
 * Converts a native _tagDPPolicyInfo record into a managed DatasetPolicyInfo holding the name,
 * description, two flags, and arrays of policy connections and nodes. The native layout is the
 * same one the numbered policy marshaler reads. This version keeps fewer fields: only node names
 * and ids for each connection and node. Native-bound values pass through as pointers, and cleanup
 * zeroes the native record.
 */
using System;
using System.Runtime.InteropServices;
using SDAPIWCFInterfaces;
using DatasetsNative;

namespace SDManagedAdaptor
{
    // DPPolicyInfoMarshaller implementation
    public class DPPolicyInfoMarshaller : ICustomMarshaler
    {
        /// <summary>
        /// Lazily creates the single shared marshaler and returns it on every call.
        /// </summary>
        public static DPPolicyInfoMarshaller GetInstance()
        {
            if ( null == marshaler )
                marshaler = new DPPolicyInfoMarshaller(); 
            return marshaler;
        }

        public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            if ( null == managedObj )
                return IntPtr.Zero;
            // Only null or a boxed IntPtr is accepted, because this cast unboxes.
            return ( IntPtr )managedObj;
        }

        /// <summary>
        /// Returns null for a zero pointer. Otherwise scalars are copied, then both native
        /// collections are copied index by index into new managed arrays.
        /// </summary>
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if ( IntPtr.Zero == pNativeData )
                return null;
            unsafe
            {
                DatasetsNative._tagDPPolicyInfo* pNative = (DatasetsNative._tagDPPolicyInfo*)pNativeData.ToPointer();
                DatasetPolicyInfo policyInfo = new DatasetPolicyInfo();
                if ( null == policyInfo )
                    throw new Exception("Could not allocate memory");
            
                policyInfo.PolicyName = StringMarshaler.NativeToManagedString(&pNative->policyName);
                policyInfo.Description = StringMarshaler.NativeToManagedString(&pNative->description);
                // Setting the Specified flags marks the booleans as present. A nonzero native
                // value becomes true, so isModifiable 1 gives true and 0 gives false.
                policyInfo.IsNDLRCompatibleSpecified = true;
                policyInfo.IsNDLRCompatible = pNative->isNDLRCompatible == 0 ? false : true;
                policyInfo.IsModifiableSpecified = true;
                policyInfo.IsModifiable = pNative->isModifiable == 0 ? false : true;
                
                uint i;
                // Sized from the native counts, so zero connections or nodes produce empty arrays
                // rather than null.
                PolicyConnectionInfo [] policyConnectionInfoArray = new PolicyConnectionInfo[pNative->policyConnections.size()];
                PolicyNodeInfo [] policyNodeInfoArray = new PolicyNodeInfo[pNative->policyNodes.size()];
                for(i = 0; i < pNative->policyConnections.size(); i++)
                {
                    PolicyConnectionInfo policyConnectionInfoObj = new PolicyConnectionInfo();
                    policyConnectionInfoObj.FromNodeName = StringMarshaler.NativeToManagedString(&pNative->policyConnections[i].fromNodeName);
                    policyConnectionInfoObj.FromNodeId = pNative->policyConnections[i].fromNodeId;
                    policyConnectionInfoObj.ToNodeName = StringMarshaler.NativeToManagedString(&pNative->policyConnections[i].toNodeName);
                    policyConnectionInfoObj.ToNodeId = pNative->policyConnections[i].toNodeId;
                    // 0 becomes BACKUP_CONNECTION and 1 becomes DR_CONNECTION. Other codes leave
                    // ConnectionType as the new object had it.
                    if (pNative->policyConnections[i].connectionType == 0)
                        policyConnectionInfoObj.ConnectionType = ConnectionType.BACKUP_CONNECTION;
                    else if (pNative->policyConnections[i].connectionType == 1)
                        policyConnectionInfoObj.ConnectionType = ConnectionType.DR_CONNECTION;
                    policyConnectionInfoArray[i] = policyConnectionInfoObj;
                }    

                // Only the node name and id are taken from each native node.
                for(i = 0; i < pNative->policyNodes.size(); i++)
                {
                    PolicyNodeInfo policyNodeInfoObj = new PolicyNodeInfo();
                    policyNodeInfoObj.NodeName = StringMarshaler.NativeToManagedString(&pNative->policyNodes[i].nodeName);
                    policyNodeInfoObj.NodeId = pNative->policyNodes[i].nodeId;
                    policyNodeInfoArray[i] = policyNodeInfoObj;
                }

                policyInfo.PolicyConnections = policyConnectionInfoArray;
                policyInfo.PolicyNodes = policyNodeInfoArray;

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
                // Zeroes 112 bytes of the record using a new managed array; the memory remains
                // allocated.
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

        private static DPPolicyInfoMarshaller marshaler = null;
    }
}
