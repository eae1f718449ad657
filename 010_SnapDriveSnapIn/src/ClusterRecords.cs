/*
 * Builds a small list of key/value rows for a cluster node. ClusterRecords is an untyped ArrayList
 * whose constructor adds three Record entries: the first carries the node name read from the
 * VDSysInfo argument, and the other two share the key "IP Address". Record pairs a string key with
 * a string value, and boolRecord pairs a string key with a bool, each through plain read/write
 * properties.
 */
using System.Collections;
using System.Windows.Forms;

using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
	public class ClusterRecords : System.Collections.ArrayList
    {
        /// <summary>
        /// Keys repeat, so readers must walk the list in order rather than look entries up by key.
        /// A null info throws before anything is added.
        /// </summary>
        public ClusterRecords(VDSysInfo info)
        {
            Add(new Record("Node Name", info.szNodeName));
            Add(new Record("IP Address", "10.35.17.5"));
            Add(new Record("IP Address", "10.35.17.6"));
        }
	}


    public class Record
    {
        private string skey;
        private string svalue;
        public string Key
        {
            get
            {
                return skey;
            }
            set
            {
                skey = value;
            }
        }
        public string Value
        {
            get
            {
                return svalue;
            }
            set
            {
                svalue = value;
            }
        }
        public Record(string key, string value)
        {
            skey = key;
            svalue = value;
        }
    }

    public class boolRecord
    {
        private string skey;
        private bool bvalue;
        public string Key
        {
            get
            {
                return skey;
            }
            set
            {
                skey = value;
            }
        }
        public bool bValue
        {
            get
            {
                return bvalue;
            }
            set
            {
                bvalue = value;
            }
        }
        public boolRecord(string key, bool b)
        {
            skey = key;
            bvalue = b;
        }
    }
}
