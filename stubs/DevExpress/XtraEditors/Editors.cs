// Stand-ins for DevExpress's editors, on WinForms controls: EditValue is the edited value and
// EditValueChanged tells when it changes, so data bindings on "EditValue" push and pull it. Lookup
// editors list Properties.DataSource by DisplayMember and give the chosen item's ValueMember.
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, Delete, Ellipsis, Glyph, Search, Close, OK, Plus, Minus }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, Style3D, UltraFlat, HotFlat, Office2003 }

    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
        internal event EventHandler Changed;

        public new void Add(EditorButton button) { base.Add(button); Changed?.Invoke(this, EventArgs.Empty); }
        public new void AddRange(IEnumerable<EditorButton> buttons) { base.AddRange(buttons); Changed?.Invoke(this, EventArgs.Empty); }
        public new void RemoveAt(int index) { base.RemoveAt(index); Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        bool readOnly;
        internal event EventHandler Changed;

        public string Name { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public bool ReadOnly
        {
            get => readOnly;
            set { readOnly = value; OnChanged(); }
        }

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public void BeginInit() { }
        public void EndInit() => OnChanged();
    }

    public class RepositoryItemDateEdit : RepositoryItem
    {
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
    }

    public class RepositoryItemMemoEdit : RepositoryItem
    {
        public bool AutoHeight { get; set; }
        public bool WordWrap { get; set; }
    }

    public class RepositoryItemLookUpEdit : RepositoryItem
    {
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public string NullText { get; set; }
        public PopupFilterMode PopupFilterMode { get; set; }
        public DevExpress.XtraGrid.Views.Base.ColumnView PopupView { get; set; }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public event ButtonPressedEventHandler ButtonClick;

        internal void RaiseButtonClick(object sender, EditorButton button) => ButtonClick?.Invoke(sender, new ButtonPressedEventArgs(button));
    }

    public class RepositoryItemSearchLookUpEdit : RepositoryItemLookUpEdit { }
    public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEdit { }

    public class PersistentRepository : Component
    {
        public PersistentRepository(IContainer container) { container?.Add(this); }
        public List<RepositoryItem> Items { get; } = new List<RepositoryItem>();
    }
}

namespace DevExpress.XtraEditors
{
    using DevExpress.XtraEditors.Repository;

    public enum PopupFilterMode { Default, StartsWith, Contains }

    public class ImageOptions
    {
        readonly Control owner;
        internal ImageOptions(Control owner) { this.owner = owner; }
        public Image Image
        {
            get => (owner as ButtonBase)?.Image;
            set { if (owner is ButtonBase button) { button.Image = value; button.TextImageRelation = TextImageRelation.ImageBeforeText; } }
        }
    }

    public class SimpleButton : Button
    {
        public SimpleButton() { ImageOptions = new ImageOptions(this); }

        /// <summary>Clicks the button even while it is hidden.</summary>
        public new void PerformClick() => OnClick(EventArgs.Empty);
        public ImageOptions ImageOptions { get; }
        public object StyleController { get; set; }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LabelAutoSizeMode AutoSizeMode { get; set; }
    }

    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties.Changed += (s, e) => ReadOnly = Properties.ReadOnly;
            TextChanged += (s, e) => EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public RepositoryItem Properties { get; } = new RepositoryItem();

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            // This gives back the text, so a number or date set here comes back as a string;
            // DevExpress's TextEdit keeps the assigned object until the user edits it.
            get => Text;
            set => Text = Convert.ToString(value);
        }
    }

    public class DateEdit : DateTimePicker
    {
        object editValue;

        public DateEdit()
        {
            Format = DateTimePickerFormat.Custom;
            // A fixed day-month-year pattern; DevExpress's DateEdit follows the current culture's
            // date format by default.
            CustomFormat = "dd-MM-yyyy";
            Properties.Changed += (s, e) => { Enabled = !Properties.ReadOnly; OnPropertiesChanged(); };
            ValueChanged += (s, e) =>
            {
                if (!Equals(editValue, Value))
                {
                    editValue = Value;
                    EditValueChanged?.Invoke(this, EventArgs.Empty);
                }
            };
            OnPropertiesChanged();
        }

        public RepositoryItemDateEdit Properties { get; } = new RepositoryItemDateEdit();

        public event EventHandler EditValueChanged;

        protected virtual void OnPropertiesChanged()
        {
        }

        public virtual object EditValue
        {
            get => editValue;
            set
            {
                editValue = value;
                // A null or non-date value leaves the picker showing its last date, because
                // DateTimePicker cannot be blank; DevExpress's DateEdit shows an empty box
                // instead.
                if (value is DateTime date)
                    Value = date;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A drop-down list of Properties.DataSource with a button for each Delete button in
    /// Properties.Buttons; EditValue changes when the user picks an item or the program sets it.
    /// </summary>
    public class LookUpEditBase<TProperties> : UserControl where TProperties : RepositoryItemLookUpEdit, new()
    {
        readonly ComboBox list = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false };
        object editValue;
        bool showing;
        IBindingList watched;

        public LookUpEditBase()
        {
            Height = list.Height;
            Controls.Add(list);
            Controls.Add(buttons);
            Properties.Changed += (s, e) => { list.Enabled = !Properties.ReadOnly; RefreshData(); };
            Properties.Buttons.Changed += (s, e) => ShowButtons();
            EventHandler picked = (s, e) => EditValue = list.SelectedIndex < 0 ? null : list.SelectedValue;
            list.SelectionChangeCommitted += picked;
            list.DropDownClosed += picked;
            list.DataSourceChanged += (s, e) => ShowEditValue();
            list.BindingContextChanged += (s, e) => ShowEditValue();
        }

        public TProperties Properties { get; } = new TProperties();
        public object StyleController { get; set; }

        public event EventHandler EditValueChanged;

        public override string Text
        {
            // Properties.NullText is never shown: with no item picked the box is empty and Text is
            // "", where DevExpress displays NullText.
            get => list.SelectedIndex < 0 ? "" : list.Text;
            set { }
        }

        /// <summary>Shows Properties.DataSource; call after setting it.</summary>
        public void RefreshData()
        {
            if (Properties.DataSource == null)
                return;
            showing = true;
            list.DataSource = null;
            list.DisplayMember = Properties.DisplayMember;
            list.ValueMember = Properties.ValueMember;
            list.DataSource = Properties.DataSource is IList plain && !(plain is IBindingList) ? new ArrayList(plain) : Properties.DataSource;
            if (watched != null)
                watched.ListChanged -= OnListChanged;
            watched = Properties.DataSource as IBindingList;
            if (watched != null)
                watched.ListChanged += OnListChanged;
            showing = false;
            ShowEditValue();
        }

        void OnListChanged(object sender, ListChangedEventArgs e) => ShowEditValue();

        void ShowEditValue()
        {
            if (showing || list.DataSource == null)
                return;
            showing = true;
            // A bound ComboBox may move from an item to the first one on the first -1; the second
            // clears it.
            list.SelectedIndex = -1;
            list.SelectedIndex = -1;
            if (editValue != null)
                list.SelectedValue = editValue;
            showing = false;
        }

        void ShowButtons()
        {
            buttons.Controls.Clear();
            foreach (EditorButton button in Properties.Buttons.Where(b => b.Kind != ButtonPredefines.Combo))
            {
                var shown = new Button { Text = button.Kind == ButtonPredefines.Delete ? "×" : "…", Width = 24, Height = list.Height };
                shown.Click += (s, e) => Properties.RaiseButtonClick(this, button);
                buttons.Controls.Add(shown);
            }
        }

        public object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value))
                    return;
                editValue = value is DBNull ? null : value;
                ShowEditValue();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class LookUpEdit : LookUpEditBase<RepositoryItemLookUpEdit> { }
    /// <summary>
    /// Both are the same drop-down list as LookUpEdit in this stub, with no search box or grid
    /// popup; PopupView and PopupFilterMode are stored but never used.
    /// </summary>
    public class SearchLookUpEdit : LookUpEditBase<RepositoryItemSearchLookUpEdit> { }
    public class GridLookUpEdit : LookUpEditBase<RepositoryItemGridLookUpEdit> { }
}

namespace DevExpress.XtraEditors.ButtonPanel
{
    public class BaseButton
    {
        public string Caption { get; set; }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public class DXErrorProvider : ErrorProvider
    {
    }
}
