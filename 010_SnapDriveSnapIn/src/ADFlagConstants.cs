namespace SnapDriveSnapIn
{
    /// <summary>
    /// Flag values for the Windows directory object picker. Every value is one bit, or the
    /// downlevel marker plus one bit, so several can be ORed into one field. Renumbering or reusing
    /// a bit makes two flags indistinguishable once they are combined.
    /// </summary>
    public class ADFlagConstants
    {
        /// <summary> Downlevel filter flags. </summary>
        public const uint DSOP_DOWNLEVEL_FILTER_USERS = 0x80000001u;
        /// <summary>
        /// Each downlevel value is 0x80000000 plus one distinct low bit, and ORing keeps the marker
        /// once: USERS | LOCAL_GROUPS = 0x80000001 | 0x80000002 = 0x80000003. The marker bit
        /// exceeds int.MaxValue, which is why these are uint.
        /// </summary>
        public const uint DSOP_DOWNLEVEL_FILTER_LOCAL_GROUPS = 0x80000002u;
        public const uint DSOP_DOWNLEVEL_FILTER_GLOBAL_GROUPS = 0x80000004u;
        public const uint DSOP_DOWNLEVEL_FILTER_COMPUTERS = 0x80000008u;
        /// <summary>
        /// To test for one downlevel flag, mask without the marker bit. Any two of these values
        /// share 0x80000000, so USERS &amp; COMPUTERS = 0x80000000, which is nonzero even though
        /// neither low bit matches.
        /// </summary>
        public const uint DSOP_DOWNLEVEL_FILTER_WORLD = 0x80000010u;
        public const uint DSOP_DOWNLEVEL_FILTER_AUTHENTICATED_USER = 0x80000020u;
        public const uint DSOP_DOWNLEVEL_FILTER_ANONYMOUS = 0x80000040u;
        public const uint DSOP_DOWNLEVEL_FILTER_BATCH = 0x80000080u;
        public const uint DSOP_DOWNLEVEL_FILTER_CREATOR_OWNER = 0x80000100u;
        public const uint DSOP_DOWNLEVEL_FILTER_CREATOR_GROUP = 0x80000200u;
        public const uint DSOP_DOWNLEVEL_FILTER_DIALUP = 0x80000400u;
        public const uint DSOP_DOWNLEVEL_FILTER_INTERACTIVE = 0x80000800u;
        public const uint DSOP_DOWNLEVEL_FILTER_NETWORK = 0x80001000u;
        public const uint DSOP_DOWNLEVEL_FILTER_SERVICE = 0x80002000u;
        public const uint DSOP_DOWNLEVEL_FILTER_SYSTEM = 0x80004000u;
        public const uint DSOP_DOWNLEVEL_FILTER_EXCLUDE_BUILTIN_GROUPS = 0x80008000u;
        public const uint DSOP_DOWNLEVEL_FILTER_TERMINAL_SERVER = 0x80010000u;
        public const uint DSOP_DOWNLEVEL_FILTER_ALL_WELLKNOWN_SIDS = 0x80020000u;
        public const uint DSOP_DOWNLEVEL_FILTER_LOCAL_SERVICE = 0x80040000u;
        public const uint DSOP_DOWNLEVEL_FILTER_NETWORK_SERVICE = 0x80080000u;
        /// <summary>
        /// The low bits in use run from 0 through 20 (0x00100000), so the next free downlevel value
        /// is 0x80200000.
        /// </summary>
        public const uint DSOP_DOWNLEVEL_FILTER_REMOTE_LOGON = 0x80100000u;

        /// <summary> Group filter flags.  These specify which group types to return. </summary>
        public enum DSOP_FILTER : int
        {
            /// <summary> Include advanced view objects (i.e., include all objects, not just ones that show up in DS UI) </summary>
            INCLUDE_ADVANCED_VIEW = 0x00000001,

            /// <summary> Return users. </summary>
            USERS = 0x00000002,

            /// <summary> Return builtin groups. </summary>
            BUILTIN_GROUPS = 0x00000004,

            /// <summary> Return well known principals. </summary>
            WELL_KNOWN_PRINCIPALS = 0x00000008,

            /// <summary> Return universal groups with distribution list membership. </summary>
            UNIVERSAL_GROUPS_DL = 0x00000010,

            /// <summary> Return universal groups with security enabled membership. </summary>
            UNIVERSAL_GROUPS_SE = 0x00000020,

            /// <summary> Return global groups with distribution list membership. </summary>
            GLOBAL_GROUPS_DL = 0x00000040,

            /// <summary> Return global groups with security enabled membership. </summary>
            GLOBAL_GROUPS_SE = 0x00000080,

            /// <summary> Return domain local groups with distribution list membership. </summary>
            DOMAIN_LOCAL_GROUPS_DL = 0x00000100,

            /// <summary> Return domain local groups with security enabled membership. </summary>
            DOMAIN_LOCAL_GROUPS_SE = 0x00000200,

            /// <summary> Return Contacts </summary>
            CONTACTS = 0x00000400,

            /// <summary> Return Computers </summary>
            COMPUTERS = 0x00000800
        }

        /// <summary> UI flags.  These specify UI options for display (which are driven by UI requirements). </summary>
        public enum DSOP_FLAG : int
        {
            /// <summary> Allow multi-select. </summary>
            MULTISELECT = 0x00000001,
            /// <summary> Don't do the do-I-have-local-admin check. </summary>
            SKIP_TARGET_COMPUTER_DC_CHECK = 0x00000002
        }

        /// <summary> Scope flags.  These specify the configuration of each scope. </summary>
        public enum DSOP_SCOPE_FLAG : int
        {
            /// <summary> This scope is the starting scope, expand it by default. </summary>
            STARTING_SCOPE = 0x00000001,

            /// <summary> WinNT path </summary>
            WANT_PROVIDER_WINNT = 0x00000002,

            /// <summary> LDAP path </summary>
            WANT_PROVIDER_LDAP = 0x00000004,

            /// <summary> Global Catalog path</summary>
            WANT_PROVIDER_GC = 0x00000008,

            /// <summary> Want the SID path to be returned if available. </summary>
            WANT_SID_PATH = 0x00000010,

            /// <summary> Downlevel or builtin paths are returned for well known SIDS. </summary>
            WANT_DOWNLEVEL_BUILTIN_PATH = 0x00000020,

            /// <summary> This is a default filter for this scope type.  By specifying a default filter, you avoid callbacks for this scope type.  </summary>
            DEFAULT_FILTER_USERS = 0x00000040,

            /// <summary> This is a default filter for this scope type.  By specifying a default filter, you avoid callbacks for this scope type. </summary>
            DEFAULT_FILTER_GROUPS = 0x00000080,

            /// <summary> This is a default filter for this scope type.  By specifying a default filter, you avoid callbacks for this scope type. </summary>
            DEFAULT_FILTER_COMPUTERS = 0x00000100,

            /// <summary> This is a default filter for this scope type.  By specifying a default filter, you avoid callbacks for this scope type. </summary>
            DEFAULT_FILTER_CONTACTS = 0x00000200
        }

        /// <summary> Scope type. </summary>
        public enum DSOP_SCOPE_TYPE : int
        {
            /// <summary> Target computer. </summary>
            TARGET_COMPUTER = 0x00000001,

            /// <summary> Uplevel domain joined to the target computer. </summary>
            UPLEVEL_JOINED_DOMAIN = 0x00000002,

            /// <summary> Downlevel domain joined to the target computer. </summary>
            DOWNLEVEL_JOINED_DOMAIN = 0x00000004,

            /// <summary> Enterprise domain in the user's forest.  This includes any uplevel domain in the forest that is NOT joined to the computer. </summary>
            ENTERPRISE_DOMAIN = 0x00000008,

            /// <summary> Global Catalog in the user's forest. </summary>
            GLOBAL_CATALOG = 0x00000010,

            /// <summary> Uplevel domain external to the user's forest. </summary>
            EXTERNAL_UPLEVEL_DOMAIN = 0x00000020,

            /// <summary> Downlevel domain external to the user's forest. </summary>
            EXTERNAL_DOWNLEVEL_DOMAIN = 0x00000040,

            /// <summary> Workgroup (only applies when the target computer is part of a workgroup). </summary>
            WORKGROUP = 0x00000080,

            /// <summary> User entered uplevel scope. </summary>
            USER_ENTERED_UPLEVEL_SCOPE = 0x00000100,

            /// <summary> User entered downlevel scope. </summary>
            USER_ENTERED_DOWNLEVEL_SCOPE = 0x00000200
        }

    }
}
