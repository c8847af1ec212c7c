/*
 * Lists every transaction with its account, date, sign, amount, remarks, currency and target
 * account. The two account columns show customer names read from each row's navigation properties.
 * The class also holds move_tran_flag, which transactionView reads to decide whether to show the
 * target account field.
 */
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using Market_Customers.Modules2.ViewModels;
using Market_Customers.Modules2.marketEntities3DataModel;

namespace Market_Customers.Modules2.Views.transactionCollectionView
{
    /// <summary>All transactions.</summary>
    public class transactionCollectionView : XtraUserControl
    {
        /// <summary>True while the transaction document being opened is a transfer to another customer.</summary>
        public static bool move_tran_flag;

        readonly MVVMContext mvvmContext = new MVVMContext { ViewModelType = typeof(transactionCollectionViewModel) };

        public transactionCollectionView()
        {
            mvvmContext.ContainerControl = this;
            mvvmContext.ViewModelSet += (s, e) => Bind(mvvmContext.GetViewModel<transactionCollectionViewModel>());
        }

        void Bind(transactionCollectionViewModel viewModel)
        {
            GridControl grid = ViewHelper.Grid(this, "ID", "الرقم", "customer", "الحساب", "date_", "التاريخ", "in", "النوع", "out", "المبلغ",
                "remarks", "البيان", "curr_id", "العملة", "customer1", "إلى الحساب");
            // customer and customer1 are navigation properties, not text, so their columns are
            // made unbound strings and filled by the handler below.
            ViewHelper.View(grid).Columns["customer"].UnboundType = ViewHelper.View(grid).Columns["customer1"].UnboundType = UnboundColumnType.String;
            ViewHelper.View(grid).CustomUnboundColumnData += (s, e) =>
                e.Value = (e.Column.FieldName == "customer" ? ((transaction)e.Row).customer : ((transaction)e.Row).customer1)?.name;
            ViewHelper.ShowNames(grid, "in", "curr_id");
            var bar = ViewHelper.ButtonBar(this);
            ViewHelper.AddButton(bar, mvvmContext, "حركة جديدة", viewModel.NewTransaction1);
            ViewHelper.ListCommands(this, bar, mvvmContext, grid, viewModel, viewModel.refresh_sync, "sender_all_trans");
        }
    }
}
