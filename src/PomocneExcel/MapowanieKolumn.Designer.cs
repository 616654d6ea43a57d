namespace PomocneExcel
{
    partial class MapowanieKolumn
    {
        private System.ComponentModel.IContainer components = null;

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
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.radGridViewKolumny = new Telerik.WinControls.UI.RadGridView();
            ((System.ComponentModel.ISupportInitialize)(this.radGridViewKolumny)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridViewKolumny.MasterTemplate)).BeginInit();
            this.SuspendLayout();
            // 
            // radGridViewKolumny
            // 
            this.radGridViewKolumny.BackColor = System.Drawing.SystemColors.Control;
            this.radGridViewKolumny.Cursor = System.Windows.Forms.Cursors.Default;
            this.radGridViewKolumny.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radGridViewKolumny.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.radGridViewKolumny.ForeColor = System.Drawing.SystemColors.ControlText;
            this.radGridViewKolumny.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radGridViewKolumny.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.radGridViewKolumny.MasterTemplate.AllowAddNewRow = false;
            this.radGridViewKolumny.MasterTemplate.AllowColumnChooser = false;
            this.radGridViewKolumny.MasterTemplate.AllowColumnReorder = false;
            this.radGridViewKolumny.MasterTemplate.AllowDragToGroup = false;
            this.radGridViewKolumny.MasterTemplate.AutoGenerateColumns = false;
            gridViewTextBoxColumn1.EnableExpressionEditor = false;
            gridViewTextBoxColumn1.FieldName = "Source";
            gridViewTextBoxColumn1.HeaderText = "Żrodłowa";
            gridViewTextBoxColumn1.Name = "Source";
            gridViewTextBoxColumn1.ReadOnly = true;
            gridViewTextBoxColumn1.Width = 160;
            this.radGridViewKolumny.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn1});
            this.radGridViewKolumny.MasterTemplate.EnableGrouping = false;
            this.radGridViewKolumny.MasterTemplate.ShowRowHeaderColumn = false;
            this.radGridViewKolumny.Name = "radGridViewKolumny";
            this.radGridViewKolumny.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.radGridViewKolumny.ShowGroupPanel = false;
            this.radGridViewKolumny.Size = new System.Drawing.Size(320, 305);
            this.radGridViewKolumny.TabIndex = 2;
            this.radGridViewKolumny.CellBeginEdit += new Telerik.WinControls.UI.GridViewCellCancelEventHandler(this.radGridViewKolumny_CellBeginEdit);
            this.radGridViewKolumny.CellEndEdit += new Telerik.WinControls.UI.GridViewCellEventHandler(this.radGridViewKolumny_CellEndEdit);
            // 
            // MapowanieKolumn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radGridViewKolumny);
            this.Name = "MapowanieKolumn";
            this.Size = new System.Drawing.Size(320, 305);
            ((System.ComponentModel.ISupportInitialize)(this.radGridViewKolumny.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridViewKolumny)).EndInit();
            this.ResumeLayout(false);

        }

        private Telerik.WinControls.UI.RadGridView radGridViewKolumny;
    }
}
