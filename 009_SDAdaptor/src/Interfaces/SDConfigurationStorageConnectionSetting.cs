namespace SnapDrive.Nsf.Interfaces
{
    /// <summary>
    /// How a storage system is reached: its name, port, protocol and credentials.
    /// </summary>
    public class SDConfigurationStorageConnectionSetting
    {
        public string Name { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public ushort Port { get; set; }

        public ConnectProtocol Protocol { get; set; }
    }
}
