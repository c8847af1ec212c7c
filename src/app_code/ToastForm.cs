/*
 * ShowToast creates a borderless, topmost form with white text on dark grey and shows it without
 * blocking the caller. The form is centred horizontally, 40 pixels above the bottom of the primary
 * screen's working area. A Windows Forms timer closes it after ms milliseconds.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Market_Customers
{
    /// <summary>A short message at the bottom of the screen that closes by itself.</summary>
    public class ToastForm : Form
    {
        public static void ShowToast(string text, int ms)
        {
            var toast = new ToastForm
            {
                FormBorderStyle = FormBorderStyle.None,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.Manual,
                BackColor = Color.FromArgb(50, 50, 50),
                Size = new Size(360, 48)
            };
            toast.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, ForeColor = Color.White, TextAlign = ContentAlignment.MiddleCenter, RightToLeft = RightToLeft.Yes });
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            // Example: a working area 1920 wide starting at 0, with its bottom at 1040, gives x =
            // (1920-360)/2 = 780 and y = 1040-48-40 = 952.
            toast.Location = new Point(screen.Left + (screen.Width - toast.Width) / 2, screen.Bottom - toast.Height - 40);
            var timer = new Timer { Interval = ms };
            // The timer disposes itself on its first tick, so it fires only once. Timer.Interval
            // rejects values below 1, so ms must be at least 1.
            timer.Tick += (s, e) => { timer.Dispose(); toast.Close(); };
            toast.Show();
            timer.Start();
        }
    }
}
