namespace SnapDriveSnapIn
{
    /// <summary>
    /// A storage system the snap-in knows by name.
    /// </summary>
    public class StorageSystem
    {
        private string storageSystemName;

        public StorageSystem(string storageSystemName)
        {
            this.storageSystemName = storageSystemName;
        }

        public string StorageSystemName
        {
            get { return storageSystemName; }
        }
    }
}
