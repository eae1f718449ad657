/*
 * Keeps steps and stepNames as parallel lists indexed by step number. currentStep is the shown one
 * (-1 before any), and history stacks the steps shown earlier, so Back without a name retraces the
 * path taken rather than list order. MoveNext and MovePrevious turn a name, or no name, into an
 * index and call ShowStepAt, which hides and detaches the old page, sets up the side bar and
 * buttons, then shows and attaches the new one. The buttons themselves only raise events; Next on
 * the last step and Cancel also close the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Wizard 97 style step dialog: a title band with title, subtitle and logo on top, the side bar
    /// image and the current step in the middle, Back / Next (Finish on the last step) / Cancel at
    /// the bottom. Steps are the pages given to AddStep, in that order, found again by their step
    /// name. Only the page on display is attached to the buttons' events.
    /// </summary>
    public class WizardFormBase : XtraForm
    {
        /// <summary>
        /// Created on first use and shared by every wizard.
        /// </summary>
        private static Image defaultSideBarImage;

        /// <summary>
        /// The server the wizard works on; SDServer is the same value.
        /// </summary>
        public SnapDriveServer sdServer;

        private readonly List<WizardPageBase> steps = new List<WizardPageBase>();
        private readonly List<string> stepNames = new List<string>();
        /// <summary>
        /// MoveNext pushes the step being left; MovePrevious pops.
        /// </summary>
        private readonly Stack<int> history = new Stack<int>();
        private int currentStep = -1;
        /// <summary>
        /// Caption of Next as first found, kept so it can be restored after a step has shown
        /// Finish.
        /// </summary>
        private string nextText;
        private Image sideBarImage;

        protected LayoutControl layoutControl1;
        protected LayoutControlGroup layoutControlGroup1;
        protected LayoutControlGroup layoutControlGroup2;
        protected LayoutControlGroup layoutControlGroup3;
        protected LayoutControlItem layoutControlItem1;
        protected LayoutControlItem layoutControlItem2;
        protected LayoutControlItem layoutControlItem3;
        protected LayoutControlItem layoutControlItem5;
        protected PanelControl BottomPanel;
        protected PanelControl TopPanel;
        protected PictureEdit TopLogo;
        protected LabelControl TopLabel;
        protected LabelControl TopSubLabel;
        protected PanelControl panelControl2;
        protected SplitContainer splitContainer1;
        protected PanelControl StepPanel;
        protected PanelControl SideBarPanel;
        public SimpleButton btnNext;
        public SimpleButton btnBack;
        public SimpleButton btnCancel;

        /// <summary>Next was clicked on a step that is not the last one.</summary>
        public event EventHandler NextClicked;
        /// <summary>Back was clicked.</summary>
        public event EventHandler BackClicked;
        /// <summary>Finish (Next on the last step) was clicked; the wizard then closes with OK.</summary>
        public event EventHandler FinishClicked;
        /// <summary>Cancel was clicked; the wizard then closes with Cancel.</summary>
        public event EventHandler CancelClicked;

        public WizardFormBase()
        {
            InitializeComponent();
        }

        public WizardFormBase(SnapDriveServer svr)
            : this()
        {
            sdServer = svr;
        }

        public SnapDriveServer SDServer
        {
            get { return sdServer; }
            set { sdServer = value; }
        }

        /// <summary>
        /// Side bar image shown beside exterior pages when the page brings none of its own: a blank
        /// placeholder.
        /// </summary>
        public static Image DefaultSideBarImage
        {
            get
            {
                if (defaultSideBarImage == null)
                {
                    // 164 wide like the splitter distance and 276 high like the panel holding the
                    // split container.
                    defaultSideBarImage = new Bitmap(164, 276);
                }
                return defaultSideBarImage;
            }
        }

        public string Title
        {
            get { return TopLabel.Text; }
            set { TopLabel.Text = value; }
        }

        public string SubTitle
        {
            get { return TopSubLabel.Text; }
            set { TopSubLabel.Text = value; }
        }

        public Image SideBarImage
        {
            get { return sideBarImage; }
            set
            {
                sideBarImage = value;
                // Set on the panel at once; ShowStepAt overwrites it whenever an exterior page
                // brings its own image.
                SideBarPanel.BackgroundImage = value;
            }
        }

        /// <summary>
        /// Adds a page as the next step under the given name.
        /// </summary>
        public void AddStep(WizardPageBase page, string stepName)
        {
            page.Dock = DockStyle.Fill;
            // Hidden until ShowStepAt picks it; the order of AddStep calls gives the step numbers,
            // and a repeated name is found only at its first step.
            page.Visible = false;
            steps.Add(page);
            stepNames.Add(stepName);
            StepPanel.Controls.Add(page);
        }

        /// <summary>
        /// Goes to the named step, or to the step after the current one when the name is empty.
        /// </summary>
        public void MoveNext(string stepName)
        {
            // With step 2 shown, an empty name gives 3; an unknown name gives -1, which is logged
            // and changes nothing.
            int target = String.IsNullOrEmpty(stepName) ? currentStep + 1 : stepNames.IndexOf(stepName);
            if (target < 0 || target >= steps.Count)
            {
                LogUtility.WriteLog("WizardFormBase::MoveNext: no step " + stepName);
                return;
            }
            // The -1 of "nothing shown yet" is never pushed.
            if (currentStep >= 0)
            {
                history.Push(currentStep);
            }
            ShowStepAt(target);
        }

        /// <summary>
        /// Goes back to the named step, or to the step shown before the current one when the name is
        /// empty.
        /// </summary>
        public void MovePrevious(string stepName)
        {
            int target;
            if (String.IsNullOrEmpty(stepName))
            {
                // With an empty history Back falls back to the step before in list order.
                target = history.Count > 0 ? history.Pop() : currentStep - 1;
            }
            else
            {
                target = stepNames.IndexOf(stepName);
                // Pops until the target comes off, dropping the steps shown after it: history
                // 0,1,3 (3 on top) and target 1 pops 3 and 1, leaving 0. A target never shown
                // empties the history.
                while (history.Count > 0 && history.Pop() != target)
                {
                }
            }
            if (target < 0 || target >= steps.Count)
            {
                LogUtility.WriteLog("WizardFormBase::MovePrevious: no step " + stepName);
                return;
            }
            ShowStepAt(target);
        }

        private void ShowStepAt(int index)
        {
            if (currentStep >= 0 && currentStep < steps.Count)
            {
                // Detached before the next page attaches, so one page at a time handles the
                // wizard's events.
                steps[currentStep].DetachWizard();
                steps[currentStep].Visible = false;
            }
            currentStep = index;
            WizardPageBase page = steps[index];

            bool exterior = page.LayOut == PageLayOut.Exterior;
            // Interior pages collapse the side bar so the step fills the width.
            splitContainer1.Panel1Collapsed = !exterior;
            if (exterior)
            {
                SideBarPanel.BackgroundImage = page.SideBarImage ?? sideBarImage ?? DefaultSideBarImage;
            }

            // Back is disabled only on the first step, whatever the history holds.
            btnBack.Enabled = index > 0;
            btnNext.Enabled = true;
            if (nextText == null)
            {
                nextText = btnNext.Text;
            }
            // A wizard with one step shows Finish straight away.
            btnNext.Text = (index == steps.Count - 1) ? "&Finish" : nextText;

            page.Visible = true;
            page.BringToFront();
            // The page is visible and attached before ShowStep runs.
            page.AttachWizard();
            page.ShowStep();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Shows the first step only if nothing was moved to before the form loaded.
            if (currentStep < 0 && steps.Count > 0)
            {
                ShowStepAt(0);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Finish handlers run before the dialog closes with OK; Next on other steps moves
            // nothing itself and leaves that to NextClicked handlers.
            if (currentStep == steps.Count - 1)
            {
                if (FinishClicked != null)
                {
                    FinishClicked(this, e);
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (NextClicked != null)
            {
                NextClicked(this, e);
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            if (BackClicked != null)
            {
                BackClicked(this, e);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (CancelClicked != null)
            {
                CancelClicked(this, e);
            }
            // Cancel handlers run first, then the dialog closes with Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The title band and button band have a zero MaxSize width with a fixed height (56 and
        /// 35), so only the step area grows; Back and Cancel skip validation.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutControl1 = new LayoutControl();
            this.layoutControlGroup1 = new LayoutControlGroup();
            this.layoutControlGroup2 = new LayoutControlGroup();
            this.layoutControlGroup3 = new LayoutControlGroup();
            this.layoutControlItem1 = new LayoutControlItem();
            this.layoutControlItem2 = new LayoutControlItem();
            this.layoutControlItem3 = new LayoutControlItem();
            this.layoutControlItem5 = new LayoutControlItem();
            this.TopPanel = new PanelControl();
            this.TopLabel = new LabelControl();
            this.TopSubLabel = new LabelControl();
            this.TopLogo = new PictureEdit();
            this.panelControl2 = new PanelControl();
            this.splitContainer1 = new SplitContainer();
            this.SideBarPanel = new PanelControl();
            this.StepPanel = new PanelControl();
            this.BottomPanel = new PanelControl();
            this.btnBack = new SimpleButton();
            this.btnNext = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.layoutControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TopPanel: title, subtitle and logo
            // 
            this.TopPanel.BackColor = Color.White;
            this.TopPanel.Controls.Add(this.TopLabel);
            this.TopPanel.Controls.Add(this.TopSubLabel);
            this.TopPanel.Controls.Add(this.TopLogo);
            this.TopPanel.Location = new Point(6, 3);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new Size(551, 52);
            this.TopPanel.TabIndex = 0;
            this.TopLabel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.TopLabel.AutoEllipsis = true;
            this.TopLabel.Location = new Point(12, 8);
            this.TopLabel.Name = "TopLabel";
            this.TopLabel.Size = new Size(470, 14);
            this.TopLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TopSubLabel.AutoEllipsis = true;
            this.TopSubLabel.Location = new Point(24, 28);
            this.TopSubLabel.Name = "TopSubLabel";
            this.TopSubLabel.Size = new Size(460, 13);
            this.TopSubLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TopLogo.Image = SDResourceAccessor.GetBitmap("SnapDriveServerLogo_32");
            this.TopLogo.SizeMode = PictureBoxSizeMode.CenterImage;
            this.TopLogo.Location = new Point(495, 2);
            this.TopLogo.Name = "TopLogo";
            this.TopLogo.Size = new Size(48, 48);
            this.TopLogo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // panelControl2: side bar and step area
            // 
            this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl2.Controls.Add(this.splitContainer1);
            this.panelControl2.Location = new Point(6, 59);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new Size(551, 276);
            this.panelControl2.TabIndex = 1;
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Size = new Size(551, 276);
            this.splitContainer1.SplitterDistance = 164;
            this.splitContainer1.TabStop = false;
            this.splitContainer1.Panel1.Controls.Add(this.SideBarPanel);
            this.splitContainer1.Panel2.Controls.Add(this.StepPanel);
            this.SideBarPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.SideBarPanel.BackgroundImageLayout = ImageLayout.Stretch;
            this.SideBarPanel.Dock = DockStyle.Fill;
            this.SideBarPanel.Name = "SideBarPanel";
            this.StepPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.StepPanel.Dock = DockStyle.Fill;
            this.StepPanel.Name = "StepPanel";
            // 
            // BottomPanel: the buttons
            // 
            this.BottomPanel.Controls.Add(this.btnBack);
            this.BottomPanel.Controls.Add(this.btnNext);
            this.BottomPanel.Controls.Add(this.btnCancel);
            this.BottomPanel.Location = new Point(6, 339);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new Size(551, 31);
            this.BottomPanel.TabIndex = 2;
            this.btnBack.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBack.CausesValidation = false;
            this.btnBack.Location = new Point(305, 4);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(75, 23);
            this.btnBack.TabIndex = 0;
            this.btnBack.Text = "< &Back";
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            this.btnNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnNext.Location = new Point(386, 4);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(75, 23);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "&Next >";
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.CausesValidation = false;
            this.btnCancel.Location = new Point(471, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // layout: title band and buttons keep their height, the step area takes the rest
            // 
            this.layoutControlItem1.Control = this.TopPanel;
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Location = new Point(0, 0);
            this.layoutControlItem1.Size = new Size(561, 56);
            this.layoutControlItem1.MaxSize = new Size(0, 56);
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 2, 2);
            this.layoutControlItem1.TextVisible = false;
            this.layoutControlGroup3.GroupBordersVisible = false;
            this.layoutControlGroup3.Name = "layoutControlGroup3";
            this.layoutControlGroup3.Location = new Point(0, 0);
            this.layoutControlGroup3.Size = new Size(561, 56);
            this.layoutControlGroup3.Items.AddRange(new BaseLayoutItem[] { this.layoutControlItem1 });
            this.layoutControlItem2.Control = this.panelControl2;
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Location = new Point(0, 56);
            this.layoutControlItem2.Size = new Size(561, 280);
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 2, 2);
            this.layoutControlItem2.TextVisible = false;
            this.layoutControlItem3.Control = this.BottomPanel;
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Location = new Point(0, 0);
            this.layoutControlItem3.Size = new Size(561, 35);
            this.layoutControlItem3.MaxSize = new Size(0, 35);
            this.layoutControlItem3.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 2, 2);
            this.layoutControlItem3.TextVisible = false;
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Name = "layoutControlGroup2";
            this.layoutControlGroup2.Location = new Point(0, 336);
            this.layoutControlGroup2.Size = new Size(561, 35);
            this.layoutControlGroup2.Items.AddRange(new BaseLayoutItem[] { this.layoutControlItem3 });
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.TextVisible = false;
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.TextVisible = false;
            this.layoutControlGroup1.Location = new Point(0, 0);
            this.layoutControlGroup1.Size = new Size(563, 373);
            this.layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] { this.layoutControlGroup3, this.layoutControlItem2, this.layoutControlGroup2 });
            this.layoutControl1.Controls.Add(this.TopPanel);
            this.layoutControl1.Controls.Add(this.panelControl2);
            this.layoutControl1.Controls.Add(this.BottomPanel);
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.TabIndex = 0;
            // 
            // WizardFormBase
            // 
            this.ClientSize = new Size(563, 412);
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "WizardFormBase";
            this.layoutControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
