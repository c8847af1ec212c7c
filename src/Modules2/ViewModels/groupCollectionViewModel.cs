/*
 * Editable list of group rows taken from the groups set of the unit of work; refresh_sync calls
 * XtraMain.start_firestore with the "sender5" string and then reloads the list with Refresh.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.MVVM.Demos.Common.DataModel;
using DevExpress.MVVM.Demos.Common.ViewModel;
using Market_Customers.Modules2.marketEntities3DataModel;

namespace Market_Customers.Modules2.ViewModels {
    [POCOViewModel]
    public class groupCollectionViewModel:CollectionViewModel<group, long, ImarketEntities3UnitOfWork> {
        public static groupCollectionViewModel Create(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null) {
            return ViewModelSource.Create(() => new groupCollectionViewModel(unitOfWorkFactory));
        }

        protected groupCollectionViewModel(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null)
            : base(unitOfWorkFactory ?? UnitOfWorkSource.GetUnitOfWorkFactory(), x => x.groups) {
        }
        public void refresh_sync()
        {
            XtraMain.start_firestore(false, null, true, true, "sender5", false);
            Refresh();
        }
    }
}
