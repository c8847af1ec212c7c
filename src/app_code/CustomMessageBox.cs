/*
 * Builds and shows a modal dialog with a text label and three buttons whose captions come from the
 * caller, and returns Yes, No or Cancel for the button pressed. Escape also answers Cancel, and so
 * does closing the form from its title bar. The rightToLeft argument sets the reading order, and
 * when it is Yes the whole form is mirrored as well.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Market_Customers
{
    /// <summary>A message box whose three buttons carry the given captions and answer Yes, No and Cancel.</summary>
    public static class CustomMessageBox
    {
        public static DialogResult Show(string text, string caption, string yes, string no, string cancel, MessageBoxIcon icon, IWin32Window owner, RightToLeft rightToLeft)
        {
            using (var box = new Form
            {
                Text = caption,
                RightToLeft = rightToLeft,
                RightToLeftLayout = rightToLeft == RightToLeft.Yes,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterParent,
                MinimizeBox = false,
                MaximizeBox = false,
                ClientSize = new Size(460, 170),
                Padding = new Padding(12)
            })
            {
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
                foreach (var (answer, label) in new[] { (DialogResult.Yes, yes), (DialogResult.No, no), (DialogResult.Cancel, cancel) })
                    buttons.Controls.Add(new Button { Text = label, DialogResult = answer, AutoSize = true });
                box.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill });
                box.Controls.Add(buttons);
                // Makes Escape press the Cancel button.
                box.CancelButton = (Button)buttons.Controls[2];
                // ShowDialog blocks until a button or the title bar closes the form; the using
                // block then disposes the form and its controls.
                return box.ShowDialog(owner);
            }
        }
    }
}
