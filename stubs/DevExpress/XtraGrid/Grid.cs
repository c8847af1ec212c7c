// Stand-in for DevExpress's grid: a DataGridView showing its DataSource with the main view's Columns
// (made from the source's columns when none are given), their display formats, unbound columns
// filled by CustomUnboundColumnData, and a lookup ColumnEdit's display text. Row handles are the
// rows' indexes. Grouping, band headers, summaries in footers and custom drawing are not rebuilt:
// their settings are plain properties.
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        object dataSource;
        BaseView mainView;

        public GridControl()
        {
            MainView = new GridView();
            AutoGenerateColumns = false;
            // Cells are never editable in this stub; DevExpress's grid view lets users edit cells
            // by default.
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            RowHeadersVisible = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            CellFormatting += OnCellFormatting;
            CurrentCellChanged += (s, e) => View.RaiseFocusedRowChanged();
            CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) View.RaiseDoubleClick(); };
        }

        public BaseView MainView
        {
            get => mainView;
            set
            {
                mainView = value;
                if (value is ColumnView view)
                    view.GridControl = this;
            }
        }

        internal ColumnView View => (ColumnView)mainView;

        public object MenuManager { get; set; }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        /// <summary>
        /// Fixed at true in this stub; DevExpress reports false when its printing library is not
        /// available.
        /// </summary>
        public bool IsPrintingAvailable => true;

        public void BeginUpdate() => SuspendLayout();

        public void EndUpdate()
        {
            View.ApplyColumns();
            ResumeLayout();
        }

        public void ForceInitialize() => CreateControl();

        public new object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                if (View.Columns.Count == 0)
                    View.PopulateColumns();
                base.DataSource = value is IEnumerable list && !(value is IList) && !(value is IListSource) ? list.Cast<object>().ToList() : value;
                View.ApplyColumns();
            }
        }

        void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(Columns[e.ColumnIndex].Tag is GridColumn column))
                return;
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                var args = new CustomColumnDataEventArgs(column, Rows[e.RowIndex].DataBoundItem, e.RowIndex);
                View.RaiseCustomUnboundColumnData(args);
                e.Value = args.Value;
            }
            if (column.ColumnEdit is RepositoryItemLookUpEdit lookUp && lookUp.DataSource is IEnumerable items)
            {
                object value = e.Value;
                e.Value = items.Cast<object>().Where(i => Convert.ToString(Member(i, lookUp.ValueMember)) == Convert.ToString(value))
                    .Select(i => Member(i, lookUp.DisplayMember)).FirstOrDefault();
            }
            if (e.Value is IFormattable formattable && column.DisplayFormat.FormatString.Length > 0)
                e.Value = formattable.ToString(column.DisplayFormat.FormatString, CultureInfo.CurrentCulture);
            e.FormattingApplied = e.Value != null;
        }

        static object Member(object item, string name) => TypeDescriptor.GetProperties(item)[name]?.GetValue(item);
    }

    public class GridGroupSummaryItem
    {
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }
        public GridColumn ShowInGroupColumnFooter { get; set; }
        public SummaryItemType SummaryType { get; set; }
        public object Tag { get; set; }
    }
}

namespace DevExpress.Data
{
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum CustomSummaryProcess { Start, Calculate, Finalize }

    public class CustomSummaryEventArgs : EventArgs
    {
        public object Item { get; set; }
        public bool IsGroupSummary { get; set; }
        public CustomSummaryProcess SummaryProcess { get; set; }
        public int GroupRowHandle { get; set; }
        public object TotalValue { get; set; }
    }

    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);
}

namespace DevExpress.XtraGrid.Columns
{
    public enum UnboundColumnType { Bound, Decimal, String, Object }

    public class GridColumnSummaryItem
    {
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }
    }

    public class GridColumnSummaryItemCollection : List<GridColumnSummaryItem>
    {
        public GridColumnSummaryItem Add(SummaryItemType summaryType, string fieldName, string displayFormat)
        {
            var item = new GridColumnSummaryItem { SummaryType = summaryType, FieldName = fieldName, DisplayFormat = displayFormat };
            Add(item);
            return item;
        }
    }

    public class GridColumn
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public int GroupIndex { get; set; } = -1;
        public Type ColumnType { get; set; } = typeof(object);
        public UnboundColumnType UnboundType { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public RepositoryItem ColumnEdit { get; set; }
        public GridColumnSummaryItemCollection Summary { get; } = new GridColumnSummaryItemCollection();
        internal ColumnView View { get; set; }

        /// <summary>
        /// When FieldName matches none of the grid's columns, this resizes the first column
        /// instead; DevExpress's BestFit fits the column it is called on.
        /// </summary>
        public void BestFit() => View?.GridControl?.AutoResizeColumn(View.GridControl.Columns[FieldName]?.Index ?? 0);
    }

    public class GridColumnCollection : List<GridColumn>
    {
        readonly ColumnView view;

        internal GridColumnCollection(ColumnView view)
        {
            this.view = view;
        }

        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);

        public new void Add(GridColumn column)
        {
            if (Contains(column))
                return;
            column.View = view;
            base.Add(column);
        }

        public new void AddRange(IEnumerable<GridColumn> columns)
        {
            foreach (GridColumn column in columns)
                Add(column);
        }

        public GridColumn AddVisible(string fieldName, string caption)
        {
            var column = new GridColumn { FieldName = fieldName, Caption = caption, VisibleIndex = Count };
            Add(column);
            return column;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public abstract class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The columns and rows of a grid; a row handle is the row's index.</summary>
    public class ColumnView : BaseView
    {
        public ColumnView()
        {
            Columns = new GridColumnCollection(this);
        }

        public GridControl GridControl { get; set; }
        public GridColumnCollection Columns { get; }
        public IEnumerable<GridColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex);

        public event EventHandler FocusedRowChanged;
        public event EventHandler DoubleClick;
        public event EventHandler<CustomColumnDataEventArgs> CustomUnboundColumnData;

        public int RowCount => GridControl?.Rows.Count ?? 0;
        public int DataRowCount => RowCount;
        public int GroupCount => 0;
        /// <summary>
        /// These are plain stored values in this stub, so setting them does not scroll the grid as
        /// it does in DevExpress.
        /// </summary>
        public int TopRowIndex { get; set; }
        public int LeftCoord { get; set; }

        public int FocusedRowHandle
        {
            get => GridControl?.CurrentRow?.Index ?? -1;
            set { if (value >= 0 && value < RowCount) GridControl.CurrentCell = GridControl.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible); }
        }

        public void BeginUpdate() => GridControl?.SuspendLayout();
        public void EndUpdate() => GridControl?.ResumeLayout();
        public void LayoutChanged() => GridControl?.Invalidate();
        public void ClearSelection() => GridControl?.ClearSelection();
        public void BestFitColumns() => GridControl?.AutoResizeColumns();

        public object GetFocusedRow() => GridControl?.CurrentRow?.DataBoundItem;
        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < RowCount ? GridControl.Rows[rowHandle].DataBoundItem : null;
        public DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as DataRowView)?.Row;
        public int GetVisibleRowHandle(int rowVisibleIndex) => rowVisibleIndex < RowCount ? rowVisibleIndex : -1;
        public int GetDataSourceRowIndex(int rowHandle) => rowHandle;
        public int GetParentRowHandle(int rowHandle) => rowHandle;
        public int GetChildRowHandle(int rowHandle, int childIndex) => rowHandle + childIndex;
        public bool IsGroupRow(int rowHandle) => rowHandle < 0;

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object row = GetRow(rowHandle);
            if (row is DataRowView view)
                return view.Row[fieldName];
            return row == null ? null : TypeDescriptor.GetProperties(row)[fieldName]?.GetValue(row);
        }

        /// <summary>
        /// For an unbound column this reads the row's member of that name, not the value
        /// CustomUnboundColumnData supplies as in DevExpress; a row without that field gives null,
        /// or an exception for a DataRowView.
        /// </summary>
        public object GetRowCellValue(int rowHandle, GridColumn column) => GetRowCellValue(rowHandle, column.FieldName);

        /// <summary>The cell's text as the grid shows it, with the column's display format.</summary>
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            DataGridViewColumn shown = GridControl.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == column);
            if (shown != null)
                return Convert.ToString(GridControl.Rows[rowHandle].Cells[shown.Index].FormattedValue);
            return Convert.ToString(GetRowCellValue(rowHandle, column));
        }

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            object row = GetRow(rowHandle);
            if (row is DataRowView view)
                view.Row[column.FieldName] = value;
            else if (row != null)
                TypeDescriptor.GetProperties(row)[column.FieldName]?.SetValue(row, value);
        }

        internal void RaiseFocusedRowChanged() => FocusedRowChanged?.Invoke(this, EventArgs.Empty);
        internal void RaiseDoubleClick() => DoubleClick?.Invoke(this, EventArgs.Empty);
        internal void RaiseCustomUnboundColumnData(CustomColumnDataEventArgs e) => CustomUnboundColumnData?.Invoke(this, e);

        /// <summary>One column for each column of a DataTable, or each plain property of the rows.</summary>
        public void PopulateColumns()
        {
            Columns.Clear();
            object source = GridControl.DataSource;
            if (source is DataView dataView)
                source = dataView.Table;
            if (source is DataTable table)
            {
                foreach (DataColumn c in table.Columns)
                    Columns.AddVisible(c.ColumnName, c.Caption).ColumnType = c.DataType;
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
                    Columns.AddVisible(p.Name, p.DisplayName).ColumnType = p.PropertyType;
            }
        }

        internal void ApplyColumns()
        {
            if (GridControl == null)
                return;
            GridControl.Columns.Clear();
            foreach (GridColumn column in VisibleColumns)
            {
                GridControl.Columns.Add(new DataGridViewTextBoxColumn
                {
                    DataPropertyName = column.UnboundType == UnboundColumnType.Bound ? column.FieldName : null,
                    HeaderText = column.Caption ?? column.FieldName,
                    Name = column.FieldName,
                    Tag = column
                });
            }
        }
    }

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
        /// <summary>
        /// Always true: this stub only asks for unbound values and never raises the event to store
        /// an edited one, as DevExpress does with IsSetData.
        /// </summary>
        public bool IsGetData => true;
        public object Value { get; set; }
    }

    public class ColumnEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }
    }

    public class DragObjectDropEventArgs : EventArgs
    {
        public object DragObject { get; set; }
    }

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }
        public int RowHandle { get; set; }
        public bool Handled { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public System.Drawing.Rectangle Bounds { get; set; }
        public DevExpress.Utils.Drawing.GraphicsCache Cache { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    public class BaseViewInfo
    {
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public class GridOptionsView
    {
        public bool RowAutoHeight { get; set; }
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowFooter { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }

    public class GridOptionsPrint
    {
        public bool PrintDetails { get; set; }
        public bool UsePrintStyles { get; set; }
        public bool AutoWidth { get; set; } = true;
        public bool ExpandAllDetails { get; set; }
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public class GridViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupFooter { get; } = new AppearanceObject();
        public AppearanceObject GroupRow { get; } = new AppearanceObject();
    }

    public class GridView : ColumnView
    {
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridViewAppearances AppearancePrint { get; } = new GridViewAppearances();
        public List<GridGroupSummaryItem> GroupSummary { get; } = new List<GridGroupSummaryItem>();
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        public event CustomSummaryEventHandler CustomSummaryCalculate;

        public void ExpandAllGroups() { }

        public GridViewInfo GetViewInfo() => new GridViewInfo(this);

        /// <summary>The item's sum over the rows; with no grouping every row is in the one group.</summary>
        public object GetGroupSummaryValue(int rowHandle, GridGroupSummaryItem item)
            => Enumerable.Range(0, RowCount).Sum(i => Convert.ToDecimal(GetRowCellValue(i, item.FieldName) is DBNull ? 0 : GetRowCellValue(i, item.FieldName) ?? 0));

        /// <summary>Writes the shown rows as tab-separated text under the column captions.</summary>
        public void ExportToXls(string fileName)
        {
            // DevExpress's ExportToXls writes an Excel workbook; this stub writes plain text lines
            // whatever the file's extension.
            var columns = VisibleColumns.ToList();
            var lines = new List<string> { string.Join("\t", columns.Select(c => c.Caption ?? c.FieldName)) };
            for (int i = 0; i < RowCount; i++)
                lines.Add(string.Join("\t", columns.Select(c => GetRowCellDisplayText(i, c))));
            System.IO.File.WriteAllLines(fileName, lines);
        }
    }

    public class RowHeightEventArgs : EventArgs
    {
        public int RowHandle { get; set; }
        public int RowHeight { get; set; }
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public RepositoryItem RepositoryItem { get; set; }
    }

    public class InitNewRowEventArgs : EventArgs
    {
        public int RowHandle { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridRowInfo
    {
        public int RowHandle { get; set; }
        public System.Drawing.Rectangle Bounds { get; set; }
    }

    public class GridColumnInfoArgs
    {
        public System.Drawing.Rectangle Bounds { get; set; }
    }

    public class GridViewRects
    {
        public int IndicatorWidth { get; set; }
        public int ColumnPanelWidth { get; set; }
    }

    /// <summary>The shown rows' and columns' bounds, read from the DataGridView.</summary>
    public class GridViewInfo : DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo
    {
        readonly GridView view;

        public GridViewInfo(GridView view)
        {
            this.view = view;
            ViewRects = new GridViewRects { ColumnPanelWidth = view.GridControl?.Width ?? 0 };
        }

        DataGridView Grid => view.GridControl;
        public GridViewRects ViewRects { get; }

        public IEnumerable<GridRowInfo> RowsInfo => Enumerable.Range(0, view.RowCount)
            .Select(i => new GridRowInfo { RowHandle = i, Bounds = Grid.GetRowDisplayRectangle(i, false) });

        public IDictionary<GridColumn, GridColumnInfoArgs> ColumnsInfo => Grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Tag is GridColumn)
            .ToDictionary(c => (GridColumn)c.Tag, c => new GridColumnInfoArgs { Bounds = Grid.GetColumnDisplayRectangle(c.Index, false) });

        public int GetColumnLeftCoord(GridColumn column) => ColumnsInfo.TryGetValue(column, out GridColumnInfoArgs info) ? info.Bounds.Left : 0;

        public int CalcRealViewHeight(System.Drawing.Rectangle viewRect, bool min)
            => Grid.ColumnHeadersHeight + Grid.Rows.Cast<DataGridViewRow>().Sum(r => r.Height);
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class GridBand
    {
        public string Caption { get; set; }
        public string Name { get; set; }
        public int VisibleIndex { get; set; }
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
    }

    /// <summary>A grid view whose bands' captions head the grid (the first band's is its title).</summary>
    public class BandedGridView : GridView
    {
        public List<GridBand> Bands { get; } = new List<GridBand>();
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid.ViewInfo
{
    public class BandedGridViewInfo : GridViewInfo
    {
        public BandedGridViewInfo(GridView view) : base(view) { }
    }
}

namespace DevExpress.XtraGrid.Views.Printing
{
    public class PrintRowEventArgs : EventArgs
    {
        public int RowHandle { get; set; }
    }

    public class CancelPrintRowEventArgs : PrintRowEventArgs
    {
        public bool Cancel { get; set; }
    }
}

namespace DevExpress.XtraGrid.Scrolling
{
    public class ScrollInfo
    {
        public bool VScrollVisible { get; set; }
        public int VScrollSize { get; set; }
        public bool HScrollVisible { get; set; }
        public int HScrollSize { get; set; }
    }
}

namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId { FindControlFindButton, FindControlClearButton, GridGroupPanelText, MenuFooterSum, MenuColumnClearSorting }

    /// <summary>The texts the grid shows; Active is the one in use.</summary>
    public class GridLocalizer : DevExpress.Utils.Localization.XtraLocalizer<GridStringId>
    {
        public static GridLocalizer Active { get; set; } = new GridLocalizer();

        /// <summary>
        /// This returns the enum member's name, where DevExpress's localizer returns the English
        /// text for each item.
        /// </summary>
        public override string GetLocalizedString(GridStringId id) => id.ToString();
    }
}
