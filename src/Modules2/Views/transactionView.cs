/*
 * Edits one transaction through a form of lookups and text fields bound to the view model's
 * entity, with save, save-and-new, delete and close buttons. The editors are bound again whenever
 * the view model replaces its entity, so they always show the current record. The date is stored
 * as dd-MM-yyyy text, and the binding's Format and Parse handlers convert it to and from the date
 * editor's value. The target account row is shown only for a transfer.
 */
using DevExpress.Mvvm;
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using Market_Customers.Modules2.DataBase;
using Market_Customers.Modules2.ViewModels;
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Market_Customers.Modules2.Views.transactionView
{
    /// <summary>One transaction: customer, amount, sign, date, remarks, currency and, for a transfer, the target customer.</summary>
    public class transactionView : XtraUserControl
    {
        readonly MVVMContext mvvmContext = new MVVMContext { ViewModelType = typeof(transactionViewModel) };
        readonly LookUpEdit customerEdit = new LookUpEdit();
        readonly TextEdit amountEdit = new TextEdit();
        readonly LookUpEdit signEdit = new LookUpEdit();
        readonly DateEditExtended dateEdit = new DateEditExtended();
        readonly TextEdit remarksEdit = new TextEdit();
        readonly LookUpEdit currencyEdit = new LookUpEdit();
        readonly LookUpEdit targetEdit = new LookUpEdit();

        public transactionView()
        {
            mvvmContext.ContainerControl = this;
            mvvmContext.ViewModelSet += (s, e) => Bind(mvvmContext.GetViewModel<transactionViewModel>());
        }

        void Bind(transactionViewModel viewModel)
        {
            var form = ViewHelper.Form(this);
            ViewHelper.AddRow(form, "الحساب", customerEdit);
            ViewHelper.AddRow(form, "المبلغ", amountEdit);
            ViewHelper.AddRow(form, "النوع", signEdit);
            ViewHelper.AddRow(form, "التاريخ", dateEdit);
            ViewHelper.AddRow(form, "البيان", remarksEdit);
            ViewHelper.AddRow(form, "العملة", currencyEdit);
            ViewHelper.AddRow(form, "إلى الحساب", targetEdit);
            var bar = ViewHelper.ButtonBar(this);
            ViewHelper.AddButton(bar, mvvmContext, "حفظ", viewModel.Save, viewModel.CanSave);
            ViewHelper.AddButton(bar, mvvmContext, "حفظ وجديد", viewModel.SaveAndNew_remarks, viewModel.CanSave);
            ViewHelper.AddButton(bar, mvvmContext, "حذف", viewModel.Delete, viewModel.CanDelete);
            ViewHelper.AddButton(bar, mvvmContext, "إغلاق", viewModel.Close);
            ViewHelper.ShowLookUp(customerEdit, viewModel.LookUpcustomers);
            // Both account editors use the same customer lookup.
            ViewHelper.ShowLookUp(targetEdit, viewModel.LookUpcustomers);
            ViewHelper.ShowLookUp(currencyEdit, viewModel.LookUpcurrencies);
            // The sign list comes from ViewHelper.Signs; it shows each entry's name and stores its
            // ID.
            signEdit.Properties.DataSource = ViewHelper.Signs;
            signEdit.Properties.DisplayMember = "name";
            signEdit.Properties.ValueMember = "ID";
            signEdit.RefreshData();
            // The bindings point at the entity object itself, so a replaced entity would otherwise
            // leave the editors on the old one.
            viewModel.EntityChanged += (s, e) => BindEntity(viewModel);
            BindEntity(viewModel);
            // Starts the licence check of the transaction editors (transactionViewModel.check_lisence).
            Messenger.Default.Send("This message is sent from Sender 1", "sender1");
        }

        void BindEntity(transactionViewModel viewModel)
        {
            ViewHelper.Bind(customerEdit, viewModel.Entity, "cus_id");
            // The amount is held in out and the sign in in.
            ViewHelper.Bind(amountEdit, viewModel.Entity, "out");
            ViewHelper.Bind(signEdit, viewModel.Entity, "in");
            ViewHelper.Bind(remarksEdit, viewModel.Entity, "remarks");
            ViewHelper.Bind(currencyEdit, viewModel.Entity, "curr_id");
            ViewHelper.Bind(targetEdit, viewModel.Entity, "t_cus_id");
            // date_ is kept as dd-MM-yyyy text.
            Binding date = ViewHelper.Bind(dateEdit, viewModel.Entity, "date_");
            // Format turns the stored text into a DateTime for the editor. Text in any other
            // layout, or a value that is not a string, gives null, and the editor is left empty.
            date.Format += (s, e) => e.Value = e.Value is string text && DateTime.TryParseExact(text, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? (object)d : null;
            // Parse writes the chosen date back as dd-MM-yyyy text; an empty editor gives null.
            date.Parse += (s, e) => e.Value = e.Value is DateTime d ? d.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) : null;
            // The handlers were attached after the binding had read its value, so it reads again
            // to show the converted date.
            date.ReadValue();
            // Shows or hides the editor together with the control just before it in the parent, so
            // the caption must sit right before the editor. They are shown when a transfer is
            // being opened or when the transaction already has a target.
            targetEdit.Parent.Controls[targetEdit.Parent.Controls.IndexOf(targetEdit) - 1].Visible = targetEdit.Visible =
                transactionCollectionView.transactionCollectionView.move_tran_flag || viewModel.Entity?.t_cus_id != null;
        }
    }
}
