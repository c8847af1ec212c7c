/*
 * A DevExpress DateEdit that refuses empty values. The constructor turns null input off. The
 * EditValue setter swaps null or DBNull for the current date and time. OnPropertiesChanged applies
 * the same replacement to an editor that is already empty and not read-only.
 */
using DevExpress.XtraEditors;
using System;

namespace Market_Customers.Modules2.DataBase
{
    public class DateEditExtended : DateEdit
    {
        public DateEditExtended()
        {
            this.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            // The read-only check lets a read-only editor keep showing an empty value.
            if (this.Properties.AllowNullInput == DevExpress.Utils.DefaultBoolean.False && !this.Properties.ReadOnly)
            {
                if ((this.EditValue == null) || (this.EditValue == System.DBNull.Value))
                {
                    this.EditValue = DateTime.Now;
                }
            }
        }

        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }
            set
            {
                if (this.Properties.AllowNullInput == DevExpress.Utils.DefaultBoolean.False)
                {
                    if ((value == null) || (value == System.DBNull.Value))
                    {
                        base.EditValue = DateTime.Now;
                        // Returning here keeps the null from also reaching the base setter below.
                        return;
                    }
                }
                base.EditValue = value;
            }
        }


    }

}
