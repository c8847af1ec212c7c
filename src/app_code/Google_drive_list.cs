/*
 * Lists backup files found on Google Drive and restores one of them. When the form loads,
 * Google_drive.get_files fills one row per file with its name, date and size, and the details
 * object goes in the row's Tag. The restore button takes the selected row and asks for
 * confirmation. It then passes the file's id and name, with Settings.file_type, to download_file
 * and shows the string that call returns. The drive field is created in the Load handler and
 * reused by Restore.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Market_Customers
{
    /// <summary>
    /// The backups kept on Google Drive (the folder Settings.file_type names), with their date and
    /// size; restoring downloads the chosen one over market.db.
    /// </summary>
    public class Google_drive_list : XtraForm
    {
        readonly ListView files = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false };
        readonly SimpleButton restoreButton = new SimpleButton { Text = "استرجاع النسخة المختارة", Dock = DockStyle.Bottom, Height = 32 };
        /// <summary>
        /// Created in the Load handler and shared with Restore, so the instance that listed the
        /// files also downloads the chosen one.
        /// </summary>
        Google_drive drive;

        public Google_drive_list()
        {
            Text = "النسخ الاحتياطية على جوجل درايف";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new System.Drawing.Size(560, 400);
            files.Columns.Add("الملف", 220);
            files.Columns.Add("التاريخ", 180);
            files.Columns.Add("الحجم", 100);
            Controls.Add(files);
            Controls.Add(restoreButton);
            restoreButton.Click += (s, e) => Restore();
            // The handler is async, so the form appears at once and the rows arrive when get_files
            // completes. Any exception, including one from creating Google_drive, ends in a single
            // message box and leaves the list as it was filled so far.
            Load += async (s, e) =>
            {
                try
                {
                    drive = new Google_drive();
                    List<Google_drive_details> list = await drive.get_files();
                    foreach (Google_drive_details file in list)
                        files.Items.Add(new ListViewItem(new[] { file.file_name, file.file_date, file.file_size }) { Tag = file });
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(ex.Message, "رســـالة خطـــأ ");
                }
            };
        }

        void Restore()
        {
            // MultiSelect is off, so at most one row is selected. With no selection, or a Tag that
            // is not Google_drive_details, file is null and the click does nothing.
            var file = files.SelectedItems.Cast<ListViewItem>().FirstOrDefault()?.Tag as Google_drive_details;
            if (file == null)
                return;
            // Only an explicit Yes goes on to the download; any other answer leaves the data
            // untouched.
            if (XtraMessageBox.Show("سيتم حذف جميع البيانات الموجودة حاليا واستبدالها بالنسخة  " + file.file_name, "إسترجاع البيانات من جوجل درايف",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                XtraMessageBox.Show(drive.download_file(file.file_id, file.file_name, Properties.Settings.Default.file_type));
        }
    }
}
