/*
 * Edits one group's name and lists its customers. Their credit, debit and balance are not stored
 * fields: the grid gets them from the view model per row. The columns are made unbound after the
 * Grid call has created them, and the view then asks viewModel.UnboundData for each of their
 * cells.
 */
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using Market_Customers.Modules2.ViewModels;

namespace Market_Customers.Modules2.Views.groupView
{
    /// <summary>One group and its customers with their balance, credit and debit.</summary>
    public class groupView : XtraUserControl
    {
        readonly MVVMContext mvvmContext = new MVVMContext { ViewModelType = typeof(groupViewModel) };
        readonly TextEdit nameEdit = new TextEdit();

        public groupView()
        {
            mvvmContext.ContainerControl = this;
            mvvmContext.ViewModelSet += (s, e) => Bind(mvvmContext.GetViewModel<groupViewModel>());
        }

        void Bind(groupViewModel viewModel)
        {
            GridControl grid = ViewHelper.Grid(this, "ID", "الرقم", "name", "الإسم", "gsm", "التلفون", "cr", "له", "db", "عليه", "balance", "الرصيد");
            // Columns are looked up by name, so this step must follow the Grid call that adds cr,
            // db and balance.
            foreach (string unbound in new[] { "cr", "db", "balance" })
                ViewHelper.View(grid).Columns[unbound].UnboundType = UnboundColumnType.Decimal;
            // One handler serves all three unbound columns; it hands UnboundData the event args,
            // which name the column and the row.
            ViewHelper.View(grid).CustomUnboundColumnData += (s, e) => viewModel.UnboundData(e);
            ViewHelper.AddRow(ViewHelper.Form(this), "المجموعة", nameEdit);
            var bar = ViewHelper.ButtonBar(this);
            ViewHelper.AddButton(bar, mvvmContext, "حفظ", viewModel.Save, viewModel.CanSave);
            // Enabled only once the customer details collection exists and has a selected row.
            ViewHelper.AddButton(bar, mvvmContext, "عرض العميل", viewModel.ViewCustomer_details, () => viewModel.groupcustomersDetails?.SelectedEntity != null);
            ViewHelper.AddButton(bar, mvvmContext, "إغلاق", viewModel.Close);
            ViewHelper.Bind(nameEdit, viewModel.Entity, "name");
            ViewHelper.ShowEntities(grid, viewModel.groupcustomersDetails);
            ViewHelper.View(grid).DoubleClick += (s, e) => viewModel.ViewCustomer_details();
        }
    }
}
