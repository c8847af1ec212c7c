/*
 * Edits one entity in a document. Each assignment of Parameter opens a new unit of work, clears
 * the cached lookups and details, and then either loads the entity by key or creates a new one
 * with the given initializer. Save, SaveAndNew and SaveAndClose all go through SaveCore, which
 * adds a new entity to its set only at save time and shows any DbException in a message box.
 * Closing, whether by command or by the document, asks about unsaved changes through TryClose.
 * Lookup and detail collections are made on demand, cached by name and dropped whenever the unit
 * of work is replaced.
 */
using DevExpress.Mvvm;
using DevExpress.MVVM.Demos.Common.DataModel;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace DevExpress.MVVM.Demos.Common.ViewModel
{
    /// <summary>
    /// One entity in a document. The parameter is the key of an existing entity, or the
    /// initializer of a new one.
    /// </summary>
    public class SingleObjectViewModel<TEntity, TPrimaryKey, TUnitOfWork> : ISupportParameter, ISupportParentViewModel, IDocumentContent
        where TEntity : class
        where TUnitOfWork : IUnitOfWork
    {
        readonly Func<TUnitOfWork, IRepository<TEntity, TPrimaryKey>> getRepositoryFunc;
        readonly Func<TEntity, object> getEntityDisplayNameFunc;
        /// <summary>
        /// Keys are a property name taken from an expression, or "LookUp" or "Details" followed by
        /// an entity type name. The cache is cleared together with each new unit of work, so
        /// collections are rebuilt for the next entity.
        /// </summary>
        readonly Dictionary<string, object> lookUpAndDetails = new Dictionary<string, object>();
        Action<TEntity> newEntityInitializer;
        object parameter;
        bool isNew;

        protected SingleObjectViewModel(IUnitOfWorkFactory<TUnitOfWork> unitOfWorkFactory, Func<TUnitOfWork, IRepository<TEntity, TPrimaryKey>> getRepositoryFunc, Func<TEntity, object> getEntityDisplayNameFunc)
        {
            UnitOfWorkFactory = unitOfWorkFactory;
            this.getRepositoryFunc = getRepositoryFunc;
            this.getEntityDisplayNameFunc = getEntityDisplayNameFunc;
        }

        protected IUnitOfWorkFactory<TUnitOfWork> UnitOfWorkFactory { get; }
        protected TUnitOfWork UnitOfWork { get; private set; }
        /// <summary>
        /// Resolved on every use, so it always follows the current UnitOfWork after Parameter or
        /// SaveAndNew replaces it.
        /// </summary>
        protected IRepository<TEntity, TPrimaryKey> Repository => getRepositoryFunc(UnitOfWork);

        public TEntity Entity { get; private set; }

        /// <summary>Raised when another entity is loaded or created, so a view binds to it.</summary>
        public event EventHandler EntityChanged;

        public object ParentViewModel { get; set; }

        public object Parameter
        {
            get => parameter;
            set
            {
                parameter = value;
                UnitOfWork = UnitOfWorkFactory.CreateUnitOfWork();
                lookUpAndDetails.Clear();
                // A value of the key type loads that entity. Anything else, null included, starts
                // a new entity, and the initializer is null unless the value is an
                // Action<TEntity>. If Find returns null, Entity stays null and both CanSave and
                // CanDelete are false.
                if (value is TPrimaryKey key)
                {
                    isNew = false;
                    SetEntity(Repository.Find(key));
                }
                else
                {
                    newEntityInitializer = value as Action<TEntity>;
                    CreateEntity();
                }
            }
        }

        void CreateEntity()
        {
            isNew = true;
            // The created entity is not yet in the set. SaveCore adds it on the first successful
            // save.
            TEntity entity = Repository.Create();
            newEntityInitializer?.Invoke(entity);
            SetEntity(entity);
        }

        void SetEntity(TEntity entity)
        {
            Entity = entity;
            EntityChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool IsNew() => isNew;

        public virtual bool CanSave() => Entity != null;

        public virtual bool CanDelete() => Entity != null && !isNew;

        bool SaveCore()
        {
            if (!CanSave())
                return false;
            try
            {
                // isNew is cleared only after SaveChanges succeeds, so after a failed save the
                // next save adds the entity again.
                if (isNew)
                    Repository.Add(Entity);
                UnitOfWork.SaveChanges();
                isNew = false;
                return true;
            }
            catch (DbException e)
            {
                XtraMessageBox.Show(e.ErrorMessage, e.ErrorCaption);
                return false;
            }
        }

        public virtual void Save() => SaveCore();

        /// <summary>Saves, then starts a new entity with the same initializer.</summary>
        public virtual void SaveAndNew()
        {
            if (SaveCore())
            {
                // A new unit of work means the entity just saved is no longer tracked beside the
                // next one, and the lookups are rebuilt for it.
                UnitOfWork = UnitOfWorkFactory.CreateUnitOfWork();
                lookUpAndDetails.Clear();
                CreateEntity();
            }
        }

        public virtual void SaveAndClose()
        {
            if (SaveCore())
                Close();
        }

        public virtual void Delete()
        {
            // Only a saved entity can be deleted, and only after a Yes answer.
            if (!CanDelete() || XtraMessageBox.Show("هل تريد حذف هذا السجل؟", "تأكيد الحذف", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            try
            {
                Repository.Remove(Entity);
                UnitOfWork.SaveChanges();
                // Closes directly instead of through Close, since the entity has just been removed
                // and saved. With no DocumentOwner, the document stays open.
                DocumentOwner?.Close(this);
            }
            catch (DbException e)
            {
                XtraMessageBox.Show(e.ErrorMessage, e.ErrorCaption);
            }
        }

        public void Close()
        {
            if (TryClose())
                DocumentOwner?.Close(this);
        }

        /// <summary>With unsaved changes, asks whether to save them: Yes saves, No drops them, Cancel keeps the document open.</summary>
        protected virtual bool TryClose()
        {
            // Decided only from what the current unit of work tracks.
            if (!UnitOfWork.HasChanges())
                return true;
            DialogResult result = XtraMessageBox.Show("هل تريد حفظ التغييرات؟", "تأكيد الحفظ", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Yes closes only if the save succeeds. No closes without saving. Cancel returns false
            // and keeps the document open.
            return result == DialogResult.Yes ? SaveCore() : result == DialogResult.No;
        }

        /// <summary>The closed document's view model stops receiving messages.</summary>
        protected virtual void OnDestroy()
        {
            Messenger.Default.Unregister(this);
        }

        public IDocumentOwner DocumentOwner { get; set; }

        /// <summary>
        /// The title is null while there is no entity.
        /// </summary>
        object IDocumentContent.Title => Entity == null ? null : getEntityDisplayNameFunc(Entity);

        /// <summary>
        /// Cancels the document's close whenever TryClose returns false, for example on Cancel or
        /// on a failed save.
        /// </summary>
        void IDocumentContent.OnClose(CancelEventArgs e) => e.Cancel = !TryClose();

        void IDocumentContent.OnDestroy() => OnDestroy();

        /// <summary>All entities of another repository, for a lookup editor.</summary>
        protected IEntitiesViewModel<TLookUpEntity> GetLookUpEntitiesViewModel<TViewModel, TLookUpEntity, TLookUpEntityKey>(Expression<Func<TViewModel, IEntitiesViewModel<TLookUpEntity>>> propertyExpression, Func<TUnitOfWork, IRepository<TLookUpEntity, TLookUpEntityKey>> getRepositoryFunc)
            where TLookUpEntity : class
        {
            // The cache key is the name of the property in the expression, for example x =>
            // x.LookUpCustomers gives "LookUpCustomers". The body must be a plain member access.
            return GetLookUp(((MemberExpression)propertyExpression.Body).Member.Name, getRepositoryFunc);
        }

        protected IEntitiesViewModel<TLookUpEntity> GetLookUpEntitiesViewModel<TLookUpEntity, TLookUpEntityKey>(Func<dynamic, IEntitiesViewModel<TLookUpEntity>> propertySelector, Func<TUnitOfWork, IRepository<TLookUpEntity, TLookUpEntityKey>> getRepositoryFunc)
            where TLookUpEntity : class
        {
            // The selector is not evaluated. The key is "LookUp" followed by the entity type name.
            return GetLookUp("LookUp" + typeof(TLookUpEntity).Name, getRepositoryFunc);
        }

        IEntitiesViewModel<TLookUpEntity> GetLookUp<TLookUpEntity, TLookUpEntityKey>(string name, Func<TUnitOfWork, IRepository<TLookUpEntity, TLookUpEntityKey>> getRepositoryFunc)
            where TLookUpEntity : class
        {
            if (!lookUpAndDetails.TryGetValue(name, out object lookUp))
                lookUpAndDetails[name] = lookUp = CollectionViewModel<TLookUpEntity, TLookUpEntityKey, TUnitOfWork>.CreateCollectionViewModel(UnitOfWorkFactory, getRepositoryFunc);
            return (IEntitiesViewModel<TLookUpEntity>)lookUp;
        }

        /// <summary>The entities of another repository whose foreign key is this entity's key.</summary>
        protected CollectionViewModel<TDetailEntity, TDetailPrimaryKey, TUnitOfWork> GetDetailsCollectionViewModel<TViewModel, TDetailEntity, TDetailPrimaryKey, TForeignKey>(Expression<Func<TViewModel, CollectionViewModel<TDetailEntity, TDetailPrimaryKey, TUnitOfWork>>> propertyExpression, Func<TUnitOfWork, IRepository<TDetailEntity, TDetailPrimaryKey>> getRepositoryFunc, Expression<Func<TDetailEntity, TForeignKey>> foreignKeyExpression, Action<TDetailEntity, TPrimaryKey> navigationExpression)
            where TDetailEntity : class
        {
            return GetDetails(((MemberExpression)propertyExpression.Body).Member.Name, getRepositoryFunc, foreignKeyExpression, navigationExpression);
        }

        protected CollectionViewModel<TDetailEntity, TDetailPrimaryKey, TUnitOfWork> GetDetailsCollectionViewModel<TDetailEntity, TDetailPrimaryKey, TForeignKey>(Func<dynamic, CollectionViewModel<TDetailEntity, TDetailPrimaryKey, TUnitOfWork>> propertySelector, Func<TUnitOfWork, IRepository<TDetailEntity, TDetailPrimaryKey>> getRepositoryFunc, Expression<Func<TDetailEntity, TForeignKey>> foreignKeyExpression, Action<TDetailEntity, TPrimaryKey> navigationExpression)
            where TDetailEntity : class
        {
            return GetDetails("Details" + typeof(TDetailEntity).Name, getRepositoryFunc, foreignKeyExpression, navigationExpression);
        }

        CollectionViewModel<TDetailEntity, TDetailPrimaryKey, TUnitOfWork> GetDetails<TDetailEntity, TDetailPrimaryKey, TForeignKey>(string name, Func<TUnitOfWork, IRepository<TDetailEntity, TDetailPrimaryKey>> getRepositoryFunc, Expression<Func<TDetailEntity, TForeignKey>> foreignKeyExpression, Action<TDetailEntity, TPrimaryKey> navigationExpression)
            where TDetailEntity : class
        {
            // Without an entity, null is returned and nothing is cached.
            if (Entity == null)
                return null;
            if (!lookUpAndDetails.TryGetValue(name, out object details))
            {
                // The key is captured once and baked into the filter foreignKey ==
                // (TForeignKey)key. For example, with key 7 and x => x.customer_id of type int?,
                // the filter becomes x => x.customer_id == (int?)7.
                TPrimaryKey key = Repository.GetPrimaryKey(Entity);
                var collection = CollectionViewModel<TDetailEntity, TDetailPrimaryKey, TUnitOfWork>.CreateCollectionViewModel(UnitOfWorkFactory, getRepositoryFunc);
                collection.FilterExpression = Expression.Lambda<Func<TDetailEntity, bool>>(
                    Expression.Equal(foreignKeyExpression.Body, Expression.Convert(Expression.Constant(key), typeof(TForeignKey))),
                    foreignKeyExpression.Parameters);
                // Each new detail entity receives this entity's key through navigationExpression,
                // so it falls inside the filter above.
                collection.NewEntityInitializer = x => navigationExpression(x, key);
                collection.ParentViewModel = this;
                lookUpAndDetails[name] = details = collection;
            }
            return (CollectionViewModel<TDetailEntity, TDetailPrimaryKey, TUnitOfWork>)details;
        }
    }
}
