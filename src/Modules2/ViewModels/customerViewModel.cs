/*
 * View models for customers: a collection view model that opens customer and transaction documents
 * for the selected row, and a single-customer editor with a transactions panel. Most commands
 * first set static fields (transactionCollectionView.move_tran_flag,
 * customerCollectionView.edit_type, fun.screen_no) and then ask the document manager to open a
 * view, so those values have to be set before the Show call. The editor listens for
 * CustomerCurrencySelected on the "CustomerCurrency" token and reloads its panel when the message
 * names the loaded customer. Save and delete send messages on sender tokens.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Market_Customers.Modules2.Views.transactionCollectionView;
using Market_Customers.Modules2.Views.currencyCollectionView;
using Market_Customers.Modules2.Views.customerCollectionView;
using Market_Customers.Modules2.marketEntities3DataModel;
using Market_Customers.app_code;
using Market_Customers.app_code.sync;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using DevExpress.MVVM.Demos.Common.ViewModel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.Utils;
using DevExpress.MVVM.Demos.Common.DataModel;


namespace Market_Customers.Modules2.ViewModels {
    public class customerCollectionViewModel : CollectionViewModel<customer, long, ImarketEntities3UnitOfWork> {
        public static customerCollectionViewModel Create(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null) {
            // ViewModelSource.Create lets the DevExpress POCO machinery attach commands and
            // services; the protected constructor alone would not.
            return ViewModelSource.Create(() => new customerCollectionViewModel(unitOfWorkFactory));
        }
        protected customerCollectionViewModel(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null)
            : base(unitOfWorkFactory ?? UnitOfWorkSource.GetUnitOfWorkFactory(), x => x.customers) {
        }
        public void UnboundData(DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs arg) {
        }
        protected override void OnSelectedEntityChanged() {
        }
        public void NewTransaction1() {
            // false here and true in NewTransaction2; the transaction view reads the flag when it
            // opens.
            transactionCollectionView.move_tran_flag = false;
            fun.screen_no = 1;
            IDocumentManagerService ds = this.GetService<IDocumentManagerService>();
            cus_currCollectionViewModel.close_old(ds);
            // Needs a selected customer, because SelectedEntity is dereferenced without a null
            // check.
            ds.ShowNewEntityDocument<transaction>(this.SelectedEntity.transactions1, MyEntityInitializer);

        }
        public void NewTransaction2() {
            transactionCollectionView.move_tran_flag = true;
            fun.screen_no = 1;
            IDocumentManagerService ds = this.GetService<IDocumentManagerService>();
            cus_currCollectionViewModel.close_old(ds);
            ds.ShowNewEntityDocument<transaction>(this.SelectedEntity, MyEntityInitializer);
        }
        /// <summary>
        /// Runs on the new entity before it is shown and stamps cus_id with the selected customer's
        /// ID; the as-cast assumes the entity is a transaction.
        /// </summary>
        void MyEntityInitializer<EntityType>(EntityType ent) {
            (ent as transaction).cus_id = this.SelectedEntity.ID;
        }
        public void EditCustomer() {
            // false here and true in EditCustomer2; this picks the mode the customer view reads
            // when it opens.
            Market_Customers.Modules2.Views.customerCollectionView.customerCollectionView.edit_type = false;
            this.GetService<IDocumentManagerService>().ShowExistingEntityDocument<customer, long>(this.SelectedEntity, this.SelectedEntity.ID);
        }
        public void EditCustomer2() {
            Market_Customers.Modules2.Views.customerCollectionView.customerCollectionView.edit_type = true;
            this.GetService<IDocumentManagerService>().ShowExistingEntityDocument<customer, long>(this.SelectedEntity, this.SelectedEntity.ID);
        }
        public void refresh_sync() {
            // Same pattern as the currency list, but passes the "sender41" tag.
            XtraMain.start_firestore(false, null, true, true, "sender41", false);
            Refresh();
        }
    }
    public class customerViewModel : SingleObjectViewModel<customer, long, ImarketEntities3UnitOfWork> {
        public static customerViewModel                                             Create(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null) {
            return ViewModelSource.Create(() => new customerViewModel(unitOfWorkFactory));
        }
        protected customerViewModel(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null)
            : base(unitOfWorkFactory ?? UnitOfWorkSource.GetUnitOfWorkFactory(), x => x.customers, x => x.name) {
            // Entity?.ID is null while no customer is loaded, so the handler then ignores every
            // message. Example: loaded ID 7 and a message with CustomerId 7 and CurrencyId 3 leads
            // to ShowForCustomer(7, 3); a message with CustomerId 8 is ignored.
            Messenger.Default.Register<CustomerCurrencySelected>(this, "CustomerCurrency", (m) => {
                if (Entity?.ID == m.CustomerId) ShowForCustomer(m.CustomerId, m.CurrencyId);
            });
            // Each new editor overwrites this static field, so Instance points at the most
            // recently constructed one.
            Instance = this;
        }
        protected override void OnDestroy() {
            // Unregisters with the same token used in the constructor so the messenger stops
            // calling this view model after it is destroyed.
            Messenger.Default.Unregister<CustomerCurrencySelected>(this, "CustomerCurrency");
            base.OnDestroy();
        }

        public static customerViewModel Instance { get; set; }
        #region LookUp Properties
        public IEntitiesViewModel<group> LookUpgroups
        {
            get
            {
                return GetLookUpEntitiesViewModel(vm => vm.LookUpgroups, x => x.groups);
            }
        }

        public IEntitiesViewModel<transaction> LookUptransactions {
            get {
                return GetLookUpEntitiesViewModel(vm => vm.LookUptransactions, x => x.transactions);
            }
        }

        #endregion
        #region Details Properties
        
        public CollectionViewModel<transaction, long, ImarketEntities3UnitOfWork> CustomerTransactions {
            get {
                // Stays null while no customer is loaded, so a bound grid gets no source.
                if(Entity == null) return null;
                EnsureTxVm();
                return _txVm;
            }
        }
        /// <summary>
        /// Creates the list once. Its first filter matches only rows whose cus_id is 0, so real
        /// rows appear only after ShowForCustomer sets a customer filter.
        /// </summary>
        private void EnsureTxVm() {
            if(_txVm == null) {
                // Shares this editor's unit-of-work factory.
                _txVm = transactionCollectionViewModel.Create(UnitOfWorkFactory);
                _txVm.FilterExpression = t => t.cus_id == 0;
                _txVm.Refresh();
            }
        }
        private CollectionViewModel<transaction, long, ImarketEntities3UnitOfWork> _txVm;
/// <summary>
/// Remember the last customer and currency passed to ShowForCustomer; MyEntityInitializer reads
/// _txCurrencyId for new transactions.
/// </summary>
private long? _txCustomerId;
private long? _txCurrencyId;

public void ShowForCustomer(long customerId, long? currencyId = null) {

    // Reloads only when either value changed. Calling ShowForCustomer(7, 3) twice reloads on the
    // first call only, and ShowForCustomer(7, null) after that reloads again.
    bool needsRefresh = (_txCustomerId != customerId) || (_txCurrencyId != currencyId);

    _txCustomerId = customerId;
    _txCurrencyId = currencyId;

    EnsureTxVm();

    // The filter uses only customerId. It matches rows where the customer owns the transaction
    // (cus_id) or is its second party (t_cus_id); currencyId only affects the reload decision and
    // new transactions.
    _txVm.FilterExpression = t => t.cus_id == customerId || t.t_cus_id == customerId;

    if (needsRefresh)
        _txVm.Refresh();
}

        #endregion
        protected virtual void OnSelectedEntityChanged() {
        }
        void refresh_grid_controls() {
            // module_no 1 sends on "sender4", 2 sends on "sender3", and any other value sends
            // nothing.
            if (fun.module_no == 1) {
                Messenger.Default.Send("This message is sent from Sender 4", "sender4");
            } else if (fun.module_no == 2) {
                Messenger.Default.Send("This message is sent from Sender 3", "sender3");
            }
        }
        /// <summary>
        /// The saved customer shows in the lists at once.
        /// </summary>
        public override void Save() {
            base.Save();
            refresh_grid_controls();
        }
        protected override bool TryClose() {
            // Returns true without calling the base, so closing never prompts about unsaved
            // changes.
            return true;
        }
        public void NewTransaction1() {
            transactionCollectionView.move_tran_flag = false;
            // Uses screen_no 1 and no close_old call, while the underscore variants use screen_no
            // 2 and call close_old first.
            fun.screen_no = 1;
            this.GetService<IDocumentManagerService>().ShowNewEntityDocument<transaction>(this.Entity.transactions1, MyEntityInitializer);
        }
        public void NewTransaction1_() {
            transactionCollectionView.move_tran_flag = false;
            fun.screen_no = 2;
            IDocumentManagerService ds = this.GetService<IDocumentManagerService>();
            cus_currCollectionViewModel.close_old(ds);
            ds.ShowNewEntityDocument<transaction>(this.Entity.transactions1, MyEntityInitializer);

        }
        public void NewTransaction2() {
            transactionCollectionView.move_tran_flag = true;
            fun.screen_no = 1;
            this.GetService<IDocumentManagerService>().ShowNewEntityDocument<transaction>(this.Entity, MyEntityInitializer);
        }
        public void NewTransaction2_() {
            transactionCollectionView.move_tran_flag = true;
            fun.screen_no = 2;
            IDocumentManagerService ds = this.GetService<IDocumentManagerService>();
            cus_currCollectionViewModel.close_old(ds);
            ds.ShowNewEntityDocument<transaction>(this.Entity, MyEntityInitializer);
        }
        /// <summary>
        /// Sets the owner, and takes the currency chosen in the balances list for this document
        /// (ShowForCustomer); none means none is picked.
        /// </summary>
        void MyEntityInitializer<EntityType>(EntityType ent) {
          transaction tx=(ent as transaction);
          tx.cus_id = this.Entity.ID;
          if (_txCurrencyId != null) tx.curr_id = _txCurrencyId.Value;
        }
        public void EditTransaction() {
            fun.screen_no = 1;
            var ds = this.GetService<IDocumentManagerService>();


            // Returns without opening anything when no row is selected in the transactions panel.
            var tx = this.CustomerTransactions.SelectedEntity;
            if (tx == null) return;
            // A transaction with a second customer opens with move_tran_flag true, the same as
            // NewTransaction2.
            if (tx.t_cus_id != null) transactionCollectionView.move_tran_flag = true;
            else transactionCollectionView.move_tran_flag = false;

            // Passes this editor as the document parameter, with the transaction ID as its key.
            ds.ShowExistingEntityDocument<transaction, long>(this, tx.ID);

        }
        public void EditById(long? id) {
            if (id == null) return;
            // Uses screen_no 2, unlike EditTransaction's 1.
            fun.screen_no = 2;
            var ds = this.GetService<IDocumentManagerService>();
            // Searches only the rows loaded under the current filter, so an ID outside the current
            // customer's list returns without opening anything.
            var tx = this.CustomerTransactions.Entities.Where(c => c.ID == id).FirstOrDefault();
            if (tx == null) return;

            if (tx.t_cus_id != null) transactionCollectionView.move_tran_flag = true;
            else transactionCollectionView.move_tran_flag = false;
            ds.ShowExistingEntityDocument<transaction, long>(this, tx.ID);

        }
        public void DeleteCustomer() {
            try {
                // Gets a unit of work from the default factory instead of this editor's own
                // factory.
                ImarketEntities3UnitOfWork work = UnitOfWorkSource.GetUnitOfWorkFactory().CreateUnitOfWork();

                // Expects the customer row to exist; otherwise First() throws
                // InvalidOperationException, which the DbException handler below does not catch.
                var cus = work.customers.Where(x => x.ID == this.Entity.ID).First();
                // && binds tighter than ||, so this finds transactions the customer owns that have
                // a second party, or any transaction where the customer is the second party. A
                // plain owned transaction with t_cus_id null does not block and is removed below.
                var tr = work.transactions.Where(x => x.cus_id == this.Entity.ID && x.t_cus_id!=null || x.t_cus_id == this.Entity.ID).FirstOrDefault();
                if (tr != null) {
                    // Shows a message and leaves everything unchanged.
                    XtraMessageBox.Show("مرتبط بعمليات اخرى");
                    return;
                }
                string caption = "تأكيد الحذف ";
                // The Yes/No prompt includes the customer's name; any answer other than Yes
                // deletes nothing.
                DialogResult result = XtraMessageBox.Show("هل تريد حذف الحساب# " + cus.name + "? ", caption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result == DialogResult.Yes) {
                    // The customer's own transactions are removed in the same save as the
                    // customer, so a failed save keeps both.
                    foreach (var own in work.transactions.Where(x => x.cus_id == this.Entity.ID).ToList())
                        work.transactions.Remove(own);
                    // Make changes to the context
                    work.customers.Remove(cus);
                    work.SaveChanges();
                    // Closes the editor after the save, then sends on "sender_all_trans" and
                    // "sender4" for listeners on those tokens.
                    this.Close();
                    Messenger.Default.Send("This message is sent from Sender all trans", "sender_all_trans");
                    Messenger.Default.Send("This message is sent from Sender 4", "sender4");
                }

                }catch(DevExpress.MVVM.Demos.Common.DataModel.DbException ex)
            {
                // Shows the DbException's own message and caption.
                XtraMessageBox.Show(ex.ErrorMessage, ex.ErrorCaption);
            }
        }
    }
    /// <summary>
    /// Message sent on the "CustomerCurrency" token; only the editor whose loaded customer matches
    /// CustomerId acts on it.
    /// </summary>
    public sealed class CustomerCurrencySelected
    {
        public long CustomerId { get; set; }
        /// <summary>
        /// null passes through to ShowForCustomer and clears the stored currency, so new
        /// transactions get no currency set.
        /// </summary>
        public long? CurrencyId { get; set; }
    }
}
