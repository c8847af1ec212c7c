/*
 * Edits one currency's name and lists its transactions in a grid, with buttons for save, view
 * transaction and close. The controls are created and bound when the MVVM context sets the view
 * model, so every binding uses the entity the view model holds at that moment.
 */
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Market_Customers.Modules2.ViewModels;

namespace Market_Customers.Modules2.Views.currencyView
{
    /// <summary>One currency and its transactions.</summary>
    public class currencyView : XtraUserControl
    {
        readonly MVVMContext mvvmContext = new MVVMContext { ViewModelType = typeof(currencyViewModel) };
        readonly TextEdit nameEdit = new TextEdit();

        public currencyView()
        {
            mvvmContext.ContainerControl = this;
            mvvmContext.ViewModelSet += (s, e) => Bind(mvvmContext.GetViewModel<currencyViewModel>());
        }

        void Bind(currencyViewModel viewModel)
        {
            GridControl grid = ViewHelper.Grid(this, "ID", "الرقم", "cus_id", "الحساب", "date_", "التاريخ", "in", "النوع", "out", "المبلغ", "remarks", "البيان");
            // ShowNames is given the key columns cus_id and in.
            ViewHelper.ShowNames(grid, "cus_id", "in");
            ViewHelper.AddRow(ViewHelper.Form(this), "العملة", nameEdit);
            var bar = ViewHelper.ButtonBar(this);
            ViewHelper.AddButton(bar, mvvmContext, "حفظ", viewModel.Save, viewModel.CanSave);
            // The ?. makes the enable test false while the details collection is still null.
            ViewHelper.AddButton(bar, mvvmContext, "عرض الحركة", viewModel.ViewTransaction_details, () => viewModel.currencytransactionssDetails?.SelectedEntity != null);
            ViewHelper.AddButton(bar, mvvmContext, "إغلاق", viewModel.Close);
            ViewHelper.Bind(nameEdit, viewModel.Entity, "name");
            ViewHelper.ShowEntities(grid, viewModel.currencytransactionssDetails);
            // A double-click opens the transaction in the same way as the view button, but it
            // skips that button's selection check.
            ViewHelper.View(grid).DoubleClick += (s, e) => viewModel.ViewTransaction_details();
        }
    }
}
