/*
 * Shows a receipt preview and prints it. Lines() turns title, the current time and each row of dt
 * into text lines, reading the columns by name. Draw writes the lines one per band of LineHeight.
 * Load sizes the paper to the line count and draws the preview bitmap with the same Draw. The
 * print button prints that document through PrintPage. dt must be set before the form loads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Market_Customers
{
    /// <summary>
    /// Lays out the statement in dt under title for an 80 mm receipt printer: one block per row
    /// (date, description, له / عليه and the running balance); shows it and prints it.
    /// </summary>
    public class thermal_printer : Form
    {
        /// <summary>
        /// PaperSize counts hundredths of an inch, so 315 is about 80 mm wide; the preview bitmap
        /// uses the same numbers as pixels.
        /// </summary>
        const int PaperWidth = 315, Margin = 8, LineHeight = 18;
        public DataTable dt;
        public string title;
        readonly PrintDocument document = new PrintDocument();
        readonly Font font = new Font("Tahoma", 8);

        public thermal_printer()
        {
            Text = "طباعة حرارية";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Size = new Size(420, 640);
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            var print = new Button { Text = "طباعة", AutoSize = true };
            var close = new Button { Text = "إغلاق", AutoSize = true };
            print.Click += (s, e) =>
            {
                using (var dialog = new PrintDialog { Document = document })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        document.Print();
            };
            close.Click += (s, e) => Close();
            buttons.Controls.Add(print);
            buttons.Controls.Add(close);
            var preview = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize, BorderStyle = BorderStyle.FixedSingle };
            Controls.Add(new Panel { Dock = DockStyle.Fill, AutoScroll = true, Controls = { preview } });
            Controls.Add(buttons);
            // Everything is drawn on a single page that is sized to fit. Lines() is rebuilt on
            // each draw, so the time line shows when that draw happened.
            document.PrintPage += (s, e) => Draw(e.Graphics);
            Load += (s, e) =>
            {
                // Example: two rows give 3 + 2×4 = 11 lines, so height = 8×2 + 18×11 = 214.
                int height = Margin * 2 + LineHeight * Lines().Count;
                document.DefaultPageSettings.PaperSize = new PaperSize("Receipt", PaperWidth, height);
                var receipt = new Bitmap(PaperWidth, height);
                using (Graphics g = Graphics.FromImage(receipt))
                {
                    g.Clear(Color.White);
                    Draw(g);
                }
                preview.Image = receipt;
            };
        }

        /// <summary>The receipt's lines, top to bottom.</summary>
        public List<string> Lines()
        {
            // Three header lines, then four lines for each row.
            var lines = new List<string> { title ?? "", DateTime.Now.ToString("dd-MM-yyyy HH:mm"), new string('-', 40) };
            foreach (DataRow row in dt.Rows)
            {
                lines.Add(row["التاريخ"] + "  " + row["العملة"]);
                // Line breaks in the description become spaces so it takes one line. Text longer
                // than the width wraps inside its 18-unit band, and what does not fit is cut off.
                lines.Add(Convert.ToString(row["الوصف"]).Replace(Environment.NewLine, " "));
                lines.Add("عليه: " + Number(row["عليه"]) + "   له: " + Number(row["له"]) + "   الرصيد: " + Number(row["الرصيد"]));
                lines.Add(new string('-', 40));
            }
            return lines;
        }

        /// <summary>
        /// DBNull prints as empty; any other value is converted to double and formatted with
        /// fun.format_num.
        /// </summary>
        static string Number(object value) => value is DBNull ? "" : Convert.ToDouble(value).ToString(fun.format_num);

        void Draw(Graphics graphics)
        {
            // Right-to-left order, so the Arabic text runs from the right edge of each band.
            var format = new StringFormat(StringFormatFlags.DirectionRightToLeft);
            int y = Margin;
            foreach (string line in Lines())
            {
                graphics.DrawString(line, font, Brushes.Black, new RectangleF(Margin, y, PaperWidth - 2 * Margin, LineHeight), format);
                y += LineHeight;
            }
        }
    }
}
