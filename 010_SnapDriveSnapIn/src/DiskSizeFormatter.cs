/*
 * Turns disk sizes given in megabytes into display strings such as "1.5 GB". FormatDiskSize picks
 * the largest unit the size reaches with GetMaximumDiskSizeUnitForDiskSize. It converts through
 * bytes with ConvertMegaBytesToDataUnit, rounds and trims the number with StringifyDiskSize, and
 * appends a localized unit label from the resource accessor. One decimal-place setting is shared
 * by the stringifiers and by the lazily cached format and mask strings.
 */
using System;
using System.Text;
using SDResourceAccessor = SDManagedResources.SDResourceAccessor ;
using HostResources = SDManagedResources.MessageConstants ;

namespace SnapDriveSnapIn
{
    class DiskSizeFormatter
    {
        /// <summary>
        /// Example: 1536 MB reaches GB, so the result is "1.5" followed by the GB label.
        /// </summary>
        public static string FormatDiskSize(UInt64 diskSizeInMB)
        {
            DiskSizeUnit sizeUnit = GetMaximumDiskSizeUnitForDiskSize(diskSizeInMB);

            return FormatDiskSize(diskSizeInMB, sizeUnit);
        }

        public static string FormatDiskSize(UInt64 diskSizeInMB, DiskSizeUnit sizeUnit)
        {
            string strFormattedString = null;

            // Megabyte sizes are whole numbers, so they skip the double conversion and print
            // exactly.
            if (sizeUnit == DiskSizeUnit.DiskSize_MB)
            {
                strFormattedString = diskSizeInMB.ToString() + " " + StringifyDiskSizeUnit(sizeUnit);
            }
            else
            {
                double diskSize = ConvertMegaBytesToDataUnit(diskSizeInMB, sizeUnit);

                strFormattedString = StringifyDiskSize(diskSize) + " " + StringifyDiskSizeUnit(sizeUnit);
            }

            return strFormattedString;
        }

        public static string StringifyDiskSize(double diskSize)
        {
            return StringifyDiskSize(diskSize, s_DecimalPlacesToDisplay);
        }

        /// <summary>
        /// we use this function instead of Math.Round directly
        /// in order to centralize the math operation in one place, so we can change it in future easily
        /// </summary>
        public static double RoundOffDiskSize(double diskSize, int decimalPlaces)
        {
             // Math.Round without a MidpointRounding argument rounds half to even, so 1.25 at one
             // place gives 1.2, not 1.3.
             return Math.Round(diskSize, decimalPlaces );
        }

        public static string StringifyDiskSize(double diskSize, int decimalPlaces)
        {
            //should be rounded off first 
            diskSize = RoundOffDiskSize(diskSize, decimalPlaces);
            
            // The "r" format gives the round-trip form, which drops trailing zeros: 2.0 becomes
            // "2" with no point, so the trimming below is skipped.
            string strSize = diskSize.ToString("r");

            int nDecimalPointIndex = strSize.IndexOf(".");
            if (nDecimalPointIndex > 0)
            {
                // There are Length - index - 1 digits after the point, so this also holds when
                // exactly decimalPlaces digits remain, and the substring then keeps the same text.
                // Example: "1.5" has index 1, and 3 - 1 = 2 > 1, so it keeps all 3 characters.
                if (strSize.Length - nDecimalPointIndex > decimalPlaces)
                {
                    if (decimalPlaces > 0)
                    {
                        // If we have more decimal places than required, then trim down to specified limit
                        strSize = strSize.Substring(0, nDecimalPointIndex + decimalPlaces + 1);
                    }
                    else
                    {
                        // With zero places, the point and every digit after it are dropped.
                        strSize = strSize.Substring(0, nDecimalPointIndex);
                    }
                }
            }

            return strSize;
        }

        public static double ConvertMegaBytesToDataUnit(UInt64 sizeInMB, DiskSizeUnit targetSizeUnit)
        {
            // Example: 1536 MB is 1610612736 bytes, and dividing by the GB size of 1073741824
            // gives 1.5.
            UInt64 totalBytes = sizeInMB * s_NumberOfBytesInMB;

            return ((double)totalBytes/(double)(GetNumberOfBytesInDiskSizeUnit(targetSizeUnit)));
        }

        public static UInt64 GetNumberOfBytesInDiskSizeUnit(DiskSizeUnit sizeUnit)
        {
            // The enum value is the power of 1024 above a megabyte. MB=0 gives 1048576 bytes, GB=1
            // gives 1073741824, and TB=2 gives 1099511627776.
            return ((UInt64)Math.Pow(1024, (int)sizeUnit) * s_NumberOfBytesInMB);
        }

        public static DiskSizeUnit GetMaximumDiskSizeUnitForDiskSize(UInt64 diskSizeInMB)
        {
            DiskSizeUnit defaultSizeUnit = DiskSizeUnit.DiskSize_MB;

            // TB requires value of at least 1 TB or 1024*1024 MB
            if ((((diskSizeInMB / 1024) / 1024) >= 1) == true)
            {
                defaultSizeUnit = DiskSizeUnit.DiskSize_TB;
            }
            // GB requires value of at least 1 GB or 1024 MB
            else if ((diskSizeInMB >= 1024) == true)
            {
                defaultSizeUnit = DiskSizeUnit.DiskSize_GB;
            }

            return defaultSizeUnit;
        }

        public static string StringifyDiskSizeUnit(DiskSizeUnit sizeUnit)
        {
            string strSizeUnit = null;

            if (sizeUnit == DiskSizeUnit.DiskSize_MB)
            {
                strSizeUnit = SDResourceAccessor.GetString(HostResources.IDS_DATA_UNIT_MB);
            }
            else if (sizeUnit == DiskSizeUnit.DiskSize_GB)
            {
                strSizeUnit = SDResourceAccessor.GetString(HostResources.IDS_DATA_UNIT_GB);
            }
            else if (sizeUnit == DiskSizeUnit.DiskSize_TB)
            {
                strSizeUnit = SDResourceAccessor.GetString(HostResources.IDS_DATA_UNIT_TB);
            }

            // The label is null only for a value outside the three enum members, such as a cast
            // integer.
            RuntimeCheck.CheckCondition(strSizeUnit != null, SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKSIZE_DISKSIZ_111"));

            return strSizeUnit;
        }

        public static string DisplayFormatString
        {
            get { 
                if(s_DisplayFormat == null )
                {
                    // Builds "{0:f1}" from the one-place setting and caches it after the first
                    // read.
                    s_DisplayFormat = "{0:f" + (s_DecimalPlacesToDisplay).ToString() + "}";
                }

                return s_DisplayFormat; 
            }
        }

        public static string EditMaskString
        {
            get
            {
                if (s_EditMask == null)
                {
                    // Builds "f1" in the same way: the fixed-point specifier without the composite
                    // braces.
                    s_EditMask = "f" + (s_DecimalPlacesToDisplay).ToString() ;
                }

                return s_EditMask;
            }
        }

        public static int DecimalPlaces
        {
            get
            {
                return s_DecimalPlacesToDisplay;
            }
            
        }

        static string s_DisplayFormat = null;
        static string s_EditMask = null;
        /// <summary>
        /// Both cached format strings are built from this value when they are first read.
        /// </summary>
        static Int32 s_DecimalPlacesToDisplay = 1;
        public const Int32 s_NumberOfBytesInMB = 1048576; // 1 MB = 1048576 bytes

        public enum DiskSizeUnit
        {
            /// <summary>
            /// GetNumberOfBytesInDiskSizeUnit uses these numeric values as exponents of 1024, so
            /// their order and starting value matter.
            /// </summary>
            DiskSize_MB = 0,
            DiskSize_GB,
            DiskSize_TB
        };
    }
}
