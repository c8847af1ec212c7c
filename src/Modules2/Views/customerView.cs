/*
 * Shows and edits one customer: name, phone and group in a form, a line of balances per currency,
 * and a grid of the customer's transactions. The fields can be edited when the static edit_type,
 * set by the list that opened the document, is true, or when the customer is new. The transactions
 * and balance line are filled when the view model is set. They are filled again when the
 * sender_remarks or sender4 tokens arrive, or when a CustomerCurrencySelected message arrives.
 * Commands that act on a stored customer stay disabled while the entity is new.
 */
using DevExpress.Mvvm;
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Market_Customers.Modules2.ViewModels;
using Market_Customers.Modules2.marketEntities3DataModel;
using System.Linq;
using System.Windows.Forms;

namespace Market_Customers.Modules2.Views.customerView
{
    /// <summary>One customer: name, phone and group, the balance per currency and the transactions.</summary>
    public class customerView : XtraUserControl
    {
        readonly MVVMContext mvvmContext = new MVVMContext { ViewModelType = typeof(customerViewModel) };
        readonly TextEdit nameEdit = new TextEdit();
        readonly TextEdit gsmEdit = new TextEdit();
        readonly LookUpEdit groupEdit = new LookUpEdit();
        readonly LabelControl balanceLabel = new LabelControl();
        /// <summary>
        /// Kept in a field for ShowTransactions and ShowBalance, which run outside Bind.
        /// </summary>
        customerViewModel viewModel;
        GridControl transactionsGrid;

        public customerView()
        {
            mvvmContext.ContainerControl = this;
            mvvmContext.ViewModelSet += (s, e) => Bind(mvvmContext.GetViewModel<customerViewModel>());
        }

        void Bind(customerViewModel vm)
        {
            viewModel = vm;
            transactionsGrid = ViewHelper.Grid(this, "date_", "التاريخ", "in", "النوع", "out", "المبلغ", "remarks", "البيان", "curr_id", "العملة", "t_cus_id", "إلى/من");
            ViewHelper.ShowNames(transactionsGrid, "in", "curr_id", "t_cus_id");
            var form = ViewHelper.Form(this);
            ViewHelper.AddRow(form, "الإسم", nameEdit);
            ViewHelper.AddRow(form, "التلفون", gsmEdit);
            ViewHelper.AddRow(form, "المجموعة", groupEdit);
            ViewHelper.AddRow(form, "الرصيد", balanceLabel);
            var bar = ViewHelper.ButtonBar(this);
            // Editing is allowed for a new customer even when edit_type is false, so adding a
            // customer never opens read-only.
            bool editable() => customerCollectionView.customerCollectionView.edit_type || vm.IsNew();
            ViewHelper.AddButton(bar, mvvmContext, "حفظ", vm.Save, () => editable() && vm.CanSave());
            ViewHelper.AddButton(bar, mvvmContext, "حركة جديدة", vm.NewTransaction1_, () => !vm.IsNew());
            ViewHelper.AddButton(bar, mvvmContext, "تحويل", vm.NewTransaction2_, () => !vm.IsNew());
            ViewHelper.AddButton(bar, mvvmContext, "تعديل الحركة", vm.EditTransaction, () => vm.CustomerTransactions?.SelectedEntity != null);
            ViewHelper.AddButton(bar, mvvmContext, "حذف", vm.DeleteCustomer, () => !vm.IsNew());
            ViewHelper.AddButton(bar, mvvmContext, "إغلاق", vm.Close);
            ViewHelper.ShowLookUp(groupEdit, vm.LookUpgroups);
            ViewHelper.Bind(nameEdit, vm.Entity, "name");
            ViewHelper.Bind(gsmEdit, vm.Entity, "gsm");
            ViewHelper.Bind(groupEdit, vm.Entity, "g_id");
            // Read-only is set once, from editable() at bind time, so a later change of edit_type
            // does not reach these editors.
            nameEdit.Properties.ReadOnly = gsmEdit.Properties.ReadOnly = groupEdit.Properties.ReadOnly = !editable();
            // CustomerTransactions may still be null here, and the grid then gets no data source
            // in this step.
            if (vm.CustomerTransactions != null)
                ViewHelper.ShowEntities(transactionsGrid, vm.CustomerTransactions);
            ViewHelper.View(transactionsGrid).DoubleClick += (s, e) => vm.EditTransaction();
            // The handler runs on the control's thread through ViewHelper.Invoke. The per-currency
            // display runs only when the message is for this document's customer, but the balance
            // line is rebuilt for any message.
            Messenger.Default.Register<CustomerCurrencySelected>(this, "sender_cus_id", m => ViewHelper.Invoke(this, () =>
            {
                if (vm.Entity?.ID == m.CustomerId) vm.ShowForCustomer(m.CustomerId, m.CurrencyId);
                ShowBalance();
            }));
            // Unregistered on dispose so the messenger stops calling into a closed document.
            Disposed += (s, e) => Messenger.Default.Unregister<CustomerCurrencySelected>(this, "sender_cus_id");
            // Either token triggers a reload, and sender4 is also a token the balances list
            // reloads on.
            ViewHelper.ReloadOn(this, () => { ShowTransactions(); vm.CustomerTransactions?.Refresh(); ShowBalance(); }, "sender_remarks", "sender4");
            ShowTransactions();
            ShowBalance();
        }

        /// <summary>The saved customer's transactions, however the document was opened.</summary>
        void ShowTransactions()
        {
            // A new or missing entity has no transactions to show, so it is skipped. This call
            // passes only the customer ID, unlike the message handler's call, which also passes a
            // currency.
            if (viewModel.Entity != null && !viewModel.IsNew())
                viewModel.ShowForCustomer(viewModel.Entity.ID);
        }

        /// <summary>The customer's rows of the cus_curr view, one per currency.</summary>
        void ShowBalance()
        {
            if (viewModel.Entity == null || viewModel.IsNew())
                return;
            long id = viewModel.Entity.ID;
            // A fresh unit of work is created on each call, so the view is queried again. The
            // view's ID is the customer ID, which gives one row per currency.
            var balances = UnitOfWorkSource.GetUnitOfWorkFactory().CreateUnitOfWork().cus_curr.Where(x => x.ID == id).ToList();
            // Each row becomes its balance and currency name, and rows are joined by three spaces.
            // Rows 150 USD and -20 EUR give "150 USD   -20 EUR". A null balance leaves only "
            // USD".
            balanceLabel.Text = string.Join("   ", balances.Select(x => x.balance + " " + x.curr));
        }
    }
}
