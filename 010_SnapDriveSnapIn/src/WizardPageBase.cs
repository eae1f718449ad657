using System.Windows.Forms;
using System.ComponentModel;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Base class for deriving from wizard 97 pages
    /// </summary>
    public class WizardPageBase : DevExpress.XtraEditors.XtraUserControl
    {
        private System.Drawing.Font labelFont;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Defaults to None until a derived page or the LayOut setter picks a layout.
        /// </summary>
        protected PageLayOut pageLayout = PageLayOut.None;
        /// <summary>
        /// Event delegate for the Wizard97 SetActive event 
        /// </summary>
        public event System.EventHandler SetActive;

        /// <summary>
        /// Triggers when the KillActive event occurs
        /// </summary>
        public event System.EventHandler KillActive;

        /// <summary>
        /// Triggers when the ValidateStep event occurs
        /// </summary>
        public event System.ComponentModel.CancelEventHandler ValidateStep;
        /// <summary>
        /// Null when the default constructor is used. AttachWizard, OnNext, OnPrevious and the
        /// Enable/Disable methods then throw until Wizard is set.
        /// </summary>
        private WizardFormBase ParentWizard;
        private System.Drawing.Image topLogo;
        private System.Drawing.Image sideBarLogo;
        private System.Drawing.Image sideBarImage;
        /// <summary>
        /// Only OnCancel sets this to true. Nothing in this class resets it except the Cancelled
        /// setter.
        /// </summary>
        private bool m_bCancelled = false;
        private bool m_bExpandRunning = false;

        /// <summary>
        /// Shows the page
        /// </summary>
        public void ShowStep()
        {
            OnSetActive();
        }

        /// <summary>
        /// Steps to the next page
        /// </summary>
        /// <param name="szStepName">Step name passed on to the wizard</param>
        protected virtual void OnNext(string szStepName)
        {
            // KillActive is raised before MoveNext, so handlers run while this page is still the
            // current one.
            OnKillActive();
            Wizard.MoveNext(szStepName);
        }

        /// <summary>
        /// Steps to the previous page
        /// </summary>
        /// <param name="szStepName">Step name passed on to the wizard</param>
        protected virtual void OnPrevious(string szStepName)
        {
            OnKillActive();
            Wizard.MovePrevious(szStepName);
        }

        /// <summary>
        /// Validates the page when the wizard finishes
        /// </summary>
        protected virtual void OnFinish()
        {
            // Finish raises ValidateStep with a fresh CancelEventArgs and does nothing else here.
            // Overrides decide what a Cancel from a handler means.
            CancelEventArgs arg = new CancelEventArgs();
            OnValidateStep(arg);
        }

        /// <summary>
        /// Cancels the Wizard
        /// </summary>
        protected virtual void OnCancel()
        {
            // Both Cancel and the closing of the form end up here. The only effect is setting
            // Cancelled; there is no navigation.
            Cancelled = true;
        }

        /// <summary>
        /// Event delegator for the SetActive event
        /// </summary>
        protected virtual void OnSetActive()
        {
            System.EventArgs e = new System.EventArgs();
            // Pages may have no handlers, hence the null checks before raising.
            if (SetActive != null)
            {
                SetActive(this, e);
            }
        }

        /// <summary>
        /// Event delegator for the KillActive event
        /// </summary>
        protected virtual void OnKillActive()
        {
            System.EventArgs e = new System.EventArgs();
            if (KillActive != null)
            {
                KillActive(this, e);
            }
        }

        /// <summary>
        /// Event delegator for the ValidateStep event
        /// </summary>
        /// <param name="e">Cancelargs to pass to the event</param>
        protected virtual void OnValidateStep(CancelEventArgs e)
        {
            if (ValidateStep != null)
            {
                ValidateStep(this, e);
            }
        }

        /// <summary>
        /// Constructor 
        /// Sets the parent wizard to the passed in wizard
        /// </summary>
        /// <param name="wizard">Parent wizard</param>
        public WizardPageBase(WizardFormBase wizard)
        {
            //allow this to be used for inheritance
            Wizard = wizard;
            // Wizard is assigned before InitializeComponent. CausesValidation is then forced false
            // even though the designer code already sets it.
            InitializeComponent();
            //Set CausesValidation false so that the page can be selected by default
            CausesValidation = false;
        }
        /// <summary>
        /// Default constructor
        /// </summary>
        public WizardPageBase() : 
            base() 
        {
            
            InitializeComponent();
            
        }

        /// <summary>
        /// Attaches event handlers to the Wizard Controls
        /// </summary>
        public void AttachWizard()
        {
            // Each call adds another set of handlers. Attaching twice makes one Next click
            // validate and advance twice, and one DetachWizard removes only one set.
            Wizard.NextClicked += new System.EventHandler(Wizard_OnNextClicked);
            Wizard.BackClicked += new System.EventHandler(Wizard_OnBackClicked);
            Wizard.FinishClicked += new System.EventHandler(Wizard_OnFinishClicked);
            Wizard.CancelClicked += new System.EventHandler(Wizard_OnCancelClicked);
            Wizard.FormClosing += new FormClosingEventHandler(Wizard_FormClosing);
        }

        /// <summary>
        /// Detaches event handlers from the Wizard Conttrols
        /// </summary>
        public void DetachWizard()
        {
            // Removal matches delegates by target and method, so these new instances remove the
            // ones added in AttachWizard.
            Wizard.NextClicked -= new System.EventHandler(Wizard_OnNextClicked);
            Wizard.BackClicked -= new System.EventHandler(Wizard_OnBackClicked);
            Wizard.FinishClicked -= new System.EventHandler(Wizard_OnFinishClicked);
            Wizard.CancelClicked -= new System.EventHandler(Wizard_OnCancelClicked);
            Wizard.FormClosing -= new FormClosingEventHandler(Wizard_FormClosing);
        }

        /// <summary>
        /// Enables the Wizards controls
        /// </summary>
        public virtual void EnableControls()
        {
            Wizard.btnNext.Enabled = true;
        }
        /// <summary>
        /// Disables the Wizards controls
        /// </summary>
        public virtual void DisableControls()
        {
            Wizard.btnNext.Enabled = false;
        }

        #region Event Handlers
        private void Wizard_OnNextClicked(object o, System.EventArgs e)
        {
            // Next validates first. If any ValidateStep handler sets Cancel, the page stays and
            // KillActive is not raised.
            CancelEventArgs arg = new CancelEventArgs();
            OnValidateStep(arg);
            if(!arg.Cancel)
                OnNext(""); 
        }

        private void Wizard_OnBackClicked(object o, System.EventArgs e)
        {
            // Back never validates, so the user can leave a page with invalid input going
            // backwards.
            OnPrevious("");
        }

        private void Wizard_OnFinishClicked(object o, System.EventArgs e)
        {
            OnFinish();
        }

        private void Wizard_OnCancelClicked(object o, System.EventArgs e)
        {
            OnCancel();
        }

        private void Wizard_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Any close of the wizard form marks the page cancelled while the page is attached,
            // including a close that follows Finish.
            OnCancel();
        }
        #endregion

        /// <summary>
        /// Label font
        /// </summary>
        public System.Drawing.Font LabelFont
        {
            get { return this.labelFont; }
            set { this.labelFont = value; }
        }

        /// <summary>
        /// Wizard attached to
        /// </summary>
        public WizardFormBase Wizard
        {
            get { return ParentWizard; }
            set { ParentWizard = value; }
        }

        /// <summary>
        /// Whether the wizard was cancelled
        /// </summary>
        public bool Cancelled
        {
            get { return m_bCancelled; }
            set { m_bCancelled = value; }
        }


        /// <summary>
        /// Not currently used
        /// </summary>
        public bool ExpandRunning
        {
            get { return m_bExpandRunning; }
            set { m_bExpandRunning = value; }
        }

        /// <summary>
        /// Current Layout Type, used to inherit from the correct base-class
        /// </summary>
        public PageLayOut LayOut
        {
            get { return pageLayout; }
            set { pageLayout = value; }
        }

        /// <summary>
        /// The sidebar image 
        /// </summary>
        [Category("Wizard Step"), Browsable(true), Description("Sets the SideBarImage"), DefaultValue(null)]
        public System.Drawing.Image SideBarImage
        {
            get { return this.sideBarImage; }
            set { this.sideBarImage = value; }
        }

        /// <summary>
        /// The sidebar logo
        /// </summary>
        [Category("Wizard Step"), Browsable(true), Description("Sets the SideBarLogo"), DefaultValue(null)]
        public System.Drawing.Image SideBarLogo
        {
            get { return this.sideBarLogo; }
            set { this.sideBarLogo = value; }
        }
        /// <summary>
        /// The top logo
        /// </summary>
        [Category("Wizard Step"), Browsable(true), Description("Sets the SideBarLogo"), DefaultValue(null)]
        public System.Drawing.Image TopLogo
        {
            get { return this.topLogo; }
            set { this.topLogo = value; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPageBase));
            this.SuspendLayout();
            // 
            // WizardPageBase
            // 
            this.CausesValidation = false;
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "WizardPageBase";
            resources.ApplyResources(this, "$this");
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WizardPageBase_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion

        private void WizardPageBase_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Pressing Enter on the page acts like Next: it validates and
            // advances if nothing cancels.
            if (e.KeyCode == Keys.Enter)
                Wizard_OnNextClicked(sender, new System.EventArgs());
        }
    }
}
