/*
 * Top-level documents view model that declares the navigation modules: cus_curr under Views, and
 * groups, transactions and currencies under Tables with peek collections. Switching modules clears
 * the navigation history before the base switch runs. show_module opens a cus_curr document
 * directly, outside the module list.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.MVVM.Demos.Common.DataModel;
using DevExpress.MVVM.Demos.Common.ViewModel;
using Market_Customers.Modules2.marketEntities3DataModel;
using System;

namespace Market_Customers.Modules2.ViewModels {
    [POCOViewModel]
    public class marketEntities3ViewModel:DocumentsViewModel<marketEntities3ModuleDescription, ImarketEntities3UnitOfWork> {
        const string TablesGroup = "Tables";
        const string ViewsGroup = "Views";
        INavigationService NavigationService {
            get { return this.GetService<INavigationService>(); }
        }
        public static marketEntities3ViewModel Create() {
            return ViewModelSource.Create(() => new marketEntities3ViewModel());
        }
        protected marketEntities3ViewModel() : base(UnitOfWorkSource.GetUnitOfWorkFactory()) { }
        /// <summary>
        /// Peek factories give the three Tables modules a preview collection; cus_curr has none.
        /// </summary>
        protected override marketEntities3ModuleDescription[] CreateModules() {
            return new[] {
                new marketEntities3ModuleDescription("cus_curr", "cus_currCollectionView", ViewsGroup),
                 new marketEntities3ModuleDescription("groups", "groupCollectionView", TablesGroup, GetPeekCollectionViewModelFactory(x => x.groups)),
                new marketEntities3ModuleDescription("transactions", "transactionCollectionView", TablesGroup, GetPeekCollectionViewModelFactory(x => x.transactions)),
                 new marketEntities3ModuleDescription("currencies", "currencyCollectionView", TablesGroup, GetPeekCollectionViewModelFactory(x => x.currencies)),

            };
        }
        protected override void OnActiveModuleChanged(marketEntities3ModuleDescription oldModule) {
            // History is cleared only when a module is active and a navigation service is
            // available.
            if(ActiveModule != null && NavigationService != null) {
                NavigationService.ClearNavigationHistory();
            }
            base.OnActiveModuleChanged(oldModule);
        }
        public IDocument show_module()
        {
            // A new description is built on each call rather than taken from CreateModules; the
            // document is shown and then returned so the caller can keep hold of it.
            marketEntities3ModuleDescription x = new marketEntities3ModuleDescription("cus_curr", "cus_currCollectionView", ViewsGroup);
            IDocument newDocument = DocumentManagerService.CreateDocument(x);
            newDocument.Show();
            return newDocument;
        }
    }
    /// <summary>
    /// Closes the generic ModuleDescription over itself and passes every argument to the base.
    /// </summary>
    public class marketEntities3ModuleDescription : ModuleDescription<marketEntities3ModuleDescription> {
        public marketEntities3ModuleDescription(string title, string documentType, string group, Func<marketEntities3ModuleDescription, object> peekCollectionViewModelFactory = null)
            : base(title, documentType, group, peekCollectionViewModelFactory) {
        }
    }
}
