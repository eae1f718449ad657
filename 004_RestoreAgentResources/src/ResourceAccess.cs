using System.Resources;
using System.Reflection;
using System.Drawing;

/// <summary>  
/// Resource Accessor  
/// </summary>  

namespace RestoreAgentResources
{
    public class ResourceAccessor
    {
        ////////    (a) to maintain a reference for the singleton instance  
        static ResourceAccessor s_ResourceAccessor = null;


        ////////  (b) Resource Manager : that actually  get the resources using the key  
        ResourceManager resmgr = null;

        public ResourceManager resourceManager
        {
            get
            {
                return resmgr;
            }
        }

        /// <summary>  
        /// Singleton pattern  
        /// </summary>  
        /// <returns>  
        /// object reference to Singleton Resource Accessor and assigned to Resource Manager  
        /// </returns>  
        public static ResourceAccessor Instance
        {
            get
            {
                if (s_ResourceAccessor == null)
                {
                    // Second null check inside the lock stops two threads that both saw null from
                    // each building a ResourceManager; the lock is on the type object, shared with
                    // any other code that locks it.
                    lock (typeof(ResourceAccessor))
                    {
                        if (s_ResourceAccessor == null)
                        {
                            s_ResourceAccessor = new ResourceAccessor();
                        }
                    }
                }

                return s_ResourceAccessor;
            }
        }

        /// <summary>  
        /// Constructor is private  
        /// </summary>  
        private ResourceAccessor()
        {
            // Same base name and assembly as the generated resources class, so both read one
            // embedded resource set; renaming the .resx breaks lookups here at first use with
            // MissingManifestResourceException.
            resmgr = new ResourceManager("RestoreAgentResources.resources", this.GetType().Assembly);
        }

        /// <summary>  
        /// Get string from resource  
        /// </summary>  
        /// <param name="key">  
        /// Resource Key  
        /// </param>  
        /// <returns>  
        /// string from resource  
        /// </returns>  
        public static string GetString(string key)
        {
            string returnString = "";
            ResourceAccessor resource = ResourceAccessor.Instance;
            // Uses the current thread's CurrentUICulture, not the Culture set on the generated
            // resources class, so the two can return different languages; an unknown key returns
            // null, not an empty string.
            returnString = resource.resourceManager.GetString(key);
            return returnString;
        }

        /// <summary>  
        /// Get bitmap from resource  
        /// </summary>  
        /// <param name="key">  
        /// Resource Key  
        /// </param>  
        /// <returns>  
        /// bitmap from resource  
        /// </returns>  
        public static Bitmap GetBitmap(string key)
        {
            Bitmap returnBitmap = null;
            ResourceAccessor resource = ResourceAccessor.Instance;
            // A missing key gives null; a key holding another type throws InvalidCastException
            // rather than returning null.
            returnBitmap = (Bitmap)resource.resourceManager.GetObject(key);
            return returnBitmap;
        }

        /// <summary>  
        /// Get icon from resource  
        /// </summary>  
        /// <param name="key">  
        /// Resource Key  
        /// </param>  
        /// <returns>  
        /// Icon from resource  
        /// </returns>  
        public static Icon GetIcon(string key)
        {
            Icon returnIcon = null;
            ResourceAccessor resource = ResourceAccessor.Instance;
            // Same rule as GetBitmap: null when absent, InvalidCastException when the stored
            // object is not an Icon.
            returnIcon = (Icon)resource.resourceManager.GetObject(key);
            return returnIcon;
        }

        /// <summary>  
        /// Get image from resource  
        /// </summary>  
        /// <param name="key">  
        /// Resource Key  
        /// </param>  
        /// <returns>  
        /// Image from resource  
        /// </returns>  
        public static Image GetImage(string key)
        {
            Image returnImage = null;
            ResourceAccessor resource = ResourceAccessor.Instance;
            // Any Image subtype, such as Bitmap, passes the cast, so this also fits keys that
            // GetBitmap serves.
            returnImage = (Image)resource.resourceManager.GetObject(key);
            return returnImage;
        }
    }

    public class MessageConstants
    {

        /// <summary>
        /// The constant name differs from its key; callers get the IDS_INCORRECT_DATA_PREFERRED_IP
        /// text.
        /// </summary>
        public const string IDS_SAMPLE = "IDS_INCORRECT_DATA_PREFERRED_IP";
        public const string ERR_BACKUP_NOT_FOUND = "ERR_BACKUP_NOT_FOUND";
        public const string ERR_INVALID_MOUNT_POINT = "ERR_INVALID_MOUNT_POINT";
        public const string ERR_CONFIG_CORRUPTED = "ERR_CONFIG_CORRUPTED";
        public const string ERR_NO_PARTITION_FOUND = "ERR_NO_PARTITION_FOUND";
        public const string ERR_NO_LOGICAL_DISK_FOUND = "ERR_NO_LOGICAL_DISK_FOUND";
        public const string ERR_INVALID_CONFIG = "ERR_INVALID_CONFIG";
        public const string ERR_VM_NOT_FOUND = "ERR_VM_NOT_FOUND";
        public const string ERR_ATTACHED_DISK_NOT_FOUND = "ERR_ATTACHED_DISK_NOT_FOUND";
        public const string ERR_VM_NOT_FOUND_FOR_CLONED_DISK = "ERR_VM_NOT_FOUND_FOR_CLONED_DISK";
        public const string ERR_SCSI_DEVICE_NOT_FOUND = "ERR_SCSI_DEVICE_NOT_FOUND";
        public const string ERR_ON_ASSIGN_MOUNT_POINT = "ERR_ON_ASSIGN_MOUNT_POINT";
        /// <summary>
        /// The text holds a {0} placeholder, so pass it through string.Format with the mounted
        /// volume.
        /// </summary>
        public const string ERR_ON_DISMOUNT = "ERR_ON_DISMOUNT";
        public const string ERR_ON_FOUND_DEVICENAME = "ERR_ON_FOUND_DEVICENAME";
        public const string ERR_VDISKDISCOVER_FAILED = "ERR_VDISKDISCOVER_FAILED";
        /// <summary>
        /// Text ends with a colon and space, ready for a VM name to be appended.
        /// </summary>
        public const string ERR_NO_BIOS_OBJ_FOUND = "ERR_NO_BIOS_OBJ_FOUND";

        public const string ERR_CLONE_CREATE_FAILED = "ERR_CLONE_CREATE_FAILED";
        public const string ERR_CLONE_DELETE_FAILED = "ERR_CLONE_DELETE_FAILED";

        public const string ERR_DISK_SIGNATURE_NOT_FOUND = "ERR_DISK_SIGNATURE_NOT_FOUND";
        public const string ERR_SCSI_CONTROLLER_NOT_FOUND = "ERR_SCSI_CONTROLLER_NOT_FOUND";

        public const string ERR_NO_AVAILABLE_MOUNT_POINTS = "ERR_NO_AVAILABLE_MOUNT_POINTS";
        public const string ERR_FAIL_CONNECTING_RA_SERVICE = "ERR_FAIL_CONNECTING_RA_SERVICE";
        /// <summary>
        /// Each value must match a key in the resource set exactly, case included, or GetString
        /// returns null.
        /// </summary>
        public const string WAR_USING_CACHE_SESSION_REPOSITORY = "WAR_USING_CACHE_SESSION_REPOSITORY";
    }



}
