/*
 * Editable list of all transactions. refresh_sync calls start_firestore with "sender_all_trans",
 * the same string DeleteCustomer uses as a message token, then reloads. NewTransaction1 clears
 * move_tran_flag, sets screen_no to 20, closes still-new transaction editors through close_old and
 * opens a new transaction document.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.MVVM.Demos.Common.DataModel;
using DevExpress.MVVM.Demos.Common.ViewModel;
using Market_Customers.Modules2.marketEntities3DataModel;
using Market_Customers.Modules2.Views.transactionCollectionView;
using DevExpress.Mvvm;
using Market_Customers.Modules2.Views.customerCollectionView;

namespace Market_Customers.Modules2.ViewModels {
    [POCOViewModel]
    public class transactionCollectionViewModel : CollectionViewModel<transaction, long, ImarketEntities3UnitOfWork> {
        public static transactionCollectionViewModel Create(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null) {
            return ViewModelSource.Create(() => new transactionCollectionViewModel(unitOfWorkFactory));
        }

        protected transactionCollectionViewModel(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null)
            : base(unitOfWorkFactory ?? UnitOfWorkSource.GetUnitOfWorkFactory(), x => x.transactions) {
        }
        public void refresh_sync()
        {
            XtraMain.start_firestore(false, null, true, true, "sender_all_trans", false);
            Refresh();
        }
        public void NewTransaction1()
        {

            transactionCollectionView.move_tran_flag = false;
            fun.screen_no = 20;
            var ds = this.GetService<IDocumentManagerService>();
            cus_currCollectionViewModel.close_old(ds);
            // The list itself is passed as the parent, so no customer row presets the new
            // transaction.
            ds.ShowNewEntityDocument<transaction>(
                this,
                MyEntityInitializer);
        }

        

        // Called when a new entity is created.
        void MyEntityInitializer<EntityType>(EntityType ent)
        {
          

        }

    }
}
