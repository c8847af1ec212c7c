// Stand-in for DevExpress.Mvvm's service interfaces and POCO view model helpers: ViewModelSource.Create
// calls the factory; GetService finds the services registered for the view model, else those in
// ServiceContainer.Default.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DevExpress.Mvvm
{
    public interface IDocument
    {
        object Id { get; set; }
        object Title { get; set; }
        object Content { get; }
        bool DestroyOnClose { get; set; }
        void Show();
        void Close(bool force = true);
    }

    public interface IDocumentManagerService
    {
        IDocument CreateDocument(string documentType, object parameter, object parentViewModel);
        IEnumerable<IDocument> Documents { get; }
    }

    public static class DocumentManagerServiceExtensions
    {
        public static IDocument CreateDocument(this IDocumentManagerService service, object viewModel)
        {
            return service.CreateDocument(null, viewModel, null);
        }

        public static IDocument FindDocumentById(this IDocumentManagerService service, object id)
        {
            return service.Documents.FirstOrDefault(d => Equals(d.Id, id));
        }
    }

    public interface IDocumentOwner
    {
        void Close(IDocumentContent documentContent, bool force = true);
    }

    public interface IDocumentContent
    {
        IDocumentOwner DocumentOwner { get; set; }
        object Title { get; }
        void OnClose(CancelEventArgs e);
        void OnDestroy();
    }

    public interface ISupportParameter
    {
        object Parameter { get; set; }
    }

    public interface ISupportParentViewModel
    {
        object ParentViewModel { get; set; }
    }

    public interface INavigationService
    {
        void ClearNavigationHistory();
    }

    public interface IDispatcherService
    {
        void BeginInvoke(Action action);
    }

    public class ServiceContainer
    {
        static readonly ConditionalWeakTable<object, ServiceContainer> containers = new ConditionalWeakTable<object, ServiceContainer>();
        readonly List<object> services = new List<object>();

        public static ServiceContainer Default { get; } = new ServiceContainer();

        public static ServiceContainer For(object viewModel) => containers.GetValue(viewModel, vm => new ServiceContainer());

        public void RegisterService(object service)
        {
            services.Insert(0, service);
        }

        public T GetService<T>() where T : class => services.OfType<T>().FirstOrDefault();

        internal static T Find<T>(object viewModel) where T : class
        {
            if (viewModel != null && containers.TryGetValue(viewModel, out ServiceContainer container) && container.GetService<T>() is T service)
                return service;
            return Default.GetService<T>();
        }
    }
}

namespace DevExpress.Mvvm.POCO
{
    public static class ViewModelSource
    {
        /// <summary>
        /// Returns the factory's own object. DevExpress builds a generated subclass here that adds
        /// property-change notification and commands for public methods; this stub adds neither.
        /// </summary>
        public static T Create<T>(Func<T> factory) => factory();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class POCOViewModelAttribute : Attribute
    {
    }

    public static class POCOViewModelExtensions
    {
        public static T GetService<T>(this object viewModel) where T : class => ServiceContainer.Find<T>(viewModel);
    }
}

namespace DevExpress.Mvvm.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public string CanExecuteMethodName { get; set; }
    }
}
