/*
 * Lists every cus_curr row, one per customer and currency, with credit, debit, balance and last
 * movement, and offers customer and transaction commands on the selected row. The selected check
 * gates each command that needs a row. New customer, refresh and sync work without one. The list
 * reloads through viewModel.Refresh when any of the listed message tokens arrives. customerView
 * also reloads on sender4.
 */
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Market_Customers.Modules2.ViewModels;

namespace Market_Customers.Modules2.Views.cus_currCollectionView
{
    /// <summary>The balances list: each customer's credit, debit and balance per currency.</summary>
    public class cus_currCollectionView : XtraUserControl
    {
        readonly MVVMContext mvvmContext = new MVVMContext { ViewModelType = typeof(cus_currCollectionViewModel) };

        public cus_currCollectionView()
        {
            mvvmContext.ContainerControl = this;
            mvvmContext.ViewModelSet += (s, e) => Bind(mvvmContext.GetViewModel<cus_currCollectionViewModel>());
        }

        void Bind(cus_currCollectionViewModel viewModel)
        {
            GridControl grid = ViewHelper.Grid(this, "name", "الإسم", "gsm", "التلفون", "g_name", "المجموعة", "curr", "العملة",
                "cr", "له", "db", "عليه", "balance", "الرصيد", "d", "آخر حركة");
            var bar = ViewHelper.ButtonBar(this);
            // This is a local function, so each enable test reads SelectedEntity afresh rather
            // than a value captured at bind time.
            bool selected() => viewModel.SelectedEntity != null;
            ViewHelper.AddButton(bar, mvvmContext, "عميل جديد", viewModel.NewCustomer);
            // Both view and edit need a selection, but they call different view model methods:
            // EditCustomer and EditCustomer2.
            ViewHelper.AddButton(bar, mvvmContext, "عرض", viewModel.EditCustomer, selected);
            ViewHelper.AddButton(bar, mvvmContext, "تعديل", viewModel.EditCustomer2, selected);
            ViewHelper.AddButton(bar, mvvmContext, "حركة جديدة", viewModel.NewTransaction1, selected);
            ViewHelper.AddButton(bar, mvvmContext, "تحويل", viewModel.NewTransaction2, selected);
            ViewHelper.AddButton(bar, mvvmContext, "حذف", viewModel.DeleteCustomer, selected);
            ViewHelper.AddButton(bar, mvvmContext, "تحديث", viewModel.Refresh);
            ViewHelper.AddButton(bar, mvvmContext, "مزامنة", viewModel.refresh_sync);
            ViewHelper.ShowEntities(grid, viewModel);
            // A double-click calls EditCustomer, the same method as the view button.
            ViewHelper.View(grid).DoubleClick += (s, e) => viewModel.EditCustomer();
            ViewHelper.ReloadOn(this, viewModel.Refresh, "sender2", "sender3", "sender4", "sender41", "sender_refresh");
        }
    }
}
