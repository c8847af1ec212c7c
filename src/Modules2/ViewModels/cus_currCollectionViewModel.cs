/*
 * Drives the read-only list of cus_curr rows and opens editors from the selected row. Before each
 * new transaction document is shown, close_old shuts open transaction editors that are still new,
 * and static fields on the view classes plus fun.screen_no are set first so the opened view can
 * read them. EditCustomer opens the customer document and then, through the dispatcher, sends a
 * CustomerCurrencySelected message on the "CustomerCurrency" token. DeleteCustomer refuses when
 * linked transactions exist; otherwise it deletes after a confirmation and sends
 * "sender_all_trans" so listening lists reload.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.MVVM.Demos.Common.DataModel;
using DevExpress.MVVM.Demos.Common.ViewModel;
using DevExpress.XtraEditors;
using Market_Customers.app_code.sync;
using Market_Customers.Modules2.Views.customerCollectionView;
using Market_Customers.Modules2.Views.transactionCollectionView;
using Market_Customers.Modules2.marketEntities3DataModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Market_Customers.Modules2.ViewModels {
    [POCOViewModel]
    public class cus_currCollectionViewModel : ReadOnlyCollectionViewModel<cus_curr, ImarketEntities3UnitOfWork> {
        /// <summary>
        /// Built through ViewModelSource so the POCO view model gets its services and generated
        /// behaviour; a null factory falls back to UnitOfWorkSource in the constructor.
        /// </summary>
        public static cus_currCollectionViewModel Create(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null) {
            return ViewModelSource.Create(() => new cus_currCollectionViewModel(unitOfWorkFactory));
        }

        protected cus_currCollectionViewModel(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null)
            : base(unitOfWorkFactory ?? UnitOfWorkSource.GetUnitOfWorkFactory(), x => x.cus_curr) {

        }

        /// <summary>
        /// Closes every open document whose content is a transaction view model still marked new,
        /// so at most one unsaved transaction editor stays open before another is shown.
        /// </summary>
        public  static void close_old(IDocumentManagerService service)
        {

            // doc1 only serves as an emptiness check; docs is a separate list made by ToList, so
            // documents can be closed inside the loop without changing the sequence being walked.
            var doc1 = service.Documents.FirstOrDefault();
            var docs = service.Documents.ToList();

            if (doc1 != null)
            {
                foreach (var doc in docs)
                {
                    
                    

                    if (doc.Content is transactionViewModel && ((transactionViewModel)doc.Content).IsNew())
                    {
                        // DestroyOnClose makes the document release its view on close, and
                        // Close(true) forces the close.
                        doc.DestroyOnClose = true;
                        doc.Close(true);
                      

                    }
                }



            }


        }
        /// <summary>
        /// The flag and screen number are set before the document opens so the transaction view
        /// sees them when it loads; SelectedEntity must be set, since its transactions1 is read
        /// here.
        /// </summary>
        public void NewTransaction1() {
            transactionCollectionView.move_tran_flag = false;
            fun.screen_no = 1;
            var ds = this.GetService<IDocumentManagerService>();
            close_old(ds);
            ds.ShowNewEntityDocument<transaction>(
                SelectedEntity.transactions1,
                MyEntityInitializer);
        }
        /// <summary>
        /// Same steps as NewTransaction1, but with move_tran_flag true and the selected row itself
        /// passed as the parent.
        /// </summary>
        public void NewTransaction2()
        {
            transactionCollectionView.move_tran_flag = true;
            fun.screen_no = 1;
            var ds = this.GetService<IDocumentManagerService>();
            close_old(ds);
            ds.ShowNewEntityDocument<transaction>(
                SelectedEntity,
                MyEntityInitializer);
        }

        // Called when a new entity is created.
        void MyEntityInitializer<EntityType>(EntityType ent)
        {
            // Both callers pass this method to ShowNewEntityDocument<transaction>, so ent is a
            // transaction; its customer and currency are copied from the selected row.
            transaction tran = ent as transaction;
            tran.cus_id  = SelectedEntity.ID;
            tran.curr_id = SelectedEntity.curr_id;

        }
        public void EditCustomer() {
            // These static fields are set before the document opens so the customer view can read
            // the currency name and id when it loads.
            customerCollectionView.edit_type = false;
            transactionCollectionView.move_tran_flag = false;
            customerCollectionView.curr_name = SelectedEntity.curr;
            customerCollectionView.curr_id = SelectedEntity.curr_id;
            this.GetService<IDocumentManagerService>().ShowExistingEntityDocument<customer,long>(this,SelectedEntity.ID);

            var currencyId = SelectedEntity?.curr_id;

            // A curr_id of 0 is sent as null: curr_id 5 sends 5, curr_id 0 sends null.
            if (currencyId==0)
            {
                currencyId = null; 
            }

            // Send a message that contains the selected currency ID
            var dispatcher = this.GetService<IDispatcherService>();
            if (dispatcher != null)
            {
                // BeginInvoke queues the send on the UI thread to run after this method returns,
                // so it comes after the document shown above; without a dispatcher service no
                // message is sent.
                dispatcher.BeginInvoke(() =>
                {
                    Messenger.Default.Send(
                        new CustomerCurrencySelected
                        {
                            CustomerId = SelectedEntity.ID,
                            CurrencyId = currencyId // Include the currency ID in the message
                        },
                        "CustomerCurrency"
                    );
                });
            }

        }
        public void EditCustomer2()
        {
           // Opens the same customer document with edit_type true, without setting the currency
           // fields or sending a message.
           customerCollectionView.edit_type = true;
            transactionCollectionView.move_tran_flag = false;
            this.GetService<IDocumentManagerService>().ShowExistingEntityDocument<customer, long>(this, SelectedEntity.ID);
        }
        public void DeleteCustomer()
        {
            try
            {
                // A fresh unit of work holds the delete; this list is reloaded afterwards by
                // Refresh.
                ImarketEntities3UnitOfWork db = unitOfWorkFactory.CreateUnitOfWork();

                customer C = db.customers.Where(x=>x.ID== SelectedEntity.ID).First();
                // A transaction blocks deletion when it belongs to this customer and has a
                // t_cus_id, or names this customer as t_cus_id; a transaction with cus_id equal to
                // the ID and t_cus_id null does not block.
                transaction t = db.transactions.Where(x => (x.cus_id == SelectedEntity.ID && x.t_cus_id!=null)||x.t_cus_id== SelectedEntity.ID).FirstOrDefault();

                if (t != null)
                {
                    XtraMessageBox.Show("مرتبط بعمليات اخرى");
                    return;
                }

                string messageBoxText = "تأكيد الحذف " ;
                // Deletion happens only when the user answers Yes; the prompt includes the
                // customer's name.
                if (XtraMessageBox.Show("هل تريد حذف الحساب(" + C.name + ")مع جميع تفاصيله؟ ", messageBoxText, MessageBoxButtons.YesNo, MessageBoxIcon.Question)== System.Windows.Forms.DialogResult.Yes)
                {
                    // The customer's own transactions are removed in the same save as the customer,
                    // so no rows still refer to the deleted customer and a failed save keeps both.
                    foreach (transaction own in db.transactions.Where(x => x.cus_id == C.ID).ToList())
                        db.transactions.Remove(own);
                    db.customers.Remove(C);
                    db.SaveChanges();

                    // Refresh reloads this list, and the "sender_all_trans" message tells views
                    // listening on that token to reload too.
                    Refresh();
                    Messenger.Default.Send<string>("This message is sent from Sender all trans", "sender_all_trans");


                }





            }catch(DbException ex)
            {
                // Only DbException is handled here, showing its ErrorMessage with a prefix; other
                // exceptions propagate.
                XtraMessageBox.Show("Err1:cus:" + ex.ErrorMessage);
            }
        }
        public void refresh_sync()
        {
            // Calls XtraMain.start_firestore with the "sender4" string, then reloads the list.
            XtraMain.start_firestore(false, null, true, true, "sender4", false);
            Refresh();
        }
        public void NewCustomer() {
            // Opens an empty customer editor with no initializer, so nothing is pre-filled here.
            this.GetService<IDocumentManagerService>().ShowNewEntityDocument<customer>(SelectedEntity, null);
        }
    }
}
