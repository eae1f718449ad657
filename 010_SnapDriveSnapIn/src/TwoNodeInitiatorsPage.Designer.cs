namespace SnapDriveSnapIn
{
    partial class TwoNodeInitiatorsPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TwoNodeInitiatorsPage));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.listBoxMain = new System.Windows.Forms.ListBox();
            this.listBoxLatest = new System.Windows.Forms.ListBox();
            this.RemoveBtn = new System.Windows.Forms.Button();
            this.AddBtn = new System.Windows.Forms.Button();
            this.ClusterNodeListBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // listBoxMain
            // 
            this.listBoxMain.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxMain, "listBoxMain");
            this.listBoxMain.Name = "listBoxMain";
            this.listBoxMain.DoubleClick += new System.EventHandler(this.listBoxMain_DoubleClick);
            // 
            // listBoxLatest
            // 
            this.listBoxLatest.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxLatest, "listBoxLatest");
            this.listBoxLatest.Name = "listBoxLatest";
            this.listBoxLatest.DoubleClick += new System.EventHandler(this.listBoxLatest_DoubleClick);
            // 
            // RemoveBtn
            // 
            resources.ApplyResources(this.RemoveBtn, "RemoveBtn");
            this.RemoveBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RemoveBtn.ForeColor = System.Drawing.Color.White;
            this.RemoveBtn.Name = "RemoveBtn";
            this.RemoveBtn.Click += new System.EventHandler(this.RemoveBtn_Click);
            // 
            // AddBtn
            // 
            resources.ApplyResources(this.AddBtn, "AddBtn");
            this.AddBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.AddBtn.ForeColor = System.Drawing.Color.White;
            this.AddBtn.Name = "AddBtn";
            this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
            // 
            // ClusterNodeListBox
            // 
            this.ClusterNodeListBox.FormattingEnabled = true;
            resources.ApplyResources(this.ClusterNodeListBox, "ClusterNodeListBox");
            this.ClusterNodeListBox.Name = "ClusterNodeListBox";
            // 
            // TwoNodeInitiatorsPage
            // 
            this.Controls.Add(this.ClusterNodeListBox);
            this.Controls.Add(this.RemoveBtn);
            this.Controls.Add(this.AddBtn);
            this.Controls.Add(this.listBoxLatest);
            this.Controls.Add(this.listBoxMain);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "TwoNodeInitiatorsPage";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ListBox listBoxMain;
        private System.Windows.Forms.ListBox listBoxLatest;
        private System.Windows.Forms.Button AddBtn;
        private System.Windows.Forms.Button RemoveBtn;
        private System.Windows.Forms.ListBox ClusterNodeListBox;
    }
}
