/*
 * Builds a small right-to-left activation form that shows this machine's network address read-only
 * next to an editable code box. The address comes from fun_sqlite.GetMacAddress when the form is
 * built, and the button hands both box texts and the form itself to check_mac.
 */
using DevExpress.XtraEditors;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace Market_Customers
{
    /// <summary>
    /// Shows this machine's address and sends it with the activation code to the licence server
    /// through fun.check_mac.
    /// </summary>
    public class Activation : XtraForm
    {
        readonly TextBox macTextBox = new TextBox { ReadOnly = true, Dock = DockStyle.Top };
        readonly TextBox codeTextBox = new TextBox { Dock = DockStyle.Top };
        readonly Button activateButton = new Button { Text = "تفعيل", Dock = DockStyle.Top };

        public Activation()
        {
            Text = "التفعيل";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(360, 130);
            PhysicalAddress address = fun_sqlite.GetMacAddress();
            // Each address byte becomes two uppercase hex digits joined by hyphens, so bytes 0x00,
            // 0x1A, 0x2B give "00-1A-2B". When no address is found, the box is left empty and that
            // empty text is still what the button sends.
            macTextBox.Text = address == null ? "" : string.Join("-", address.GetAddressBytes().Select(b => b.ToString("X2")));
            // With Dock = Top, the control added last docks first and sits at the top. The form
            // therefore reads, from top to bottom, in the reverse of these calls: device label,
            // address, code label, code box, button.
            Controls.Add(activateButton);
            Controls.Add(codeTextBox);
            Controls.Add(new Label { Text = "كود التفعيل", Dock = DockStyle.Top });
            Controls.Add(macTextBox);
            Controls.Add(new Label { Text = "رقم الجهاز", Dock = DockStyle.Top });
            // The texts are read when the button is clicked, not when the form is built, so a code
            // typed in afterwards is the one sent.
            activateButton.Click += (s, e) => new fun().check_mac(macTextBox.Text, codeTextBox.Text, this);
        }
    }
}
