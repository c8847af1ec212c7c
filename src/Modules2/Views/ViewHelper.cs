using DevExpress.Mvvm;
using DevExpress.MVVM.Demos.Common.DataModel;
using DevExpress.MVVM.Demos.Common.ViewModel;
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Market_Customers.Modules2.marketEntities3DataModel;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Market_Customers.Modules2.Views
{
    /// <summary>What the ledger's views share: their button bar, form rows, lists and reloads.</summary>
    static class ViewHelper
    {
        public static FlowLayoutPanel ButtonBar(Control view)
        {
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
            view.Controls.Add(bar);
            return bar;
        }

        public static SimpleButton AddButton(FlowLayoutPanel bar, MVVMContext context, string text, Action execute, Func<bool> canExecute = null)
        {
            var button = new SimpleButton { Text = text, AutoSize = true };
            context.BindCommand(button, execute, canExecute);
            bar.Controls.Add(button);
            return button;
        }

        /// <summary>A form of label / editor rows at the top of the view.</summary>
        public static TableLayoutPanel Form(Control view)
        {
            var form = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(4) };
            form.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            form.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            view.Controls.Add(form);
            return form;
        }

        public static T AddRow<T>(TableLayoutPanel form, string caption, T editor) where T : Control
        {
            editor.Dock = DockStyle.Fill;
            form.Controls.Add(new LabelControl { Text = caption, Anchor = AnchorStyles.Right });
            form.Controls.Add(editor);
            return editor;
        }

        public static GridView View(GridControl grid) => (GridView)grid.MainView;

        public static GridControl Grid(Control view, params string[] fieldsAndCaptions)
        {
            var grid = new GridControl { Dock = DockStyle.Fill };
            for (int i = 0; i < fieldsAndCaptions.Length; i += 2)
                View(grid).Columns.AddVisible(fieldsAndCaptions[i], fieldsAndCaptions[i + 1]);
            view.Controls.Add(grid);
            grid.BringToFront();
            return grid;
        }

        /// <summary>The grid shows the collection's entities; the focused row is its SelectedEntity.</summary>
        public static void ShowEntities<TEntity, TUnitOfWork>(GridControl grid, ReadOnlyCollectionViewModel<TEntity, TUnitOfWork> viewModel)
            where TEntity : class
            where TUnitOfWork : IUnitOfWork
        {
            EventHandler show = (s, e) => grid.DataSource = viewModel.Entities;
            viewModel.EntitiesChanged += show;
            grid.Disposed += (s, e) => viewModel.EntitiesChanged -= show;
            View(grid).FocusedRowChanged += (s, e) => viewModel.SelectedEntity = View(grid).GetFocusedRow() as TEntity;
            show(null, EventArgs.Empty);
        }

        /// <summary>
        /// What an editable module's list offers besides "new": open (also by double-click),
        /// delete, reload and sync; it shows the list and reloads on the token and after a sync
        /// from the sync page.
        /// </summary>
        public static void ListCommands<TEntity, TPrimaryKey, TUnitOfWork>(Control view, FlowLayoutPanel bar, MVVMContext context, GridControl grid,
            CollectionViewModel<TEntity, TPrimaryKey, TUnitOfWork> viewModel, Action sync, string token)
            where TEntity : class
            where TUnitOfWork : IUnitOfWork
        {
            AddButton(bar, context, "عرض", () => viewModel.Edit(viewModel.SelectedEntity), () => viewModel.SelectedEntity != null);
            AddButton(bar, context, "حذف", () => viewModel.Delete(viewModel.SelectedEntity), () => viewModel.SelectedEntity != null);
            AddButton(bar, context, "تحديث", viewModel.Refresh);
            AddButton(bar, context, "مزامنة", sync);
            ShowEntities(grid, viewModel);
            View(grid).DoubleClick += (s, e) => viewModel.Edit(viewModel.SelectedEntity);
            ReloadOn(view, viewModel.Refresh, token, "sender_refresh");
        }

        /// <summary>Runs reload on the view's thread whenever one of the tokens is sent.</summary>
        public static void ReloadOn(Control view, Action reload, params string[] tokens)
        {
            foreach (string token in tokens)
            {
                Messenger.Default.Register<string>(view, token, m => Invoke(view, reload));
                view.Disposed += (s, e) => Messenger.Default.Unregister<string>(view, token);
            }
        }

        public static void Invoke(Control view, Action action)
        {
            if (view.IsDisposed)
                return;
            if (view.InvokeRequired)
                view.BeginInvoke(action);
            else
                action();
        }

        /// <summary>Binds the editor's EditValue to a property of the entity, written back as it changes.</summary>
        public static Binding Bind(Control editor, object entity, string property)
        {
            editor.DataBindings.Clear();
            var binding = new Binding("EditValue", entity, property, true, DataSourceUpdateMode.OnPropertyChanged) { DataSourceNullValue = null };
            editor.DataBindings.Add(binding);
            return binding;
        }

        /// <summary>A transaction's sign ("in") as its document offers it.</summary>
        public static readonly object Signs = new[] { new { ID = "-1", name = "له" }, new { ID = "1", name = "عليه" } };

        /// <summary>
        /// The transaction grid's columns show names as the transaction document does: the sign ("in"),
        /// the currency ("curr_id") and the customer (the other fields); read again at each reload.
        /// </summary>
        public static void ShowNames(GridControl grid, params string[] fieldNames)
        {
            foreach (string field in fieldNames)
            {
                Func<object> names = field == "in" ? () => Signs
                    : field == "curr_id" ? () => UnitOfWorkSource.GetUnitOfWorkFactory().CreateUnitOfWork().currencies.ToList()
                    : (Func<object>)(() => UnitOfWorkSource.GetUnitOfWorkFactory().CreateUnitOfWork().customers.ToList());
                var edit = new RepositoryItemLookUpEdit { DataSource = names(), DisplayMember = "name", ValueMember = "ID" };
                View(grid).Columns[field].ColumnEdit = edit;
                grid.DataSourceChanged += (s, e) => edit.DataSource = names();
            }
        }

        public static void ShowLookUp<TEntity>(LookUpEdit editor, IEntitiesViewModel<TEntity> lookUp, string displayMember = "name") where TEntity : class
        {
            editor.Properties.DataSource = lookUp.Entities;
            editor.Properties.DisplayMember = displayMember;
            editor.Properties.ValueMember = "ID";
            editor.RefreshData();
        }
    }
}
