/*
 * Plugs SnapDrive into an MMC console as a namespace extension under Computer Management or a
 * second extended node type, adding a SnapDriveRootNode beneath the primary node. The constructor
 * registers an assembly resolver and asks for the primary snap-in's machine name through shared
 * data. OnInitialize then opens the log, sets up skins and icon strips, and checks the OS. It
 * reads that machine name only when the primary is Computer Management, then creates the root
 * node. OnShutdown closes the service client factories when the console unloads the extension.
 */
global using LogUtility = GaldaLor.SnapManager.LogUtility;
global using RuntimeCheck = RestoreAgentUtils.RARuntimeException;
using System;
using System.Text;
using System.Drawing;
using System.Security.Principal;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using SDManagedInterfaces;
using SDManagedResources;
using SnapMgrHelper;

namespace SnapDriveSnapIn
{
    [PublishesNodeType("{D1D4618F-A796-459a-B10D-72D390DE1090}")]
    [ExtendsNodeType("{476E644A-AAFF-11D0-B944-00C04FD8D5B0}")]//Computer Management
    [ExtendsNodeType("{F15BB83B-D382-4a5e-B5E9-CC4A9CFD2FF9}")]
    [SnapInSettings("{53F6DC77-5482-4326-A261-66A068A4490D}",
          DisplayName = "SnapDrive",
          Description = "GaldaLor - SnapDrive Management SnapIn")]
    public class SnapDriveExtensionSnapIn : NamespaceExtension
    {
        /// <summary>
        /// Shared-data format under which the primary snap-in publishes the machine it manages.
        /// </summary>
        private const string machineNameClipboardFormatId = "MMC_SNAPIN_MACHINE_NAME";
        private ScopeNode extensionRootNode;

        public SnapDriveExtensionSnapIn()
        {
            // Runs before the shared-data setup and before OnInitialize touches the resource and
            // helper assemblies.
            SnapInAssemblyResolver.Register();
            
            #region Setup inter-snapin communication

            //add the items we will broadcast and receive
            PrimaryNode.SharedData.Add(new SharedDataItem(machineNameClipboardFormatId));
            #endregion
        }

        protected override void OnInitialize()
        {
            string sLogFileName = string.Format("SnapDriveSnapIn.log");
            LogUtility objLog = LogUtility.GetUniqueInstance(sLogFileName);

            DevExpress.Skins.SkinManager.EnableFormSkins();
            DevExpress.UserSkins.BonusSkins.Register();

            SDResourceAccessor res = SDResourceAccessor.GetUniqueInstance("SDManagedResources.SnapDriveResource");
            

            Color color;
            Bitmap bitmap;

            color = Color.FromArgb(0, 128, 128);

            // small images for leaf icons

            bitmap = SDResourceAccessor.GetBitmap("vda_16");
            // The transparent color must be set before the first strip is added; with 0,128,128,
            // every pixel of that teal in both strips draws as background. Strips append in order,
            // so the vda_16 images come before the mmciconlist_16 ones in SmallImages.
            SmallImages.TransparentColor = color;
            SmallImages.AddStrip(bitmap);

            bitmap = SDResourceAccessor.GetBitmap("mmciconlist_16");
            SmallImages.AddStrip(bitmap);

            DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = "iMaginary";

            LogUtility.WriteLog("The GUID type of the primary snapin is " + PrimaryNode.NodeType.ToString());

            bool bMachinename = false;
            Guid computerManagementGUID = new Guid("{476E644A-AAFF-11D0-B944-00C04FD8D5B0}");

            // CompareTo returns 0 only for an exact GUID match, so any other primary, such as the
            // second extended node type, gets a root node without a machine name.
            if (PrimaryNode.NodeType.CompareTo(computerManagementGUID) == 0)
            {
                bMachinename = true;
                LogUtility.WriteLog("The primary snapin is Computer Management");
            }
            else
            {
                LogUtility.WriteLog("The primary snapin is not Computer Managment");
            }

            string os = OSInfo.GetOSName();

            // A null OS name aborts initialization with a localized error, so the root node is
            // never added.
            if (os == null)
            {
                throw new Exception(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_MMCCOUL_342"));
            }
            else
            {
                LogUtility.WriteLog("OS Type is identified as - " + os);
            }

            string machine;

            if(bMachinename)
            {
                machine="";
                machine = GetMMCMachineName();

                // An empty name falls back to the parameterless root node. That happens when the
                // item is missing, its text has no terminator, or reading it failed.
                if ((machine != null) && (machine != String.Empty))
                {
                    //create our root node
                    extensionRootNode = new SnapDriveRootNode(machine);
                }
                else
                {
                    extensionRootNode = new SnapDriveRootNode();
                }

            }
            else
            {
                extensionRootNode = new SnapDriveRootNode();
            }

            //add the ScopeNode to our Node view
            PrimaryNode.Children.Add(extensionRootNode);

            // Initialize the storage system manager
            StorageSystemManager manager = StorageSystemManager.GetUniqueInstance();
        }

        protected override void OnShutdown(AsyncStatus status)
        {
            base.OnShutdown (status);
            LUNProvisioningClientFactory.ShutDownFactory();
            iGroupManagementClientFactory.ShutDownFactory();
            TransportProtocolClientFactory.ShutDownFactory();
            SnapVaultClientFactory.ShutDownFactory();
            SnapShotClientFactory.ShutDownFactory();
            IISCSIFabricServiceFactory.ShutDownFactory();
            PathManagementClientFactory.ShutDownFactory();
        }

        /// <summary>
        /// Decodes the shared bytes as UTF-16 and keeps the text before the first NUL, so "SRV1\0"
        /// becomes "SRV1". A NUL at index 0, or no NUL at all, yields an empty string, and the node
        /// then takes a localized default name from resources.
        /// </summary>
        private void SetDisplayName(ScopeNode scopeNode, SharedDataItem sharedDataItem)
        {
            //get the display name
            string val = Encoding.Unicode.GetString(sharedDataItem.GetData());
            if (val.IndexOf('\0') > 0)
            {
                val = val.Substring(0, val.IndexOf('\0'));
                
            }
            else
            {
                val = String.Empty;
            }
            if (val == String.Empty)
            {
                scopeNode.DisplayName = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_LOCALHO_531");
            }
            else
            {
                scopeNode.DisplayName = val;
            }
            
        }
        /// <summary>
        /// Returns the shared machine name, cut at the first NUL just as in SetDisplayName, or an
        /// empty string when the item is absent or unterminated. Any exception is logged and
        /// swallowed, and the value held at that point is returned; the finally block logs the
        /// outcome on every path.
        /// </summary>
        private string GetMMCMachineName()
        {
            // Get the machine Name from the MMC
            string machine = "";

            LogUtility.WriteLog("GetMMCMachineName called");
            try
            {
            
                //look to see if we can get the value
                SharedDataItem sharedDataItem = PrimaryNode.SharedData.GetItem(machineNameClipboardFormatId);
                if (sharedDataItem != null)
                {
                    // pull out the machine name
                    machine = Encoding.Unicode.GetString(sharedDataItem.GetData());
                    if (machine.IndexOf('\0') > 0)
                    {
                        machine = machine.Substring(0, machine.IndexOf('\0'));

                    }
                    else
                    {
                        machine = String.Empty;
                    }
                    
                }
            }
            catch (Exception e)
            {
                LogUtility.WriteLog("GetMMCMachine thrown an exception reason = " + e.Message);
                

            }
            finally
            {
                LogUtility.WriteLog("GetMMCMachineName returned and machine name = " + machine);
            }
            return machine;
        }
        /// <summary>
        /// Left empty, so a machine name the primary snap-in changes after OnInitialize does not
        /// reach the existing root node.
        /// </summary>
        protected override void OnSharedDataChanged(SharedDataItem sharedDataItem)
        {
        }
    }
}
