namespace Data_Acquisition
{
    partial class Form_DownloadData
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton toolStripButton_SaveToDB;
        private System.Windows.Forms.ToolStripButton toolStripButton_EraseMem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_DownloadData));
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_SaveToDB = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_EraseMem = new System.Windows.Forms.ToolStripButton();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_SaveToDB,
            this.toolStripButton_EraseMem});
            this.toolStrip2.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip2.Location = new System.Drawing.Point(0, 25);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(952, 23);
            this.toolStrip2.TabIndex = 2;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripButton_SaveToDB
            // 
            this.toolStripButton_SaveToDB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_SaveToDB.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_SaveToDB.Image")));
            this.toolStripButton_SaveToDB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_SaveToDB.Name = "toolStripButton_SaveToDB";
            this.toolStripButton_SaveToDB.Size = new System.Drawing.Size(23, 20);
            this.toolStripButton_SaveToDB.Text = "Save to database";
            this.toolStripButton_SaveToDB.Click += new System.EventHandler(this.toolStripButton_SaveToDB_Click);
            // 
            // toolStripButton_EraseMem
            // 
            this.toolStripButton_EraseMem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_EraseMem.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_EraseMem.Image")));
            this.toolStripButton_EraseMem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_EraseMem.Name = "toolStripButton_EraseMem";
            this.toolStripButton_EraseMem.Size = new System.Drawing.Size(23, 20);
            this.toolStripButton_EraseMem.Text = "Erase memory";
            this.toolStripButton_EraseMem.Click += new System.EventHandler(this.toolStripButton_EraseMem_Click);
            // 
            // Form_DownloadData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(952, 686);
            this.Controls.Add(this.toolStrip2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form_DownloadData";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_DownloadData_FormClosed);
            this.Controls.SetChildIndex(this.toolStrip2, 0);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
