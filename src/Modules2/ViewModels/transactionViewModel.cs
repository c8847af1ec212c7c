/*
 * Edits one transaction, keyed by long, through the DevExpress MVVM single-object base, with
 * customer and currency lookups. The constructor hooks a license check to the "sender1" message.
 * When the check runs, it sets State, and CanSave and TryClose read State to block saving and
 * closing while an exit is queued. Closing and SaveAndNew_remarks send messages on other channels
 * so that other views refresh their grids, balances and remarks.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using System;
using System.Linq;
using DevExpress.MVVM.Demos.Common.ViewModel;
using Market_Customers.Modules2.marketEntities3DataModel;
using DevExpress.MVVM.Demos.Common.DataModel;
using Market_Customers.Modules2.Views.transactionCollectionView;
using System.Windows.Forms;

namespace Market_Customers.Modules2.ViewModels
{
    public class transactionViewModel : SingleObjectViewModel<transaction, long, ImarketEntities3UnitOfWork>
    {
        public enum AppState
        {
            NotAutorized, Autorized, ExitQueued
        }
        bool move_tr = false;
        public static transactionViewModel Create(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null) {
            return ViewModelSource.Create(() => new transactionViewModel(unitOfWorkFactory));
        }
        protected transactionViewModel(IUnitOfWorkFactory<ImarketEntities3UnitOfWork> unitOfWorkFactory = null)
            : base(unitOfWorkFactory ?? UnitOfWorkSource.GetUnitOfWorkFactory(), x => x.transactions, x => x.@in) {

            try
            {
                // Registering with this recipient and handler lets check_lisence unregister itself
                // later with the same token.
                Messenger.Default.Register<string>(this, "sender1", check_lisence);
            }
            catch (Exception ex)
            {

            }
        }
        public IEntitiesViewModel<customer> LookUpcustomers { get { return GetLookUpEntitiesViewModel(x => x.LookUpcustomers, x => x.customers); } }
        public IEntitiesViewModel<currency> LookUpcurrencies { get { return GetLookUpEntitiesViewModel(x => x.LookUpcurrencies, x => x.currencies); } }

        /// <summary>
        /// This is virtual so the POCO view model source can add change notification. It stays
        /// NotAutorized until check_lisence assigns it.
        /// </summary>
        public virtual AppState State { get; set; }
        public void check_lisence(string check)
        {
            try
            {
                fun_sqlite s = new fun_sqlite();
                s.conn_string = Properties.Settings.Default.marketConnectionString4;

                // A result that isn't numeric throws here, and the catch below absorbs it.
                int x = int.Parse(s.excute_query("select count(*) from transactions"));
                // The check runs when the count is at least 200 and either first_restore isn't 1
                // or the count exceeds first_restore_qty by more than 50. It also runs when the
                // prefs read 10 and 250. For example, a count of 260 with first_restore 1 and
                // first_restore_qty 200 gives 60 > 50, so the check runs.
                if (x >= 200 && (int.Parse(Market_Customers.app_code.sync.SecretStore.LoadPrefs("first_restore", "10", true)) != 1 || ((x - int.Parse(Market_Customers.app_code.sync.SecretStore.LoadPrefs("first_restore_qty",
                    "0", true))) > 50)) || (int.Parse(Market_Customers.app_code.sync.SecretStore.LoadPrefs("first_restore", "10", true)) == 10 && int.Parse(Market_Customers.app_code.sync.SecretStore.LoadPrefs("first_restore_qty",
                    "0", true)) == 250))
                {

                    if (Market_Customers.app_code.sync.SecretStore.LoadPrefs("mac", "", true).Trim().Length == 0)
                    {
                        s.check_version_type();
                    }

                    if (!s.check_version_type())
                    {

                        // State is set before the modal dialog opens, so saving and closing are
                        // already blocked while it shows.
                        State = AppState.ExitQueued;

                        Activation s1 = new Activation();
                        s1.ShowDialog();

                    }
                    else
                    {
                        State = AppState.Autorized;
                    }

                    // Unregistering happens only once the thresholds pass, so earlier sender1
                    // messages re-run the check.
                    Messenger.Default.Unregister<string>(this, "sender1", check_lisence);
                }



            }
            catch (Exception ex) {


            }
        }
        public override bool CanDelete() {
            return true;
        }
        public override bool CanSave() {
            if (State == AppState.ExitQueued)
                return false;

            // When Entity is null, the checks below are skipped and saving is allowed unless an
            // exit is queued.
            if (Entity != null && Entity.t_cus_id == Entity.cus_id)
                return false;
            if (Entity != null && (transactionCollectionView.move_tran_flag && (Entity.t_cus_id == null)))
                return false;

            return true;
        }
        void refresh_grid_controls()
        {
            // screen_no picks the extra grid to refresh: 2 uses sender2 and 20 uses
            // sender_all_trans. sender4 is sent in every case.
            if (fun.screen_no == 2)
                Messenger.Default.Send("This message is sent from Sender 2", "sender2");
            else if (fun.screen_no == 20)
                Messenger.Default.Send("This message is sent from Sender all trans", "sender_all_trans");
            Messenger.Default.Send("This message is sent from Sender 4", "sender4");
        }
        protected override bool TryClose() {
            // Returning false keeps the view open, and the refresh messages go out only when
            // closing proceeds.
            if (State == AppState.ExitQueued)
                return false;

            refresh_grid_controls();
            return true;
        }
        [Command(CanExecuteMethodName = "CanSave")]
        public void SaveAndNew_remarks() {
            // The ids are captured before SaveAndNew runs, so the message carries the values of
            // the record being saved.
            CustomerCurrencySelected selected = new CustomerCurrencySelected() { CustomerId = Entity.cus_id, CurrencyId = Entity.curr_id };

            this.SaveAndNew();
            // The balance refresh is sent only on screens 1 and 2 and only for a positive customer
            // id.
            if ((new int[] { 1, 2 }).Contains(fun.screen_no) && selected.CustomerId > 0)
            Messenger.Default.Send<CustomerCurrencySelected>(selected, "sender_cus_id");//to refresh balance after forward

            Messenger.Default.Send("This message is sent from refresh_remarks", "sender_remarks");//refresh remarks grid control only

        }
    }
}
