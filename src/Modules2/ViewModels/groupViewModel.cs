/*
 * Edits one group and lists its customers as a details collection linked through g_id. UnboundData
 * fills the balance, cr and db grid columns for each customer row from that customer's
 * transactions. The selected detail row can be opened as a customer or cus_curr document, and
 * closing the editor sends a "sender5" message so listening lists reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using DevExpress.Mvvm.POCO;
using DevExpress.MVVM.Demos.Common.ViewModel;
using DevExpress.MVVM.Demos.Common.DataModel;
using Market_Customers.Modules2.marketEntities3DataModel;
using DevExpress.Mvvm;
using DevExpress.XtraGrid.Views.Base;
using Market_Customers.Modules2.Views.customerCollectionView;

namespace Market_Customers.Modules2.ViewModels {
    [POCOViewModel]
    public class groupViewModel:SingleObjectViewModel<group, long, ImarketEntities3UnitOfWork>
    { 
        public static groupViewModel Create(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null) {
            return ViewModelSource.Create(() => new groupViewModel(unitOfWorkFactory));
        }

        protected groupViewModel(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null)
            : base(unitOfWorkFactory ?? UnitOfWorkSource.GetUnitOfWorkFactory(), x => x.groups, x => x.name) {
        } 
        public IEntitiesViewModel<customer> LookUpcustomers {
           get { return this.GetLookUpEntitiesViewModel((groupViewModel x) => x.LookUpcustomers, x => x.customers); }
        }
        public void UnboundData(CustomColumnDataEventArgs arg)
        {
            // The grid row is matched by ID against the details collection and the first match is
            // used.
            customer cus = groupcustomersDetails.Entities.Where(x => x.ID == ((customer)arg.Row).ID).ToList()[0];


            List<transaction> t1 = cus.transactions1.Where(x => x.cus_id == cus.ID || (x.t_cus_id == cus.ID)).ToList();
            List<transaction> t0 = cus.transactions.Where(x => x.cus_id == cus.ID || (x.t_cus_id == cus.ID)).ToList();
            double tcost = 0, cr = 0,db=0;

            // For transactions1 the product in*out is negated, and an in of "-1" counts out as
            // credit, any other as debit; in "-1", out "50" gives tcost += 50 and cr += 50.
            for (int i = 0; i < t1.Count; i++)
            {
                // in and out are strings, so double.Parse needs them to be numbers in the current
                // culture's format.
                tcost +=  double.Parse(t1[i].@in) * double.Parse(t1[i].@out)*-1;


                if(t1[i].@in.Equals("-1"))
                {
                    cr += double.Parse(t1[i].@out);
                }
                else
                {
                    db+= double.Parse(t1[i].@out);
                }

            }
            // For transactions the product is added unnegated and out always goes to credit; in
            // "2", out "10" adds 20 to tcost and 10 to cr.
            for (int i = 0; i < t0.Count; i++)
            {
                tcost += double.Parse(t0[i].@in) * double.Parse(t0[i].@out);


                cr += double.Parse(t0[i].@out);
            }

            // Only the column being asked for gets a value, rounded to 2 places; any other column
            // is left unset.
            if (arg.Column.FieldName == "balance")
            {
                arg.Value = Math.Round(tcost, 2);

            }
            else if (arg.Column.FieldName == "cr")
            {
                arg.Value = Math.Round(cr, 2);

            }
            else if (arg.Column.FieldName == "db")
            {
                arg.Value = Math.Round(db, 2);

            }
        }
        public void ViewCustomer_details()
        {
            customerCollectionView.edit_type = false;
            // Does nothing when no customer row is selected.
            if (groupcustomersDetails.SelectedEntity == null) return;

            this.GetService<IDocumentManagerService>().ShowExistingEntityDocument<customer, long>(groupcustomersDetails.SelectedEntity, groupcustomersDetails.SelectedEntity.ID);
        }
        public void ViewCustomer_curr_details()
        {
            customerCollectionView.edit_type = false;
            if (groupcustomersDetails.SelectedEntity == null) return;
         
            // The cus_curr document is keyed by the customer's ID, so the cus_curr row with that
            // same ID is shown.
            this.GetService<IDocumentManagerService>().ShowExistingEntityDocument<cus_curr, long>(groupcustomersDetails.SelectedEntity, groupcustomersDetails.SelectedEntity.ID);
        }

        private void refresh_grid_controls()
        {

            Messenger.Default.Send<string>("This message is sent from Sender 5", "sender5");
        }

        /// <summary>
        /// Asks to save unsaved changes first (the base's prompt); the refresh message is sent
        /// after it so the list updates with what was saved, or even when nothing was saved.
        /// </summary>
        protected override bool TryClose()
        {
            bool close = base.TryClose();
            refresh_grid_controls();


            return close;
        }

        /// <summary>
        /// Customers whose g_id equals this group's key; rows added here get g_id set to that key.
        /// </summary>
        public CollectionViewModel<customer, long, ImarketEntities3UnitOfWork> groupcustomersDetails {
            get { return this.GetDetailsCollectionViewModel((groupViewModel x) => x.groupcustomersDetails, x => x.customers, x => x.g_id, (x, key) => x.g_id = key); }
        }
       
    }
}
