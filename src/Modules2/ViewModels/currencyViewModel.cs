/*
 * View models for currency records: a collection view model that lists currencies, and a
 * single-object view model that edits one currency and shows its transactions as a details list.
 * Both are built through ViewModelSource.Create. Both fall back to the default unit-of-work
 * factory when none is passed. The collection's refresh_sync calls XtraMain.start_firestore with
 * the "sender6" tag and then reloads. The editor sends a "sender6" message when it closes. Opening
 * a transaction from the details list resets two static flags before the document manager shows
 * it.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.MVVM.Demos.Common.ViewModel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Market_Customers.Modules2.Views.transactionCollectionView;
using Market_Customers.Modules2.marketEntities3DataModel;
using Market_Customers.app_code.sync;
using DevExpress.MVVM.Demos.Common.DataModel;

namespace Market_Customers.Modules2.ViewModels {
    public class currencyCollectionViewModel : CollectionViewModel<currency, long, ImarketEntities3UnitOfWork> {
        public static currencyCollectionViewModel Create(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null) {
            // Going through ViewModelSource lets the DevExpress POCO machinery attach commands and
            // services; calling the protected constructor directly would skip that.
            return ViewModelSource.Create(() => new currencyCollectionViewModel(unitOfWorkFactory));
        }
        protected currencyCollectionViewModel(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null)
            : base(unitOfWorkFactory ?? UnitOfWorkSource.GetUnitOfWorkFactory(), x => x.currencies) {
        }
        public void refresh_sync() {
            // Refresh runs as soon as the sync call returns, so the grid reloads from whatever the
            // local store holds at that point.
            XtraMain.start_firestore(false, null, true, true, "sender6", false);
            Refresh();
        }

    }
    public class currencyViewModel : SingleObjectViewModel<currency, long, ImarketEntities3UnitOfWork> {
        public static currencyViewModel Create(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null) {
            return ViewModelSource.Create(() => new currencyViewModel(unitOfWorkFactory));
        }
        protected currencyViewModel(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null)
            : base(unitOfWorkFactory ?? UnitOfWorkSource.GetUnitOfWorkFactory(), x => x.currencies, x => x.name) {
        }

        #region LookUp Properties
        public IEntitiesViewModel<transaction> LookUptransactions {
            get {
                // The vm => vm.LookUptransactions expression names this very property, which ties
                // the lookup list to it in the base class.
                return GetLookUpEntitiesViewModel(vm => vm.LookUptransactions, x => x.transactions);
            }
        }

        #endregion
        public void UnboundData(DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs arg) {
        }

        /// <summary>
        /// Clears the shared edit and transfer flags first because the transaction view reads them
        /// when it opens; with no transaction row selected it does nothing.
        /// </summary>
        public void ViewTransaction_details() {
            Market_Customers.Modules2.Views.customerCollectionView.customerCollectionView.edit_type = false;
            transactionCollectionView.move_tran_flag = false;
            if (currencytransactionssDetails.SelectedEntity == null) return;
            this.GetService<IDocumentManagerService>().ShowExistingEntityDocument<transaction, long>(currencytransactionssDetails.SelectedEntity, currencytransactionssDetails.SelectedEntity.ID);
        }
        void refresh_grid_controls() {
            // Only recipients registered for the "sender6" token receive this; the message text
            // itself carries no data.
            Messenger.Default.Send("This message is sent from Sender 6", "sender6");
        }
        /// <summary>
        /// Asks to save unsaved changes first (the base's prompt), then sends the refresh broadcast.
        /// </summary>
        protected override bool TryClose() {
            // The base result is kept and returned, but the broadcast below is sent even when the
            // close is refused.
            bool close = base.TryClose();
            refresh_grid_controls();
            return close;
        }
        #region Details Properties
        public CollectionViewModel<transaction, long, ImarketEntities3UnitOfWork> currencytransactionssDetails {
            get {
                // The details list holds the transactions whose curr_id equals this currency's
                // key, and the setter lambda writes that key into curr_id of rows added through
                // it.
                return GetDetailsCollectionViewModel(x => x.currencytransactionssDetails,
                     x => x.transactions, x => x.curr_id, (x, key) => x.curr_id = key);
            }
        }
        #endregion
    }
}
