using System.Collections.Generic;
using System.Globalization;
using SDManagedInterfaces;

/// <summary>  
/// Message and progress texts of the snap-in  
/// </summary>  

namespace SDManagedResources
{
    public class ResourceString
    {
        /// <summary>
        /// Resource key of the text of the progress types that other names of M_EPROGTYPE share,
        /// whose ToString may give either name. The keys of the others are "IDS_" and the
        /// progress type's name.
        /// </summary>
        static readonly Dictionary<M_EPROGTYPE, string> progressKeys = new Dictionary<M_EPROGTYPE, string>
        {
            { M_EPROGTYPE.PROG_NFSSEC_ENFORCE, "IDS_PROG_NFSSEC_ENFORCE" },
            { M_EPROGTYPE.PROG_SNAPSCHED_ENFORCE, "IDS_PROG_SNAPSCHED_ENFORCE" },
            { M_EPROGTYPE.PROG_VLD_HOLE_PUNCH_INITIATED, "IDS_PROG_VLD_HOLE_PUNCH_INITIATED" },
            { M_EPROGTYPE.PROG_VLD_HOLE_PUNCH_COMPLETED, "IDS_PROG_VLD_HOLE_PUNCH_COMPLETED" },
        };

        /// <summary>  
        /// Get a message text from resource  
        /// </summary>  
        /// <param name="key">  
        /// Resource Key, usually a MessageConstants value  
        /// </param>  
        /// <returns>  
        /// string from resource, null for an unknown key  
        /// </returns>  
        public static string GetString(string key)
        {
            return SDResourceAccessor.GetString(key);
        }

        /// <summary>
        /// Get the text of a progress type reported by the service
        /// </summary>
        /// <param name="eProgress">
        /// Progress type
        /// </param>
        /// <param name="bInvariantCulture">
        /// false: the text in the current UI culture, as shown in the operation status panel and
        /// the balloon messages; true: the text of the neutral (invariant) resource set
        /// </param>
        /// <returns>
        /// the progress text; the progress type's name when no text is held for it
        /// </returns>
        public static string GetString(M_EPROGTYPE eProgress, bool bInvariantCulture)
        {
            string key;
            if (!progressKeys.TryGetValue(eProgress, out key))
            {
                key = "IDS_" + eProgress.ToString();
            }
            CultureInfo culture = bInvariantCulture ? CultureInfo.InvariantCulture : null;
            string returnString = SDResourceAccessor.Instance.resourceManager.GetString(key, culture);
            if (returnString == null)
            {
                returnString = eProgress.ToString();
            }
            return returnString;
        }
    }
}
