/*
 * Asks a remote server once, at construction, for its web service information and then answers
 * version questions from that stored response. GetWebServiceVersionInfo finds the highest version
 * number embedded in a service's endpoint addresses and maps it to eWebServiceVersion. It falls
 * back to version 10 when the data is missing or unusable. GetSnapDriveVersionInfo returns the
 * server's version object from the same response. Nothing is fetched again after the constructor,
 * so seeing changed server data takes a new instance.
 */
using System;
using System.Collections.Generic;

namespace SDManagedInterfaces
{
    public class WebServiceVersionProvider
    {
        /// <summary>
        /// Response from GetWebServicesInfo; only the constructor assigns it.
        /// </summary>
        private GetWebServicesInfoResponse webServiceInfo;
        /// <summary>
        /// Set once the remote call has returned, and checked by GetWebServiceVersionInfo.
        /// </summary>
        private bool bInitialized;

        /// <summary>
        /// Maps 10 through 14 to the matching enum value; any other number, for example 9 or 15,
        /// gives eWebServiceVersion_10.
        /// </summary>
        public static eWebServiceVersion ToeWebServiceVersion(uint iVersion)
        {
            eWebServiceVersion version = eWebServiceVersion.eWebServiceVersion_10;
            if (iVersion == 10)
            {
                version = eWebServiceVersion.eWebServiceVersion_10;
            }
            else if (iVersion == 11)
            {
                version = eWebServiceVersion.eWebServiceVersion_11;
            }
            else if (iVersion == 12)
            {
                version = eWebServiceVersion.eWebServiceVersion_12;
            }
            else if (iVersion == 13)
            {
                version = eWebServiceVersion.eWebServiceVersion_13;
            }
            else if (iVersion == 14)
            {
                version = eWebServiceVersion.eWebServiceVersion_14;
            }
            return version;
        }
        public bool Initialized
        {
            get
            {
                return bInitialized;
            }
        }
        /// <summary>
        /// An exception is caught, handed to a new SDExceptionHandler and logged, and Initialized
        /// stays false. bInitialized is set before the channel is closed, so a failure while
        /// closing still leaves the fetched data in use.
        /// </summary>
        public WebServiceVersionProvider(SnapDriveServer svr)
        {
            try
            {
                ConfigManagementServiceClient configServiceInfo = ConfigManagementClientFactory.CreateInstanceWebServiceVersionInfoChannel(svr);
                configServiceInfo.channel.GetWebServicesInfo(out webServiceInfo);
                bInitialized = true;
                configServiceInfo.CloseServiceChannel();
            }
            catch(System.Exception ex)
            {
                new SDExceptionHandler(ex);
                string szMsg = string.Format("WebServiceVersionProvider::GetWebServicesInfo failed reason = {0}", ex.Message);
                LogUtility.WriteLog(szMsg);
            }
        }
        /// <summary>
        /// Returns eWebServiceVersion_10 when construction failed or when no service has this name.
        /// The loop has no break, so if several entries share the name, the last one decides. An
        /// exception while parsing is logged, and the method returns the version found so far,
        /// which is eWebServiceVersion_10 unless an earlier entry with the same name already set
        /// it.
        /// </summary>
        public eWebServiceVersion GetWebServiceVersionInfo(string szServiceName)
        {
            string szMsg = string.Format("WebServiceVersionProvider::GetWebServiceVersionInfo called for service = {0}", szServiceName);
            LogUtility.WriteLog(szMsg);
            eWebServiceVersion version = eWebServiceVersion.eWebServiceVersion_10;
            try
            {
                if (!this.bInitialized || this.webServiceInfo == null)
                {
                    return eWebServiceVersion.eWebServiceVersion_10;
                }
                foreach (SDWebServiceInfo info in this.webServiceInfo.WebServicesInfo)
                {
                    if (info.ServiceName == szServiceName)
                    {
                        LogUtility.WriteLog("Found service name = " + szServiceName);
                        List<UInt32> myList = new List<UInt32>();
                        foreach (SDInterfaceInfo interfaceInfo in info.Interfaces)
                        {
                            LogUtility.WriteLog("Looping interface name = " + interfaceInfo.InterfaceName);
                            foreach (string szAddress in interfaceInfo.URLForInterface)
                            {
                                string szURL = szAddress;
                                // The version is the two characters right after the last "/v_": an
                                // address ending in "/v_12" yields 12, and so does "/v_123". Fewer
                                // than two characters, or characters that are not digits, make
                                // Substring or Convert.ToUInt32 throw, which ends the whole search
                                // in the catch below.
                                int index = szURL.LastIndexOf("/v_");
                                szMsg = string.Format("WebServiceAddress is {0} for interface name = {1} ", szURL, interfaceInfo.InterfaceName);
                                LogUtility.WriteLog(szMsg);
                                if (index != -1)
                                {
                                    string sVersion = szURL.Substring(index + 3, 2);
                                    myList.Add(Convert.ToUInt32(sVersion));
                                    szMsg = string.Format("sVersion = {0}", sVersion);
                                    LogUtility.WriteLog(szMsg);
                                }
                            }
                        }
                        // Sorting in ascending order puts the highest version last; versions 10,
                        // 12 and 11 become 10, 11, 12, and 12 is chosen.
                        myList.Sort();
                        foreach (UInt32 val in myList)
                        {
                            int bVal = (int)val;
                            LogUtility.WriteLog("Outputing array value = " + bVal.ToString());
                        }
                        // Default used when none of the matching service's addresses contains
                        // "/v_".
                        Int32 iValue = 10;
                        LogUtility.WriteLog("Length of array is " +  myList.Count.ToString());
                        if (myList.Count > 0)
                        {
                            iValue = (int)myList[myList.Count-1];
                            szMsg = string.Format("Last Version from array is {0}", iValue.ToString());
                            LogUtility.WriteLog(szMsg);
                        }
                        else
                        {
                            LogUtility.WriteLog("Length of array is 0");
                        }
                        // A highest version outside 10 to 14 still comes out as
                        // eWebServiceVersion_10 through ToeWebServiceVersion.
                        version = ToeWebServiceVersion((uint)iValue);
                    }
                }
            }
            catch(System.Exception ex)
            {
                szMsg = string.Format("WebServiceVersionProvider::GetWebServiceVersionInfo failed reason = {0} for service = {1}", ex.Message, szServiceName);
                LogUtility.WriteLog(szMsg);
            }
            finally
            {
                // The early return above also passes through here; version still holds its initial
                // value then, which matches what was returned.
                szMsg = string.Format("WebServiceVersionProvider::GetWebServiceVersionInfo returned for service = {0} return value = {1}", szServiceName, version.ToString());
                LogUtility.WriteLog(szMsg);
            }
            return version;
        }

        /// <summary>
        /// Returns null when no response was stored; otherwise returns the response's
        /// SnapDriveVersion. szServiceName is used only in the log messages, and Initialized is not
        /// checked.
        /// </summary>
        public SDVersionInfo GetSnapDriveVersionInfo(string szServiceName)
        {
            string szMsg = string.Format("WebServiceVersionProvider::GetSnapDriveVersionInfo called for service = {0}", szServiceName);
            LogUtility.WriteLog(szMsg);
            SDVersionInfo sDVersion = null;
            if(webServiceInfo == null)
            {
                return null;
            }
            try
            {
                return webServiceInfo.SnapDriveVersion;
            }
            catch(System.Exception ex)
            {
                szMsg = string.Format("WebServiceVersionProvider::GetSnapDriveVersionInfo failed reason = {0} for service = {1}", ex.Message, szServiceName);
                LogUtility.WriteLog(szMsg);
            }
            finally
            {
                szMsg = string.Format("WebServiceVersionProvider::GetSnapDriveVersionInfo returned for service = {0}", szServiceName);
                LogUtility.WriteLog(szMsg);
            }
            return sDVersion;
        }
    }
}
