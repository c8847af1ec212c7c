/*
 * Shows the customer groups in a grid with a button to add a group. The shared list commands, with
 * refresh_sync for syncing, are added once the MVVM context has set the view model.
 */
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Market_Customers.Modules2.ViewModels;

namespace Market_Customers.Modules2.Views.groupCollectionView
{
    /// <summary>The customer groups.</summary>
    public class groupCollectionView : XtraUserControl
    {
        readonly MVVMContext mvvmContext = new MVVMContext { ViewModelType = typeof(groupCollectionViewModel) };

        public groupCollectionView()
        {
            mvvmContext.ContainerControl = this;
            mvvmContext.ViewModelSet += (s, e) => Bind(mvvmContext.GetViewModel<groupCollectionViewModel>());
        }

        void Bind(groupCollectionViewModel viewModel)
        {
            GridControl grid = ViewHelper.Grid(this, "ID", "الرقم", "name", "المجموعة");
            var bar = ViewHelper.ButtonBar(this);
            ViewHelper.AddButton(bar, mvvmContext, "مجموعة جديدة", viewModel.New);
            // sender5 is this list's own token; each collection view passes a different one.
            ViewHelper.ListCommands(this, bar, mvvmContext, grid, viewModel, viewModel.refresh_sync, "sender5");
        }
    }
}
