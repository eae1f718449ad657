using System.Configuration;

namespace RestoreAgentWCFSvc.Properties
{
    /// <summary>
    /// The restore agent's settings, read from the applicationSettings section of the host's
    /// configuration.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// BIOS id of this guest as the vDisk web service knows it; empty to read it from WMI.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string DestinationGuestId
        {
            get { return ((string)(this["DestinationGuestId"])); }
        }

        /// <summary>
        /// Address of the vDisk web service, with {0} for the server's IP address or FQDN; used when
        /// the session configuration names no endpoint.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://{0}:8731/VDiskService")]
        public string VDiskServicePath
        {
            get { return ((string)(this["VDiskServicePath"])); }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool VDiskConnectUsingIP
        {
            get { return ((bool)(this["VDiskConnectUsingIP"])); }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("30")]
        public ushort ExpirationMonitoringWaitIntervalSeconds
        {
            get { return ((ushort)(this["ExpirationMonitoringWaitIntervalSeconds"])); }
        }
    }
}
