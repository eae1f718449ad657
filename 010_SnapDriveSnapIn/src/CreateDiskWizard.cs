/*
 * Builds the create-disk wizard. The server-taking constructor creates one DiskCreateInfo for that
 * server, then registers the wizard pages in display order, giving each page this wizard and a
 * localized step title from the static strings. The DiskInitiatorsHyperVParentLocalPage step is
 * added only when DiskCreateInfo found that disks can be attached directly to this Hyper-V guest,
 * so that object must exist before the steps are added. InitializeComponent then applies layout
 * sizes and localized resources, and the Next button takes focus.
 */
using System.Drawing;
using System.Windows.Forms;
using SDManagedResources;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    public class CreateDiskWizard : SnapDriveSnapIn.WizardFormBase
    {
        /// <summary>
        /// These titles are looked up once, when the class is first used; each is passed to AddStep
        /// as a step name, and the first is also assigned to Name.
        /// </summary>
        public static string szCreateDiskWizard = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_CREATED_477");
        public static string szCreateDiskWizWelcomePage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_WELCOME_10");
        public static string szCreateDiskWizPathPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTD_11");
        public static string szCreateDiskWizDiskTypePage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTD_12");
        public static string szCreateDiskWizClusterPropPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_CLUSTER_13");
        public static string szCreateDiskDriveSizePage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTD_14");
        public static string szCreateDiskSnapSchedPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SNAPSCH_467");
        public static string szCreateDiskInitiatorsPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTI_466");
        public static string szCreateDiskTwoNodeInitiatorsPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SELECTT_468");
        public static string szCreateDiskWiziGroupManagementPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTI_15");
        public static string szCreateDiskiGroupSelectionPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SELECTI_475");
        public static string szCreateDiskIGroupClusterSelectionPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SELECTC_476");
        public static string szCreateDiskWizClusterGroupPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SELECTC_469");
        public static string szCreateDiskWizSelectDatastore = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTD_17");
        public static string szCreateDiskWizFinishPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_FINISH_473");
        public static string szCreateDiskHyperVParentLocalInitiatorsPage = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SELECT_INITIATOR_PASSTHROUGH_DISK");

        /// <summary>
        /// Set only by the server constructor and exposed read-only through diskCreateInfo; it
        /// stays null with the parameterless constructor.
        /// </summary>
        private DiskCreateInfo diskcreateInfo;
        private System.ComponentModel.IContainer components;
        public DiskCreateInfo diskCreateInfo {
            get { return diskcreateInfo; }
        }

        /// <summary>
        /// Builds the form with no steps and no DiskCreateInfo, so diskCreateInfo returns null.
        /// </summary>
        public CreateDiskWizard()
        {
            InitializeComponent();
            Name = szCreateDiskWizard;
            this.Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_CREATED_79");
        }


        public CreateDiskWizard(SnapDriveServer svr) : base(svr)
        {

	        // Must come before the AddStep calls, because its constructor sets
	        // bPassthrougDiskProvisioningEnabled, which the check below reads.
	        diskcreateInfo = new DiskCreateInfo(svr);
	        // The order of the AddStep calls is the order of the pages, so moving a call reorders
	        // the wizard.
	        AddStep( new DiskWizWelcomePage(this), szCreateDiskWizWelcomePage );
	        AddStep( new CreateDiskWizDiskTypePage(this ), szCreateDiskWizDiskTypePage );
	        AddStep( new CreateDiskWizPathPage(this ), szCreateDiskWizPathPage );
	        AddStep( new DiskWizClusterPropPage(this ), szCreateDiskWizClusterPropPage);
	        AddStep( new CreateDiskWizVDDriveSizePage(this), szCreateDiskDriveSizePage);
			AddStep( new CreateDiskWizSnapSchedOffPage(this), szCreateDiskSnapSchedPage);

            AddStep( new DiskInitiatorsOneNodePage(this), szCreateDiskInitiatorsPage);

            // When passthrough provisioning is possible, one extra step follows
            // DiskInitiatorsOneNodePage; otherwise the wizard has no such step at all.
            if (this.diskcreateInfo.bPassthrougDiskProvisioningEnabled)
            {
                AddStep( new DiskInitiatorsHyperVParentLocalPage(this), szCreateDiskHyperVParentLocalInitiatorsPage);
            }

            AddStep( new DiskWizIGroupManagementTypePage(this), szCreateDiskWiziGroupManagementPage);	        
            AddStep( new TwoNodeInitiatorsPage(this), szCreateDiskTwoNodeInitiatorsPage);
	        AddStep( new IGroupSelectionPage ( this), szCreateDiskiGroupSelectionPage);
	        AddStep( new IGroupClusterSelectionPage(this), szCreateDiskIGroupClusterSelectionPage);
	        AddStep( new DiskWizClusterGroupPage(this), szCreateDiskWizClusterGroupPage);
            AddStep( new DiskWizSelectDatastore(this), szCreateDiskWizSelectDatastore);
	        AddStep( new DiskWizFinishPage(this), szCreateDiskWizFinishPage);
        	
	        // Runs after the pages are registered; Name and Text are set again afterwards, so the
	        // localized values replace the "CreateDiskWizard" name that InitializeComponent
	        // assigns.
	        InitializeComponent();
	        Name = szCreateDiskWizard;
	        this.Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_CREATED_79");
            btnNext.Focus();

        }
        /// <summary>
        /// The components container is disposed only on an explicit Dispose, and only if it was
        /// created; the base form then releases its own resources.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each BeginInit or SuspendLayout is paired with an EndInit or ResumeLayout at the end, so
        /// the layout items and panels recalculate once, after all sizes and per-control resources
        /// from this form's resource file are applied.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnapDriveSnapIn.CreateDiskWizard));
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomPanel)).BeginInit();
            this.BottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopPanel)).BeginInit();
            this.TopPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TopLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StepPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // layoutControlGroup1
            // 
						((DevExpress.XtraLayout.BaseLayoutItem)this.layoutControlGroup1).Size = new System.Drawing.Size(563, 373);
			
						// 
						// layoutControlGroup2
						// 
						((DevExpress.XtraLayout.BaseLayoutItem)this.layoutControlGroup2).Location = new System.Drawing.Point(0, 336);
						((DevExpress.XtraLayout.BaseLayoutItem)this.layoutControlGroup2).Size = new System.Drawing.Size(561, 35);
			
						// 
						// layoutControlItem3
						// 
						((DevExpress.XtraLayout.BaseLayoutItem)this.layoutControlItem3).Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 2, 2);
						((DevExpress.XtraLayout.BaseLayoutItem)this.layoutControlItem3).Size = new System.Drawing.Size(561, 35);
			
            // 
            // BottomPanel
            // 
            resources.ApplyResources(this.BottomPanel, "BottomPanel");
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
						// layoutControlGroup3
						// 
						((DevExpress.XtraLayout.BaseLayoutItem)this.layoutControlGroup3).Size = new System.Drawing.Size(561, 56);
			
						// 
						// layoutControlItem1
						// 
						((DevExpress.XtraLayout.BaseLayoutItem)this.layoutControlItem1).Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 2, 2);
						((DevExpress.XtraLayout.BaseLayoutItem)this.layoutControlItem1).Size = new System.Drawing.Size(561, 56);

            // 
            // TopPanel
            // 
            resources.ApplyResources(this.TopPanel, "TopPanel");
            this.TopPanel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            // 
            // TopSubLabel
            // 
            resources.ApplyResources(this.TopSubLabel, "TopSubLabel");
            // 
            // TopLabel
            // 
            resources.ApplyResources(this.TopLabel, "TopLabel");
            // 
            // TopLogo
            // 
            resources.ApplyResources(this.TopLogo, "TopLogo");
            // 
						// layoutControlItem2
						// 
						((DevExpress.XtraLayout.BaseLayoutItem)this.layoutControlItem2).Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 2, 2);
						((DevExpress.XtraLayout.BaseLayoutItem)this.layoutControlItem2).Size = new System.Drawing.Size(561, 280);
			
            // 
            // panelControl2
            // 
            this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl2.CausesValidation = false;
            resources.ApplyResources(this.panelControl2, "panelControl2");
            // 
            // splitContainer1
            // 
            this.splitContainer1.CausesValidation = false;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Panel2.CausesValidation = false;
            this.splitContainer1.TabStop = false;
            // 
            // StepPanel
            // 
            this.StepPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.StepPanel.CausesValidation = false;
            resources.ApplyResources(this.StepPanel, "StepPanel");
            // 
            // SideBarPanel
            // 
            resources.ApplyResources(this.SideBarPanel, "SideBarPanel");
            // 
            // layoutControl1
            // 
            this.layoutControl1.CausesValidation = false;
            this.layoutControl1.OptionsFocus.EnableAutoTabOrder = false;
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Controls.SetChildIndex(this.TopPanel, 0);
            this.layoutControl1.Controls.SetChildIndex(this.panelControl2, 0);
            this.layoutControl1.Controls.SetChildIndex(this.BottomPanel, 0);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.MinimizeBox = false;
            this.Name = "CreateDiskWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomPanel)).EndInit();
            this.BottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopPanel)).EndInit();
            this.TopPanel.ResumeLayout(false);
            this.TopPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TopLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.StepPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
    
}
