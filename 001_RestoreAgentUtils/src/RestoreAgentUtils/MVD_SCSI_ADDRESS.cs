/*
 * Holds a four-byte SCSI address parsed from colon-separated text.
 */
using System;

namespace RestoreAgentUtils
{
    /// <summary>
    /// SCSI address: port, bus, target and lun.
    /// </summary>
    public struct MVD_SCSI_ADDRESS
    {
        public byte port;
        public byte bus;
        public byte target;
        public byte lun;

        /// <summary>
        /// A struct constructor must assign every field before it may call initilize.
        /// </summary>
        public MVD_SCSI_ADDRESS(string scsiInfo)
        {
            port = 0;
            bus = 0;
            target = 0;
            lun = 0;

            initilize(scsiInfo);
        }

        public override string ToString()
        {
            // Prints target before bus, the same order initilize reads them in.
            return string.Format("Port[{0}]-Target[{1}]-Bus[{2}]-Lun[{3}]", port, target, bus, lun);
        }

        //19//10:0:0:0
        public void initilize(string scsiInfo)
        {
            port = 0;
            bus = 0;
            target = 0;
            lun = 0;

            // Fields are read in the order port, target, bus, lun. Missing trailing fields stay 0,
            // so 10:0 sets port 10 and target 0. Non-numeric text or a value above 255 makes
            // Convert.ToByte throw.
            string[] arrScsiInfo = new string[4];
            char[] delimiter = new char[] { ':' };
            arrScsiInfo = scsiInfo.Split(delimiter);
            if (arrScsiInfo.Length > 0)
            {
                port = Convert.ToByte(arrScsiInfo[0]);
            }

            if (arrScsiInfo.Length > 1)
            {
                target = Convert.ToByte(arrScsiInfo[1]);
            }

            if (arrScsiInfo.Length > 2)
            {
                bus = Convert.ToByte(arrScsiInfo[2]);

            }

            if (arrScsiInfo.Length > 3)
            {
                lun = Convert.ToByte(arrScsiInfo[3]);

            }
        }
    }
}
