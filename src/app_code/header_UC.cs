/*
 * Edits the four header lines and the logo used on printed reports. On Load, ShowSaved has
 * fun.read_headers and fun.read_logo load the stored values into the shared fun.header_s and
 * fun.myThumbnail, and copies them into the text boxes and the picture. Save writes the four lines
 * back to header.txt. PickLogo copies the chosen image over the logo file and then reloads the
 * view through ShowSaved.
 */
using DevExpress.XtraEditors;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Market_Customers
{
    /// <summary>
    /// The personal data printed on the A4 reports: the four header lines of C:\dbm\header.txt and
    /// the logo C:\dbm\logo.
    /// </summary>
    public class header_UC : XtraUserControl
    {
        readonly TextEdit[] lines = Enumerable.Range(0, 4).Select(i => new TextEdit { Dock = DockStyle.Top }).ToArray();
        readonly PictureBox logo = new PictureBox { Dock = DockStyle.Top, Height = 80, SizeMode = PictureBoxSizeMode.Zoom };

        public header_UC()
        {
            var save = new SimpleButton { Text = "حفظ", Dock = DockStyle.Top };
            var pickLogo = new SimpleButton { Text = "اختيار الشعار", Dock = DockStyle.Top };
            save.Click += (s, e) => Save();
            pickLogo.Click += (s, e) => PickLogo();
            Controls.Add(save);
            Controls.Add(logo);
            Controls.Add(pickLogo);
            // Controls docked to the top are stacked with the last one added at the top, so adding
            // the boxes in reverse puts lines[0] first on screen. The label added after them sits
            // above all of them.
            foreach (TextEdit line in Enumerable.Reverse(lines))
                Controls.Add(line);
            Controls.Add(new LabelControl { Text = "البيانات الشخصية (رأس الطباعة)", Dock = DockStyle.Top });
            Load += (s, e) => ShowSaved();
        }

        void ShowSaved()
        {
            fun.read_headers();
            for (int i = 0; i < lines.Length; i++)
                lines[i].Text = fun.header_s.Length > i ? fun.header_s[i].Trim() : "";
            fun.read_logo(80);
            logo.Image = fun.myThumbnail;
        }

        void Save()
        {
            // Joined with "\n" and written as UTF-16, overwriting the file. An empty box is
            // written as one space.
            File.WriteAllText(@"C:\dbm\header.txt", string.Join("\n", lines.Select(l => l.Text.Length == 0 ? " " : l.Text)), Encoding.Unicode);
            XtraMessageBox.Show("تم الحفظ بنجاح ");
        }

        void PickLogo()
        {
            using (var dialog = new OpenFileDialog { Filter = "Images (*.png;*.jpg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                Directory.CreateDirectory(@"C:\dbm");
                // Copied under the fixed name "logo" with no extension, replacing any earlier
                // logo. The directory is created first because File.Copy does not create it.
                File.Copy(dialog.FileName, Path.Combine(@"C:\dbm", "logo"), true);
                ShowSaved();
            }
        }
    }
}
