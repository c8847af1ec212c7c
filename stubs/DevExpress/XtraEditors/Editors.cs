// Stand-ins for DevExpress's editors, on WinForms controls: EditValue is the edited value and
// EditValueChanged tells when it changes, so data bindings on "EditValue" push and pull it.
using DevExpress.Utils;
using System;
using System.Collections;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem
    {
        bool readOnly;
        internal event EventHandler Changed;

        public bool ReadOnly
        {
            get => readOnly;
            set { readOnly = value; Changed?.Invoke(this, EventArgs.Empty); }
        }
    }

    public class RepositoryItemDateEdit : RepositoryItem
    {
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
    }

    public class RepositoryItemLookUpEdit : RepositoryItem
    {
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    using DevExpress.XtraEditors.Repository;

    public class SimpleButton : Button
    {
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }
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
                if (value is DateTime date)
                    Value = date;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Lists DataSource by DisplayMember; EditValue is the chosen item's ValueMember.</summary>
    public class LookUpEdit : ComboBox
    {
        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties.Changed += (s, e) => Enabled = !Properties.ReadOnly;
            SelectedIndexChanged += (s, e) => EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public RepositoryItemLookUpEdit Properties { get; } = new RepositoryItemLookUpEdit();

        public event EventHandler EditValueChanged;

        /// <summary>Shows Properties.DataSource; call after setting it.</summary>
        public void RefreshData()
        {
            object value = EditValue;
            DisplayMember = Properties.DisplayMember;
            ValueMember = Properties.ValueMember;
            DataSource = Properties.DataSource is IList list ? new ArrayList(list) : Properties.DataSource;
            EditValue = value;
        }

        public object EditValue
        {
            get => SelectedIndex < 0 ? null : SelectedValue;
            set
            {
                if (value == null)
                    SelectedIndex = -1;
                else
                    SelectedValue = value;
            }
        }
    }
}
