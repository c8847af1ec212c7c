// Stand-in for DevExpress's document manager services: a document type names a view class of the
// program; the view's MVVMContext creates its view model, which gets the parent view model and the
// parameter before the view binds to it. Windowed documents open as forms, panel documents fill a host.
using DevExpress.Utils.MVVM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Every opened form is set here to right-to-left, 820 by 560 pixels and centered on Owner. Its
    /// caption is read once when the form opens, so a later Title change does not retitle it.
    /// </summary>
    public abstract class DocumentManagerService : IDocumentManagerService
    {
        readonly List<Document> documents = new List<Document>();

        public IEnumerable<IDocument> Documents => documents.ToArray();

        public IDocument CreateDocument(string documentType, object parameter, object parentViewModel)
        {
            string typeName = documentType ?? parameter.GetType().Name.Replace("ViewModel", "View");
            Type viewType = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .First(t => t.Name == typeName && typeof(Control).IsAssignableFrom(t));
            var view = (Control)Activator.CreateInstance(viewType);
            MVVMContext context = MVVMContext.Of(view);
            object viewModel = context.CreateViewModel();
            if (viewModel is ISupportParentViewModel child)
                child.ParentViewModel = parentViewModel;
            if (viewModel is ISupportParameter withParameter)
                withParameter.Parameter = parameter;
            context.SetViewModel(viewModel);
            var document = new Document(this, view, viewModel);
            documents.Add(document);
            return document;
        }

        protected internal abstract void ShowView(Document document);

        protected internal abstract void CloseView(Document document);

        internal void Remove(Document document) => documents.Remove(document);
    }

    public class Document : IDocument, IDocumentOwner
    {
        readonly DocumentManagerService owner;
        bool closed;

        public Document(DocumentManagerService owner, Control view, object content)
        {
            this.owner = owner;
            View = view;
            Content = content;
            if (content is IDocumentContent documentContent)
                documentContent.DocumentOwner = this;
        }

        public Control View { get; }
        public object Id { get; set; }
        public object Title { get; set; }
        public object Content { get; }
        public bool DestroyOnClose { get; set; } = true;

        public string Caption => Convert.ToString(Title ?? (Content as IDocumentContent)?.Title);

        public void Show() => owner.ShowView(this);

        /// <summary>Asks the view model unless forced; returns false when it refuses.</summary>
        public bool TryClose(bool force)
        {
            if (closed)
                return true;
            if (!force && Content is IDocumentContent asked)
            {
                var e = new CancelEventArgs();
                asked.OnClose(e);
                if (e.Cancel)
                    return false;
            }
            closed = true;
            owner.Remove(this);
            owner.CloseView(this);
            if (DestroyOnClose && Content is IDocumentContent destroyed)
                destroyed.OnDestroy();
            return true;
        }

        public void Close(bool force = true) => TryClose(force);

        void IDocumentOwner.Close(IDocumentContent documentContent, bool force) => TryClose(force);
    }

    /// <summary>Each document in a form of its own, owned by the main window.</summary>
    public class WindowedDocumentManagerService : DocumentManagerService
    {
        public Form Owner { get; set; }

        protected internal override void ShowView(Document document)
        {
            Form form = document.View.Parent as Form;
            if (form == null)
            {
                form = new Form
                {
                    Text = document.Caption,
                    RightToLeft = RightToLeft.Yes,
                    RightToLeftLayout = true,
                    StartPosition = FormStartPosition.CenterParent,
                    Size = new System.Drawing.Size(820, 560),
                    Owner = Owner
                };
                document.View.Dock = DockStyle.Fill;
                form.Controls.Add(document.View);
                form.FormClosing += (s, e) => e.Cancel = !document.TryClose(e.CloseReason == CloseReason.ApplicationExitCall);
            }
            form.Show();
            form.Activate();
        }

        protected internal override void CloseView(Document document)
        {
            if (document.View.Parent is Form form && !form.Disposing)
                form.BeginInvoke(new Action(form.Dispose));
        }
    }

    /// <summary>Each document fills the host control; the one shown last is in front.</summary>
    public class PanelDocumentManagerService : DocumentManagerService
    {
        readonly Control host;

        public PanelDocumentManagerService(Control host)
        {
            this.host = host;
        }

        protected internal override void ShowView(Document document)
        {
            document.View.Dock = DockStyle.Fill;
            if (document.View.Parent != host)
                host.Controls.Add(document.View);
            document.View.BringToFront();
        }

        protected internal override void CloseView(Document document)
        {
            host.Controls.Remove(document.View);
        }
    }

    public class DispatcherService : IDispatcherService
    {
        readonly Control control;

        public DispatcherService(Control control)
        {
            this.control = control;
        }

        public void BeginInvoke(Action action) => control.BeginInvoke(action);
    }
}

namespace DevExpress.Mvvm.Native
{
    public static class ViewModelServices
    {
        public static void Register(object viewModel, object service) => ServiceContainer.For(viewModel).RegisterService(service);
    }
}
