/*
 * Keeps the program's modules and shows the active one as a document. Modules are built once, on
 * first read, by the subclass's CreateModules. Setting ActiveModule calls Show, which reuses the
 * document whose Id is the module's DocumentType or creates it with this as parent. Each
 * ModuleDescription builds its peek collection lazily from a factory, such as the one
 * GetPeekCollectionViewModelFactory returns over the shared unit-of-work factory.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.MVVM.Demos.Common.DataModel;
using System;
using System.Linq;

namespace DevExpress.MVVM.Demos.Common.ViewModel
{
    /// <summary>The program's modules; the active one is shown as a document of its view.</summary>
    public abstract class DocumentsViewModel<TModule, TUnitOfWork>
        where TModule : ModuleDescription<TModule>
        where TUnitOfWork : IUnitOfWork
    {
        readonly IUnitOfWorkFactory<TUnitOfWork> unitOfWorkFactory;
        TModule[] modules;
        TModule activeModule;

        protected DocumentsViewModel(IUnitOfWorkFactory<TUnitOfWork> unitOfWorkFactory)
        {
            this.unitOfWorkFactory = unitOfWorkFactory;
        }

        protected IDocumentManagerService DocumentManagerService => this.GetService<IDocumentManagerService>();

        /// <summary>
        /// CreateModules runs once. It runs again only if it returned null.
        /// </summary>
        public TModule[] Modules => modules ?? (modules = CreateModules());

        public TModule ActiveModule
        {
            get => activeModule;
            // The value is not compared, so assigning the current module again shows its document
            // again. The old value goes to OnActiveModuleChanged for overrides.
            set
            {
                TModule oldModule = activeModule;
                activeModule = value;
                OnActiveModuleChanged(oldModule);
            }
        }

        protected abstract TModule[] CreateModules();

        protected virtual void OnActiveModuleChanged(TModule oldModule)
        {
            // Setting null shows nothing and leaves any open document as it was.
            if (ActiveModule != null)
                Show(ActiveModule);
        }

        /// <summary>Shows the module's document, opening it the first time.</summary>
        public void Show(TModule module)
        {
            IDocument document = DocumentManagerService.FindDocumentById(module.DocumentType);
            if (document == null)
            {
                // The document gets no parameter. Setting its Id to DocumentType is what lets
                // FindDocumentById find it on the next Show.
                document = DocumentManagerService.CreateDocument(module.DocumentType, null, this);
                document.Id = module.DocumentType;
                document.Title = module.ModuleTitle;
            }
            document.Show();
        }

        protected Func<TModule, object> GetPeekCollectionViewModelFactory<TEntity, TPrimaryKey>(Func<TUnitOfWork, IRepository<TEntity, TPrimaryKey>> getRepositoryFunc)
            where TEntity : class
        {
            // The module argument is ignored. Each call of the returned function creates a new
            // collection view model.
            return module => CollectionViewModel<TEntity, TPrimaryKey, TUnitOfWork>.CreateCollectionViewModel(unitOfWorkFactory, getRepositoryFunc);
        }
    }

    public abstract class ModuleDescription<TModule> where TModule : ModuleDescription<TModule>
    {
        readonly Func<TModule, object> peekCollectionViewModelFactory;
        /// <summary>
        /// Caches the first result. With a null factory the result stays null, and the factory is
        /// checked again on every read.
        /// </summary>
        object peekCollectionViewModel;

        protected ModuleDescription(string title, string documentType, string group, Func<TModule, object> peekCollectionViewModelFactory = null)
        {
            ModuleTitle = title;
            DocumentType = documentType;
            ModuleGroup = group;
            this.peekCollectionViewModelFactory = peekCollectionViewModelFactory;
        }

        public string ModuleTitle { get; }
        public string DocumentType { get; }
        public string ModuleGroup { get; }

        /// <summary>A short list of the module's entities, where the module has one.</summary>
        public object PeekCollectionViewModel => peekCollectionViewModel ?? (peekCollectionViewModel = peekCollectionViewModelFactory?.Invoke((TModule)this));
    }
}
