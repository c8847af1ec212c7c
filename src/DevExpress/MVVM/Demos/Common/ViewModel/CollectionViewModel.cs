/*
 * Lists the entities of one repository for a view. The list loads on the first read of Entities or
 * on Refresh, and each load runs through a new unit of work that is kept afterwards as UnitOfWork.
 * FilterExpression is applied to the query before ToList, so it runs in the database.
 * CollectionViewModel adds New, Edit and Delete: the first two open a document named after the
 * entity type through DocumentManagerServiceExtensions, and Delete removes the entity in a
 * separate unit of work and then reloads.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.MVVM.Demos.Common.DataModel;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace DevExpress.MVVM.Demos.Common.ViewModel
{
    /// <summary>
    /// The entities of one repository, loaded through a new unit of work on each Refresh and
    /// narrowed by FilterExpression.
    /// </summary>
    public class ReadOnlyCollectionViewModel<TEntity, TUnitOfWork> : ISupportParentViewModel, IEntitiesViewModel<TEntity>
        where TEntity : class
        where TUnitOfWork : IUnitOfWork
    {
        protected readonly IUnitOfWorkFactory<TUnitOfWork> unitOfWorkFactory;
        readonly Func<TUnitOfWork, IReadOnlyRepository<TEntity>> getRepositoryFunc;
        IList<TEntity> entities;
        TEntity selectedEntity;

        protected ReadOnlyCollectionViewModel(IUnitOfWorkFactory<TUnitOfWork> unitOfWorkFactory, Func<TUnitOfWork, IReadOnlyRepository<TEntity>> getRepositoryFunc)
        {
            this.unitOfWorkFactory = unitOfWorkFactory;
            this.getRepositoryFunc = getRepositoryFunc;
        }

        protected IUnitOfWorkFactory<TUnitOfWork> UnitOfWorkFactory => unitOfWorkFactory;

        /// <summary>The unit of work the entities were loaded in; it stays open for their navigation properties.</summary>
        protected TUnitOfWork UnitOfWork { get; private set; }

        public object ParentViewModel { get; set; }

        /// <summary>Raised after each load, so a view shows the new list.</summary>
        public event EventHandler EntitiesChanged;

        /// <summary>
        /// Loads only while no list is held. An empty result is an empty list rather than null, so
        /// it is not queried again until Refresh.
        /// </summary>
        public IList<TEntity> Entities
        {
            get
            {
                if (entities == null)
                    Refresh();
                return entities;
            }
        }

        public Expression<Func<TEntity, bool>> FilterExpression { get; set; }

        public virtual TEntity SelectedEntity
        {
            get => selectedEntity;
            set
            {
                // The setter does not compare the old and new values, so OnSelectedEntityChanged
                // runs on every assignment, including a repeat of the same entity.
                selectedEntity = value;
                OnSelectedEntityChanged();
            }
        }

        protected virtual void OnSelectedEntityChanged()
        {
        }

        public virtual void Refresh()
        {
            // The previous unit of work is dropped here. Entities loaded earlier stay bound to
            // that old context, while GetPrimaryKey calls in the subclass use the new one.
            UnitOfWork = unitOfWorkFactory.CreateUnitOfWork();
            IQueryable<TEntity> query = getRepositoryFunc(UnitOfWork);
            if (FilterExpression != null)
                query = query.Where(FilterExpression);
            entities = query.ToList();
            // The selection is cleared through the field, so OnSelectedEntityChanged is not called
            // for it. EntitiesChanged fires only after both the list and the selection are
            // updated.
            selectedEntity = null;
            EntitiesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// An editable collection: New and Edit open the entity's document (the view named
    /// {entity}View), Delete removes the entity after asking.
    /// </summary>
    public class CollectionViewModel<TEntity, TPrimaryKey, TUnitOfWork> : ReadOnlyCollectionViewModel<TEntity, TUnitOfWork>
        where TEntity : class
        where TUnitOfWork : IUnitOfWork
    {
        readonly Func<TUnitOfWork, IRepository<TEntity, TPrimaryKey>> getRepositoryFunc;

        public static CollectionViewModel<TEntity, TPrimaryKey, TUnitOfWork> CreateCollectionViewModel(IUnitOfWorkFactory<TUnitOfWork> unitOfWorkFactory, Func<TUnitOfWork, IRepository<TEntity, TPrimaryKey>> getRepositoryFunc)
        {
            // Built through ViewModelSource, so the instance is a generated subclass of this type,
            // which is what this.GetService relies on. That is why the constructor is protected
            // and the commands are virtual.
            return ViewModelSource.Create(() => new CollectionViewModel<TEntity, TPrimaryKey, TUnitOfWork>(unitOfWorkFactory, getRepositoryFunc));
        }

        protected CollectionViewModel(IUnitOfWorkFactory<TUnitOfWork> unitOfWorkFactory, Func<TUnitOfWork, IRepository<TEntity, TPrimaryKey>> getRepositoryFunc)
            : base(unitOfWorkFactory, getRepositoryFunc)
        {
            this.getRepositoryFunc = getRepositoryFunc;
        }

        /// <summary>Sets the fields a new entity of this collection starts with.</summary>
        public Action<TEntity> NewEntityInitializer { get; set; }

        IDocumentManagerService DocumentManagerService => this.GetService<IDocumentManagerService>();

        public virtual void New()
        {
            DocumentManagerService.ShowNewEntityDocument(this, NewEntityInitializer);
        }

        public virtual void Edit(TEntity entity)
        {
            // A null entity does nothing. The key is read through the repository of the current
            // UnitOfWork.
            if (entity != null)
                DocumentManagerService.ShowExistingEntityDocument<TEntity, TPrimaryKey>(this, getRepositoryFunc(UnitOfWork).GetPrimaryKey(entity));
        }

        public virtual void Delete(TEntity entity)
        {
            if (entity == null || XtraMessageBox.Show("هل تريد حذف هذا السجل؟", "تأكيد الحذف", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            try
            {
                // The listed entity belongs to the UnitOfWork context, so its key is looked up
                // again in a new unit of work, and that copy is removed and saved there.
                TUnitOfWork unitOfWork = unitOfWorkFactory.CreateUnitOfWork();
                IRepository<TEntity, TPrimaryKey> repository = getRepositoryFunc(unitOfWork);
                repository.Remove(repository.Find(getRepositoryFunc(UnitOfWork).GetPrimaryKey(entity)));
                unitOfWork.SaveChanges();
            }
            catch (DbException e)
            {
                XtraMessageBox.Show(e.ErrorMessage, e.ErrorCaption);
            }
            // Runs whether or not the delete failed, so the list and selection always reflect the
            // database afterwards.
            Refresh();
        }
    }

    public interface IEntitiesViewModel<TEntity> where TEntity : class
    {
        IList<TEntity> Entities { get; }
    }

    public static class DocumentManagerServiceExtensions
    {
        /// <summary>Opens {entity}View on a new entity that the initializer fills.</summary>
        public static IDocument ShowNewEntityDocument<TEntity>(this IDocumentManagerService documentManagerService, object parentViewModel, Action<TEntity> newEntityInitializer = null)
        {
            // The view name is the entity type name plus "View", for example "customerView". The
            // parameter is the initializer, or a no-op when none is given, rather than a key, so
            // the document starts a new entity.
            IDocument document = documentManagerService.CreateDocument(typeof(TEntity).Name + "View", newEntityInitializer ?? (Action<TEntity>)(x => { }), parentViewModel);
            document.Show();
            return document;
        }

        /// <summary>Shows the open document of that entity, or opens {entity}View on it.</summary>
        public static IDocument ShowExistingEntityDocument<TEntity, TPrimaryKey>(this IDocumentManagerService documentManagerService, object parentViewModel, TPrimaryKey primaryKey)
        {
            string documentType = typeof(TEntity).Name + "View";
            // The document id is the view name followed by the key's text, for example
            // "customerView" with key 5 gives "customerView5". If that entity already has an open
            // document, it is reused instead of a second one being made.
            IDocument document = documentManagerService.Documents.FirstOrDefault(d => Equals(d.Id, documentType + primaryKey))
                ?? documentManagerService.CreateDocument(documentType, primaryKey, parentViewModel);
            document.Id = documentType + primaryKey;
            document.Show();
            return document;
        }
    }
}
