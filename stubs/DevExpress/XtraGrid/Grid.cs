// Stand-in for DevExpress's grid: a DataGridView showing its DataSource, with the view's Columns
// (made from the source's columns when none are given) and unbound columns filled by
// CustomUnboundColumnData.
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        object dataSource;

        public GridControl()
        {
            MainView = new GridView(this);
            AutoGenerateColumns = false;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            RowHeadersVisible = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            CellFormatting += OnCellFormatting;
            CurrentCellChanged += (s, e) => MainView.RaiseFocusedRowChanged();
            CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) MainView.RaiseDoubleClick(); };
        }

        public GridView MainView { get; set; }

        public new object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                if (MainView.Columns.Count == 0)
                    MainView.PopulateColumns();
                MainView.ApplyColumns();
                base.DataSource = value is IEnumerable list && !(value is IList) && !(value is IListSource) ? list.Cast<object>().ToList() : value;
            }
        }

        void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(Columns[e.ColumnIndex].Tag is GridColumn column) || column.UnboundType == UnboundColumnType.Bound)
                return;
            var args = new CustomColumnDataEventArgs(column, Rows[e.RowIndex].DataBoundItem, e.RowIndex);
            MainView.RaiseCustomUnboundColumnData(args);
            e.Value = args.Value;
            e.FormattingApplied = args.Value != null;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum UnboundColumnType { Bound, Decimal, String, Object }

    public class GridColumn
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public UnboundColumnType UnboundType { get; set; }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);

        public GridColumn AddVisible(string fieldName, string caption)
        {
            var column = new GridColumn { FieldName = fieldName, Caption = caption };
            Add(column);
            return column;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, object row, int listSourceRowIndex)
        {
            Column = column;
            Row = row;
            ListSourceRowIndex = listSourceRowIndex;
        }

        public GridColumn Column { get; }
        public object Row { get; }
        public int ListSourceRowIndex { get; }
        public bool IsGetData => true;
        public object Value { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView
    {
        readonly GridControl grid;

        public GridView(GridControl grid)
        {
            this.grid = grid;
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public event EventHandler FocusedRowChanged;
        public event EventHandler DoubleClick;
        public event EventHandler<CustomColumnDataEventArgs> CustomUnboundColumnData;

        public int RowCount => grid.Rows.Count;

        public object GetFocusedRow() => grid.CurrentRow?.DataBoundItem;

        public object GetRow(int rowHandle) => grid.Rows[rowHandle].DataBoundItem;

        internal void RaiseFocusedRowChanged() => FocusedRowChanged?.Invoke(this, EventArgs.Empty);

        internal void RaiseDoubleClick() => DoubleClick?.Invoke(this, EventArgs.Empty);

        internal void RaiseCustomUnboundColumnData(CustomColumnDataEventArgs e) => CustomUnboundColumnData?.Invoke(this, e);

        /// <summary>One column for each column of a DataTable, or each plain property of the rows.</summary>
        public void PopulateColumns()
        {
            Columns.Clear();
            object source = grid.DataSource;
            if (source is DataView view)
                source = view.Table;
            if (source is DataTable table)
            {
                foreach (DataColumn c in table.Columns)
                    Columns.AddVisible(c.ColumnName, c.Caption);
                return;
            }
            Type rowType = source?.GetType().GetInterfaces().Concat(new[] { source.GetType() })
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
            if (rowType == null)
                return;
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(rowType))
            {
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                if (t.IsPrimitive || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime))
                    Columns.AddVisible(p.Name, p.DisplayName);
            }
        }

        internal void ApplyColumns()
        {
            grid.Columns.Clear();
            foreach (GridColumn column in Columns.Where(c => c.Visible))
            {
                grid.Columns.Add(new DataGridViewTextBoxColumn
                {
                    DataPropertyName = column.UnboundType == UnboundColumnType.Bound ? column.FieldName : null,
                    HeaderText = column.Caption ?? column.FieldName,
                    Name = column.FieldName,
                    Tag = column
                });
            }
        }
    }
}
