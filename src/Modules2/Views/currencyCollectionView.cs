/*
 * Shows the currency list in a grid with a button for adding a currency. The grid, the button bar
 * and the list's shared commands are built only after the MVVM context has created the view model,
 * because each of them needs it.
 */
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Market_Customers.Modules2.ViewModels;

namespace Market_Customers.Modules2.Views.currencyCollectionView
{
    /// <summary>The currencies.</summary>
    public class currencyCollectionView : XtraUserControl
    {
        /// <summary>
        /// The context creates the currencyCollectionViewModel itself from this type.
        /// </summary>
        readonly MVVMContext mvvmContext = new MVVMContext { ViewModelType = typeof(currencyCollectionViewModel) };

        public currencyCollectionView()
        {
            mvvmContext.ContainerControl = this;
            mvvmContext.ViewModelSet += (s, e) => Bind(mvvmContext.GetViewModel<currencyCollectionViewModel>());
        }

        void Bind(currencyCollectionViewModel viewModel)
        {
            // After the control, the arguments alternate a field name and its Arabic caption.
            GridControl grid = ViewHelper.Grid(this, "ID", "الرقم", "name", "العملة");
            var bar = ViewHelper.ButtonBar(this);
            ViewHelper.AddButton(bar, mvvmContext, "عملة جديدة", viewModel.New);
            ViewHelper.ListCommands(this, bar, mvvmContext, grid, viewModel, viewModel.refresh_sync, "sender6");
        }
    }
}
