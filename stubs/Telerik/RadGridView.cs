// Stand-in for the Telerik WinForms grid (Telerik.WinControls.UI), a commercial library that no
// registry serves. It holds only the members that MapowanieKolumn uses and hands the work on to
// WinForms' DataGridView, hosted inside RadGridView and docked to fill it.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public delegate void GridViewCellEventHandler(object sender, GridViewCellEventArgs e);
    public delegate void GridViewCellCancelEventHandler(object sender, GridViewCellCancelEventArgs e);

    public class GridViewCellEventArgs : EventArgs
    {
        public GridViewCellEventArgs(GridViewDataColumn column) { Column = column; }
        public GridViewDataColumn Column { get; private set; }
    }

    /// <summary>
    /// In this stub the args carry only Cancel, unlike Telerik's GridViewCellCancelEventArgs, which
    /// also gives the cell's row and column.
    /// </summary>
    public class GridViewCellCancelEventArgs : CancelEventArgs { }

    public class GridCellElement
    {
        public GridCellElement(object value) { Value = value; }
        public object Value { get; private set; }
    }

    public abstract class GridViewDataColumn
    {
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string HeaderText { get; set; }
        public int Width { get; set; } = 100;
        public bool ReadOnly { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool EnableExpressionEditor { get; set; }

        internal abstract DataGridViewColumn NewGridColumn();
    }

    public class GridViewTextBoxColumn : GridViewDataColumn
    {
        internal override DataGridViewColumn NewGridColumn() { return new DataGridViewTextBoxColumn(); }
    }

    /// <summary>Offers the items of DataSource as that list is when an edit begins.</summary>
    public class GridViewComboBoxColumn : GridViewDataColumn
    {
        public object DataSource { get; set; }

        internal override DataGridViewColumn NewGridColumn() { return new DataGridViewComboBoxColumn(); }
    }

    /// <summary>Every column added here is shown at once as a DataGridView column bound to its FieldName.</summary>
    public class GridViewColumnCollection : Collection<GridViewDataColumn>
    {
        private readonly DataGridView grid;

        internal GridViewColumnCollection(DataGridView grid) { this.grid = grid; }

        public void AddRange(GridViewDataColumn[] columns)
        {
            foreach (GridViewDataColumn column in columns) Add(column);
        }

        protected override void InsertItem(int index, GridViewDataColumn item)
        {
            base.InsertItem(index, item);
            DataGridViewColumn c = item.NewGridColumn();
            c.Name = item.Name;
            c.DataPropertyName = item.FieldName;
            c.HeaderText = item.HeaderText;
            c.Width = item.Width;
            c.ReadOnly = item.ReadOnly;
            c.Visible = item.IsVisible;
            c.Tag = item;
            grid.Columns.Insert(index, c);
        }
    }

    public class GridViewTemplate : ISupportInitialize
    {
        private readonly DataGridView grid;

        internal GridViewTemplate(DataGridView grid)
        {
            this.grid = grid;
            Columns = new GridViewColumnCollection(grid);
        }

        public GridViewColumnCollection Columns { get; private set; }
        public bool AllowAddNewRow { get { return grid.AllowUserToAddRows; } set { grid.AllowUserToAddRows = value; } }
        public bool AllowColumnReorder { get { return grid.AllowUserToOrderColumns; } set { grid.AllowUserToOrderColumns = value; } }
        public bool ShowRowHeaderColumn { get { return grid.RowHeadersVisible; } set { grid.RowHeadersVisible = value; } }
        public bool AutoGenerateColumns { get { return grid.AutoGenerateColumns; } set { grid.AutoGenerateColumns = value; } }
        /// <summary>
        /// Stored but has no effect here. In Telerik these settings switch the column chooser and
        /// grouping on or off.
        /// </summary>
        public bool AllowColumnChooser { get; set; }
        public bool AllowDragToGroup { get; set; }
        public bool EnableGrouping { get; set; }

        /// <summary>
        /// Empty here, so properties set between BeginInit and EndInit apply at once.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadGridView : Control, ISupportInitialize
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false };

        public RadGridView()
        {
            MasterTemplate = new GridViewTemplate(grid);
            Controls.Add(grid);
            grid.CellBeginEdit += Grid_CellBeginEdit;
            grid.CellEndEdit += Grid_CellEndEdit;
        }

        public event GridViewCellCancelEventHandler CellBeginEdit;
        public event GridViewCellEventHandler CellEndEdit;

        public GridViewTemplate MasterTemplate { get; private set; }
        public GridViewColumnCollection Columns { get { return MasterTemplate.Columns; } }
        public object DataSource { get { return grid.DataSource; } set { grid.DataSource = value; } }
        public GridCellElement CurrentCell { get { return new GridCellElement(grid.CurrentCell.Value); } }
        /// <summary>
        /// Stored only. In Telerik it shows or hides the panel where columns are dragged to group
        /// the rows.
        /// </summary>
        public bool ShowGroupPanel { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            GridViewCellCancelEventArgs args = new GridViewCellCancelEventArgs();
            if (CellBeginEdit != null) CellBeginEdit(this, args);
            e.Cancel = args.Cancel;
            // The items are taken after the caller's handler, which may change the list in place.
            GridViewComboBoxColumn combo = grid.Columns[e.ColumnIndex].Tag as GridViewComboBoxColumn;
            if (combo != null)
            {
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)grid[e.ColumnIndex, e.RowIndex];
                cell.Items.Clear();
                foreach (object item in (IEnumerable)combo.DataSource) cell.Items.Add(item);
            }
        }

        private void Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The chosen value is written to the bound row before the caller hears of it.
            BindingContext[grid.DataSource].EndCurrentEdit();
            if (CellEndEdit != null) CellEndEdit(this, new GridViewCellEventArgs((GridViewDataColumn)grid.Columns[e.ColumnIndex].Tag));
        }
    }
}
