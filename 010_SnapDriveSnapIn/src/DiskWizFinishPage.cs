/*
 * Final page of the create-disk and connect-disk wizards. It shows a read-only key/value summary
 * of the choices collected by earlier pages, and it picks which earlier page the Back button
 * returns to. The constructor takes the info object from whichever wizard owns the page and
 * records which kind of wizard that is. OnSetActive builds a new DataTable from that info each
 * time the page is shown and binds it to the grid. OnPrevious reads the same info to work out the
 * step name, then always passes that name to the base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace SnapDriveSnapIn
{
    public class DiskWizFinishPage : WizardPageBase
    {
        /// <summary>
        /// Only the two constructor branches assign this. When the wizard is neither a
        /// CreateDiskWizard nor a ConnectDiskWizard, it keeps its default value and the info fields
        /// stay unassigned.
        /// </summary>
        private DiskWizardType diskWizardType;

        /// <summary>
        /// variable to retrieve Disk Creation info
        /// </summary>
        private DiskCreateInfo diskCreateInfo;

        /// <summary>
        /// variable to retrieve Disk Connection info
        /// </summary>
        private DiskConnectInfo diskConnectInfo;

        /// <summary>
        /// InitializeComponent in this class never assigns this container, so Dispose only disposes
        /// it when something else has set it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public DiskWizFinishPage(WizardFormBase wiz)
            : base(wiz)
        {
            // Only one of the two info fields is assigned: the one matching the wizard type. Every
            // later branch reads just the field that belongs to diskWizardType.
            if (wiz is CreateDiskWizard)
            {
                CreateDiskWizard objCreateDiskWizard = (CreateDiskWizard)wiz;

                this.diskCreateInfo = objCreateDiskWizard.diskCreateInfo;

                this.diskWizardType = DiskWizardType.CreateDisk;
            }
            else if (wiz is ConnectDiskWizard)
            {
                ConnectDiskWizard objConnectDiskWizard = (ConnectDiskWizard)wiz;

                this.diskConnectInfo = objConnectDiskWizard.diskConnectInfo;

                this.diskWizardType = DiskWizardType.ConnectDisk;
            }

            // The grid options below are set after InitializeComponent so that they override the
            // designer values. For example, the designer sets FocusRectStyle to None, and the line
            // further down changes it to RowFocus.
            InitializeComponent();
            // This replaces the "DiskWizFinishPage" name the designer assigned, so the page's Name
            // is the value of this constant.
            this.Name = CreateISCSISessionWiz.szISCSISessionFinishPage;
            LayOut = PageLayOut.Exterior;

            // Even and odd row appearance must be enabled here, or the alternating colors set in
            // InitializeComponent are not used.
            this.SummaryDetailsGridView.OptionsView.EnableAppearanceEvenRow = true;
            this.SummaryDetailsGridView.OptionsView.EnableAppearanceOddRow = true;
            this.SummaryDetailsGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.SummaryDetailsGridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.SummaryDetailsGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.SummaryDetailsGridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.SummaryDetailsGridView.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            this.SummaryDetailsGridView.OptionsSelection.MultiSelect = true;
            this.SummaryDetailsGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
            this.SummaryDetailsGridView.OptionsSelection.InvertSelection = true;
        }

        /// <summary>
        /// The summary is rebuilt each time the page becomes active. If the user goes Back, changes
        /// a value and returns, the new value is shown instead of a stale one.
        /// </summary>
        protected override void OnSetActive()
        {
            base.OnSetActive();

            // Focus goes to the grid first and then to the Next button, so Next ends up focused.
            this.SummaryDetailsGrid.Focus();
            Wizard.btnNext.Focus();

            if (this.diskWizardType == DiskWizardType.CreateDisk)
            {
                Wizard.Title = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_COMPLET_71");
                Wizard.SubTitle = "";
                FinishWizardLabel.Text = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_YOUHAVE_256");

                // A new table is created on each activation and replaces the previous DataSource,
                // so rows never pile up across visits.
                DataTable dtSummaryDetail = new DataTable("Details");

                DataColumn dcKey = new DataColumn("Key");


                // The designer hides column headers, so these captions do not appear as grid
                // headers.
                dcKey.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_KEY_19");
                dcKey.ReadOnly = true;
                dtSummaryDetail.Columns.Add(dcKey);

                DataColumn dcValue = new DataColumn("Value");
                dcValue.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_VALUE_20");
                dcValue.ReadOnly = true;
                dtSummaryDetail.Columns.Add(dcValue);

                // PopulateColumns rebuilds the grid columns from the table. The lookups below use
                // the names "Key" and "Value", which must match the DataColumn names above or the
                // lookups find nothing.
                this.SummaryDetailsGridView.PopulateColumns(dtSummaryDetail);

                GridColumn col1 = this.SummaryDetailsGridView.Columns["Key"];
                col1.OptionsColumn.AllowEdit = false;
                // The key column is drawn in the inactive-caption color so the labels stand apart
                // from the values.
                col1.AppearanceCell.ForeColor = SystemColors.InactiveCaption;

                GridColumn col2 = this.SummaryDetailsGridView.Columns["Value"];
                col2.OptionsColumn.AllowEdit = false;

                // A passthrough disk is always reported as Dedicated. For example,
                // bCreatePassthroughDisk true with bSharedDiskType true still gives "Dedicated".
                // Shared is shown only for a non-passthrough disk with the shared flag set.
                string szDiskType = "Dedicated";
                if (diskCreateInfo.bCreatePassthroughDisk == false && diskCreateInfo.vdcreateParam.bSharedDiskType == true)
                {
                    szDiskType = "Shared";
                }

                // The positive answer comes from a resource string, but the negative one is the
                // literal "NO". With uiMaxSnapDiskSize 100, a uiDskSize of 100 gives the resource
                // string and 101 gives "NO".
                string szDiskAvailability = "NO";
                if (diskCreateInfo.vdcreateParam.uiDskSize <= diskCreateInfo.vdcreateInfo.uiMaxSnapDiskSize)
                {
                    szDiskAvailability = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_YES_482");
                }

                // Rows appear in the grid in the order they are added here.
                dtSummaryDetail.Rows.Add(new object[] { VirtualDiskConstants.FilerDiskPath + ":", diskCreateInfo.szFilerBasedPath });
                dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_LUNSIZE_257"), diskCreateInfo.vdcreateParam.uiDskSize.ToString() });
                dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_LUNTYPE_258"), szDiskType });

                // A mount-point row is added in both cases, with an empty value when no drive
                // letter is set, so the row is always present.
                if (diskCreateInfo.vdcreateParam.szDrvLet != null)
                {
                    dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_MOUNTPO_259"), diskCreateInfo.vdcreateParam.szDrvLet.ToString() });
                }
                else
                {
                    dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_MOUNTPO_259"), "" });
                }

                dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_ABILITY_32"), szDiskAvailability });
                dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_LUNDECR_260"), diskCreateInfo.vdcreateParam.szLunDescription });

                // The datastore row is added only when a datastore name exists.
                if (diskCreateInfo.vdcreateParam.szDataStoreName != null)
                {
                    dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_DATASTO_83"), diskCreateInfo.vdcreateParam.szDataStoreName });
                }
                
                // The table is bound after all rows are in place.
                this.SummaryDetailsGrid.DataSource = dtSummaryDetail;

            }
            else if (this.diskWizardType == DiskWizardType.ConnectDisk)
            {
                // The connect summary differs from the create summary. The size comes from
                // vdconnectInfo, which describes the existing disk, rather than from the request
                // parameters. The protocol is always shown as "LUN", and there is no availability
                // row.
                Wizard.Title = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_COMPLET_70");
                Wizard.SubTitle = "";
                FinishWizardLabel.Text = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_YOUHAVE_261");

                DataTable dtSummaryDetail = new DataTable("Details");

                DataColumn dcKey = new DataColumn("Key");


                dcKey.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_KEY_19");
                dcKey.ReadOnly = true;
                dtSummaryDetail.Columns.Add(dcKey);

                DataColumn dcValue = new DataColumn("Value");
                dcValue.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_VALUE_20");
                dcValue.ReadOnly = true;
                dtSummaryDetail.Columns.Add(dcValue);

                this.SummaryDetailsGridView.PopulateColumns(dtSummaryDetail);

                GridColumn col1 = this.SummaryDetailsGridView.Columns["Key"];
                col1.OptionsColumn.AllowEdit = false;
                col1.AppearanceCell.ForeColor = SystemColors.InactiveCaption;

                GridColumn col2 = this.SummaryDetailsGridView.Columns["Value"];
                col2.OptionsColumn.AllowEdit = false;

                // The same rule as the create branch: a passthrough disk always shows as
                // Dedicated.
                string szDiskType = "Dedicated";
                if (diskConnectInfo.bConnectPassthroughDisk == false && diskConnectInfo.vdconnectParam.bSharedDiskType == true)
                {
                    szDiskType = "Shared";
                }
               
                dtSummaryDetail.Rows.Add(new object[] { VirtualDiskConstants.FilerDiskPath + ":", diskConnectInfo.szFilerBasedPath });
                dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_DISKSIZ_109"), diskConnectInfo.vdconnectInfo.uiDskSize.ToString() });
                dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_DISKPRO_104"), "LUN" });
                dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_DISKTYP_113"), szDiskType });

                if (diskConnectInfo.vdconnectParam.szDrvLet != null)
                {
                    dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_MOUNTPO_259"), diskConnectInfo.vdconnectParam.szDrvLet.ToString() });
                }
                else
                {
                    dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_MOUNTPO_259"), "" });
                }

                dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_LUNDECR_260"), diskConnectInfo.vdconnectParam.szLunDescription });

                if (diskConnectInfo.vdconnectParam.szDataStoreName != null)
                {
                    dtSummaryDetail.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKWIZF_DATASTO_83"), diskConnectInfo.vdconnectParam.szDataStoreName });
                }
                
                this.SummaryDetailsGrid.DataSource = dtSummaryDetail;
            }
        }

        /// <summary>
        /// The step name passed in is replaced by the page that matches the collected settings.
        /// Because base.OnPrevious runs in the finally block, an exception from any lookup below
        /// still navigates back, using whatever szStepName held at that moment: either the name
        /// passed in or one already assigned.
        /// </summary>
        protected override void OnPrevious(string szStepName)
        {
            try
            {
                // Only the first system-info entry and the first port of the first mscs entry are
                // examined below. If any of these is missing, the lookup throws, the exception is
                // caught, and navigation falls back to the incoming name.
                SDManagedInterfaces.VDSysInfoBuffer vdsysinfobuffer = null;

                if (this.diskWizardType == DiskWizardType.CreateDisk)
                {
                    vdsysinfobuffer = diskCreateInfo.vdsysinfobuffer;
                }
                else if (this.diskWizardType == DiskWizardType.ConnectDisk)
                {
                    vdsysinfobuffer = diskConnectInfo.vdsysinfobuffer;
                }

                if (this.diskWizardType == DiskWizardType.CreateDisk)
                {
                    // A dedicated passthrough disk goes back to the Hyper-V parent local
                    // initiators page, ahead of every other test.
                    if ((diskCreateInfo.bCreatePassthroughDisk == true) && (diskCreateInfo.vdcreateParam.bSharedDiskType == false))
                    {
                        szStepName = CreateDiskWizard.szCreateDiskHyperVParentLocalInitiatorsPage;
                    }
                    else
                    {
                        // The datastore page is chosen when the host is a guest OS with ESX
                        // enabled and the first port's initiator is predefined, or its iSCSI
                        // subtype is one-to-many or manual.
                        if ((vdsysinfobuffer.Buffer[0].bIsGuestOS == true) && (vdsysinfobuffer.Buffer[0].bIsEsxEnabled == true) && ((diskCreateInfo.vdcreateParam.mscs[0].ports[0].initiatorType == SDManagedInterfaces.M_EInitiatorType.Predefined) || (diskCreateInfo.vdcreateParam.mscs[0].ports[0].iscsiInitiator.iscsiInitiatorType == SDManagedInterfaces.M_EInitiatorSubType.OneToMany) || (diskCreateInfo.vdcreateParam.mscs[0].ports[0].iscsiInitiator.iscsiInitiatorType == SDManagedInterfaces.M_EInitiatorSubType.Manual)))
                        {
                            szStepName = CreateDiskWizard.szCreateDiskWizSelectDatastore;
                        }
                        else
                        {
                            // A shared disk on a cluster system returns to the cluster group page,
                            // whatever the igroup management mode.
                            if ((diskCreateInfo.vdcreateParam.bSharedDiskType == true) && (diskCreateInfo.vdsysinfobuffer.bClusterSystem == true))
                            {
                                szStepName = CreateDiskWizard.szCreateDiskWizClusterGroupPage;
                            }
                            else if (diskCreateInfo.vdcreateParam.bManualIGroupMgmt == true)
                            {
                                // With one node, or a dedicated disk, the plain igroup selection
                                // page is used, and a shared disk with more than one node gets the
                                // cluster variant. If ulNumNodes is 0 and the disk is shared,
                                // neither test matches and the incoming step name is kept.
                                if ((diskCreateInfo.vdsysinfobuffer.ulNumNodes == 1) || (diskCreateInfo.vdcreateParam.bSharedDiskType == false))
                                {
                                    szStepName = CreateDiskWizard.szCreateDiskiGroupSelectionPage;
                                }
                                else if (diskCreateInfo.vdsysinfobuffer.ulNumNodes > 1)
                                {
                                    szStepName = CreateDiskWizard.szCreateDiskIGroupClusterSelectionPage;
                                }
                            }
                            else
                            {
                                // Without manual igroup management, Back goes to the igroup
                                // management page.
                                szStepName = CreateDiskWizard.szCreateDiskWiziGroupManagementPage;
                            }
                        }
                    }
                }
                else if (diskWizardType == DiskWizardType.ConnectDisk)
                {
                    // As in the create branch, a dedicated passthrough disk returns to the Hyper-V
                    // parent local initiators page first.
                    if ((diskConnectInfo.bConnectPassthroughDisk == true) && (diskConnectInfo.vdconnectParam.bSharedDiskType == false))
                    {
                        szStepName = ConnectDiskWizard.szConnectDiskHyperVParentLocalInitiatorsPage;
                    }
                    else
                    {
                        if ((vdsysinfobuffer.Buffer[0].bIsGuestOS == true) && (vdsysinfobuffer.Buffer[0].bIsEsxEnabled == true) && ((diskConnectInfo.vdconnectParam.mscs[0].ports[0].initiatorType == SDManagedInterfaces.M_EInitiatorType.Predefined) || (diskConnectInfo.vdconnectParam.mscs[0].ports[0].iscsiInitiator.iscsiInitiatorType == SDManagedInterfaces.M_EInitiatorSubType.OneToMany) || (diskConnectInfo.vdconnectParam.mscs[0].ports[0].iscsiInitiator.iscsiInitiatorType == SDManagedInterfaces.M_EInitiatorSubType.Manual)))
                        {
                            szStepName = ConnectDiskWizard.szConnectDiskWizSelectDatastore;
                        }
                        else
                        {
                            // Unlike the create branch, the cluster test here sits inside each
                            // igroup-mode branch and is inverted. A disk that is reserved,
                            // dedicated, or shared on a non-cluster system stays on the igroup
                            // pages. A shared, unreserved disk on a cluster goes to the cluster
                            // group page.
                            if (diskConnectInfo.vdconnectParam.bManualIGroupMgmt == true)
                            {
                                if ((diskConnectInfo.vdconnectParam.bReserved == true) || (diskConnectInfo.vdconnectParam.bSharedDiskType == false) || ((diskConnectInfo.vdconnectParam.bSharedDiskType == true) && (diskConnectInfo.vdsysinfobuffer.bClusterSystem == false)))
                                {
                                    // This test reads bReserved from vdconnectInfo, while the
                                    // enclosing test reads it from vdconnectParam. Example:
                                    // shared, not reserved, non-cluster, with 3 nodes and
                                    // vdconnectInfo.bReserved false leads to the cluster igroup
                                    // selection page.
                                    if ((diskConnectInfo.vdsysinfobuffer.ulNumNodes == 1) ||  (diskConnectInfo.vdconnectParam.bSharedDiskType == false) || (diskConnectInfo.vdconnectInfo.bReserved) )
                                    {
                                        szStepName = ConnectDiskWizard.szConnectDiskiGroupSelectionPage;
                                    }
                                    else if (diskConnectInfo.vdsysinfobuffer.ulNumNodes > 1)
                                    {
                                        szStepName = ConnectDiskWizard.szConnectDiskIGroupClusterSelectionPage;
                                    }
                                }
                                else
                                {
                                    szStepName = ConnectDiskWizard.szConnectDiskWizClusterGroupPage;
                                }
                            }
                            else
                            {
                                // The same reserved/dedicated/non-cluster test as above picks
                                // between the igroup management page and the cluster group page.
                                if ((diskConnectInfo.vdconnectParam.bReserved == true) || (diskConnectInfo.vdconnectParam.bSharedDiskType == false) || ((diskConnectInfo.vdconnectParam.bSharedDiskType == true) && (diskConnectInfo.vdsysinfobuffer.bClusterSystem == false)))
                                {
                                    szStepName = ConnectDiskWizard.szConnectDiskWiziGroupManagementPage;
                                }
                                else
                                {
                                    szStepName = ConnectDiskWizard.szConnectDiskWizClusterGroupPage;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors go only to the console. The user sees nothing, and navigation continues
                // in the finally block.
                Console.WriteLine(e.Message);
            }
            finally
            {
                // This runs on every path, so Back always navigates, even after an exception.
                base.OnPrevious(szStepName);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiskWizFinishPage));
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.SummaryDetailsGrid = new DevExpress.XtraGrid.GridControl();
            this.SummaryDetailsGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.FinishWizardLabel = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroup4 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SummaryDetailsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SummaryDetailsGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.panelControl1;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem1.Size = new System.Drawing.Size(643, 237);
            this.layoutControlItem1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.SummaryDetailsGrid);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // SummaryDetailsGrid
            // 
            this.SummaryDetailsGrid.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.SummaryDetailsGrid, "SummaryDetailsGrid");
            // 
            // SummaryDetailsGrid.EmbeddedNavigator
            // 
            this.SummaryDetailsGrid.EmbeddedNavigator.Name = "";
            this.SummaryDetailsGrid.LookAndFeel.SkinName = "iMaginary";
            this.SummaryDetailsGrid.MainView = this.SummaryDetailsGridView;
            this.SummaryDetailsGrid.Name = "SummaryDetailsGrid";
            this.SummaryDetailsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.SummaryDetailsGridView});
            // 
            // SummaryDetailsGridView
            // 
            this.SummaryDetailsGridView.Appearance.EvenRow.BackColor = System.Drawing.Color.Transparent;
            this.SummaryDetailsGridView.Appearance.EvenRow.BackColor2 = System.Drawing.Color.Transparent;
            this.SummaryDetailsGridView.Appearance.EvenRow.BorderColor = System.Drawing.Color.White;
            this.SummaryDetailsGridView.Appearance.EvenRow.ForeColor = System.Drawing.Color.Black;
            this.SummaryDetailsGridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.SummaryDetailsGridView.Appearance.EvenRow.Options.UseBorderColor = true;
            this.SummaryDetailsGridView.Appearance.EvenRow.Options.UseForeColor = true;
            this.SummaryDetailsGridView.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(230)))), ((int)(((byte)(232)))));
            this.SummaryDetailsGridView.Appearance.OddRow.ForeColor = System.Drawing.Color.Black;
            this.SummaryDetailsGridView.Appearance.OddRow.Options.UseBackColor = true;
            this.SummaryDetailsGridView.Appearance.OddRow.Options.UseForeColor = true;
            this.SummaryDetailsGridView.Appearance.RowSeparator.BackColor = System.Drawing.Color.Transparent;
            this.SummaryDetailsGridView.Appearance.RowSeparator.BackColor2 = System.Drawing.Color.Transparent;
            this.SummaryDetailsGridView.Appearance.RowSeparator.BorderColor = System.Drawing.Color.Transparent;
            this.SummaryDetailsGridView.Appearance.RowSeparator.Options.UseBackColor = true;
            this.SummaryDetailsGridView.Appearance.RowSeparator.Options.UseBorderColor = true;
            this.SummaryDetailsGridView.Appearance.VertLine.BackColor = System.Drawing.Color.Transparent;
            this.SummaryDetailsGridView.Appearance.VertLine.BackColor2 = System.Drawing.Color.Transparent;
            this.SummaryDetailsGridView.Appearance.VertLine.BorderColor = System.Drawing.Color.Transparent;
            this.SummaryDetailsGridView.Appearance.VertLine.Options.UseBackColor = true;
            this.SummaryDetailsGridView.Appearance.VertLine.Options.UseBorderColor = true;
            this.SummaryDetailsGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.SummaryDetailsGridView.GridControl = this.SummaryDetailsGrid;
            this.SummaryDetailsGridView.Name = "SummaryDetailsGridView";
            this.SummaryDetailsGridView.OptionsBehavior.Editable = false;
            this.SummaryDetailsGridView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
            this.SummaryDetailsGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.SummaryDetailsGridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.SummaryDetailsGridView.OptionsView.ShowColumnHeaders = false;
            this.SummaryDetailsGridView.OptionsView.ShowDetailButtons = false;
            this.SummaryDetailsGridView.OptionsView.ShowGroupPanel = false;
            this.SummaryDetailsGridView.OptionsView.ShowHorzLines = false;
            this.SummaryDetailsGridView.OptionsView.ShowIndicator = false;
            this.SummaryDetailsGridView.OptionsView.ShowVertLines = false;
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.panelControl2);
            this.layoutControl1.Controls.Add(this.panelControl1);
            this.layoutControl1.Cursor = System.Windows.Forms.Cursors.SizeNS;
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsFocus.EnableAutoTabOrder = false;
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // panelControl2
            // 
            this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl2.Controls.Add(this.FinishWizardLabel);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // FinishWizardLabel
            // 
            this.FinishWizardLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 9F);
            this.FinishWizardLabel.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.FinishWizardLabel, "FinishWizardLabel");
            this.FinishWizardLabel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.FinishWizardLabel.Name = "FinishWizardLabel";
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup2});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(645, 312);
            this.layoutControlGroup1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlGroup2
            // 
            resources.ApplyResources(this.layoutControlGroup2, "layoutControlGroup2");
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup3,
            this.layoutControlGroup4});
            this.layoutControlGroup2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup2.Name = "layoutControlGroup2";
            this.layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup2.Size = new System.Drawing.Size(643, 310);
            this.layoutControlGroup2.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            // 
            // layoutControlGroup3
            // 
            resources.ApplyResources(this.layoutControlGroup3, "layoutControlGroup3");
            this.layoutControlGroup3.GroupBordersVisible = false;
            this.layoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.layoutControlGroup3.Location = new System.Drawing.Point(0, 73);
            this.layoutControlGroup3.Name = "layoutControlGroup3";
            this.layoutControlGroup3.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup3.Size = new System.Drawing.Size(643, 237);
            this.layoutControlGroup3.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            // 
            // layoutControlGroup4
            // 
            resources.ApplyResources(this.layoutControlGroup4, "layoutControlGroup4");
            this.layoutControlGroup4.GroupBordersVisible = false;
            this.layoutControlGroup4.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2});
            this.layoutControlGroup4.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup4.Name = "layoutControlGroup4";
            this.layoutControlGroup4.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup4.Size = new System.Drawing.Size(643, 73);
            this.layoutControlGroup4.Spacing = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 2);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.panelControl2;
            resources.ApplyResources(this.layoutControlItem2, "layoutControlItem2");
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem2.Size = new System.Drawing.Size(643, 73);
            this.layoutControlItem2.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextToControlDistance = 0;
            this.layoutControlItem2.TextVisible = false;
            // 
            // DiskWizFinishPage
            // 
            this.Controls.Add(this.layoutControl1);
            this.Name = "DiskWizFinishPage";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SummaryDetailsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SummaryDetailsGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        /// <summary>
        /// OnSetActive sets this label's text for the active wizard type; the designer gives it no
        /// text of its own.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl FinishWizardLabel;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        /// <summary>
        /// OnSetActive sets this grid's DataSource on every activation. The view below holds the
        /// display and selection options configured in both the designer and the constructor.
        /// </summary>
        private DevExpress.XtraGrid.GridControl SummaryDetailsGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView SummaryDetailsGridView;
    }
}
