// Stand-in for DevExpress's MVVMContext: ties a view to its view model and binds buttons to commands.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DevExpress.Utils.MVVM
{
    public class MVVMContext : Component
    {
        static readonly ConditionalWeakTable<Control, MVVMContext> contexts = new ConditionalWeakTable<Control, MVVMContext>();
        Control containerControl;
        object viewModel;

        public Type ViewModelType { get; set; }

        public Control ContainerControl
        {
            get => containerControl;
            set { containerControl = value; contexts.Add(value, this); }
        }

        public event EventHandler ViewModelSet;

        public object ViewModel => viewModel;

        public static MVVMContext Of(Control view) => contexts.TryGetValue(view, out MVVMContext context) ? context : null;

        /// <summary>Calls the view model's static Create with its defaults.</summary>
        public object CreateViewModel()
        {
            MethodInfo create = ViewModelType.GetMethod("Create", BindingFlags.Public | BindingFlags.Static);
            return create.Invoke(null, create.GetParameters().Select(p => p.DefaultValue).ToArray());
        }

        public void SetViewModel(object value)
        {
            viewModel = value;
            ViewModelSet?.Invoke(this, EventArgs.Empty);
        }

        public TViewModel GetViewModel<TViewModel>() => (TViewModel)viewModel;

        /// <summary>The button runs the command; it is enabled while canExecute says so.</summary>
        public void BindCommand(Control button, Action execute, Func<bool> canExecute = null)
        {
            button.Click += (s, e) => execute();
            if (canExecute == null)
                return;
            // CanExecute is polled on every Application.Idle, not on the command's
            // CanExecuteChanged as in DevExpress. The Disposed handler detaches it from the static
            // Idle event.
            EventHandler update = (s, e) => { if (!button.IsDisposed) button.Enabled = canExecute(); };
            Application.Idle += update;
            button.Disposed += (s, e) => Application.Idle -= update;
        }
    }
}
