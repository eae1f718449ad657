using System.IO;
using System.Resources;
using System.Drawing;

/// <summary>  
/// Resource Accessor of the snap-in  
/// </summary>  

namespace SDManagedResources
{
    public class SDResourceAccessor
    {
        /// <summary>
        /// Base name of the snap-in's resource set (SnapDriveResource.resx beside this file), the
        /// only one; the static getters may be called before any GetUniqueInstance.
        /// </summary>
        public const string DefaultBaseName = "SDManagedResources.SnapDriveResource";

        ////////    (a) to maintain a reference for the singleton instance  
        static SDResourceAccessor s_ResourceAccessor = null;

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
        /// <param name="baseName">
        /// Base name of the resource set embedded in this assembly
        /// </param>
        /// <returns>  
        /// object reference to the Singleton Resource Accessor, made on the first call  
        /// </returns>  
        public static SDResourceAccessor GetUniqueInstance(string baseName)
        {
            if (s_ResourceAccessor == null)
            {
                lock (typeof(SDResourceAccessor))
                {
                    if (s_ResourceAccessor == null)
                    {
                        s_ResourceAccessor = new SDResourceAccessor(baseName);
                    }
                }
            }

            return s_ResourceAccessor;
        }

        internal static SDResourceAccessor Instance
        {
            get
            {
                return GetUniqueInstance(DefaultBaseName);
            }
        }

        /// <summary>  
        /// Constructor is private  
        /// </summary>  
        private SDResourceAccessor(string baseName)
        {
            resmgr = new ResourceManager(baseName, this.GetType().Assembly);
        }

        /// <summary>  
        /// Get string from resource  
        /// </summary>  
        /// <param name="key">  
        /// Resource Key  
        /// </param>  
        /// <returns>  
        /// string from resource, null for an unknown key  
        /// </returns>  
        public static string GetString(string key)
        {
            string returnString = "";
            SDResourceAccessor resource = SDResourceAccessor.Instance;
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
        /// a new bitmap from resource, null for an unknown key  
        /// </returns>  
        public static Bitmap GetBitmap(string key)
        {
            Bitmap returnBitmap = null;
            SDResourceAccessor resource = SDResourceAccessor.Instance;
            // The images are kept in the resource set as the bytes of their image files, so each
            // call decodes a new Bitmap that the caller may change (MakeTransparent) freely. The
            // stream stays open for the bitmap's lifetime, as GDI+ requires.
            byte[] data = resource.resourceManager.GetObject(key) as byte[];
            if (data != null)
            {
                returnBitmap = new Bitmap(new MemoryStream(data));
            }
            return returnBitmap;
        }
    }
}
