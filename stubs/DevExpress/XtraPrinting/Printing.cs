// Stand-in for DevExpress's printing of a grid: ShowPreview draws A4 pages and shows them in a
// preview window; they carry the page header (page number, the first image, the header lines), the grid's title
// (its first band's caption), column captions and rows, and the page footer (with the print date).
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    public enum BrickAlignment { None, Near, Center, Far }
    public enum VerticalContentSplitting { Exact, Smart }

    public class PrintingSystem
    {
    }

    public class PageArea
    {
        public List<string> Content { get; } = new List<string>();
        public BrickAlignment LineAlignment { get; set; }
        public Font Font { get; set; } = new Font("Tahoma", 8);
    }

    public class PageHeaderFooter
    {
        public PageArea Header { get; } = new PageArea();
        public PageArea Footer { get; } = new PageArea();
    }

    /// <summary>One printed page: what its header, title, table and footer say.</summary>
    public class PrintedPage
    {
        public string[] Header;
        public string[] Footer;
        public List<string[]> Rows = new List<string[]>();
    }
}

namespace DevExpress.XtraPrintingLinks
{
    using DevExpress.XtraPrinting;

    public class PrintableComponentLink
    {
        const int RowHeight = 22;
        List<string[]> rows;
        string[] captions;
        string title;

        /// <summary>
        /// The printing system argument is ignored here; this stub draws the pages itself, while
        /// DevExpress builds the document through the given printing system.
        /// </summary>
        public PrintableComponentLink(PrintingSystem printingSystem) { }

        public object Component { get; set; }
        public Margins Margins { get; } = new Margins(20, 20, 80, 40);
        public object PageHeaderFooter { get; } = new PageHeaderFooter();
        public List<Image> Images { get; } = new List<Image>();
        /// <summary>
        /// PaperKind and VerticalContentSplitting are stored but never read: RenderPages always
        /// draws A4 pages of 827 by 1169 dots and splits the rows into whole rows per page, whereas
        /// DevExpress sizes the pages by PaperKind.
        /// </summary>
        public DevExpress.Drawing.Printing.DXPaperKind PaperKind { get; set; }
        public VerticalContentSplitting VerticalContentSplitting { get; set; }

        /// <summary>The pages as last laid out, for the preview and for a reader.</summary>
        public List<PrintedPage> Pages { get; } = new List<PrintedPage>();

        /// <summary>Reads the grid's title, captions and shown rows.</summary>
        public void CreateDocument()
        {
            var grid = (GridControl)Component;
            var view = (ColumnView)grid.MainView;
            List<GridColumn> columns = view.VisibleColumns.ToList();
            captions = columns.Select(c => c.Caption ?? c.FieldName).ToArray();
            rows = Enumerable.Range(0, view.RowCount).Select(i => columns.Select(c => view.GetRowCellDisplayText(i, c)).ToArray()).ToList();
            title = (view as BandedGridView)?.Bands.FirstOrDefault()?.Caption;
        }

        /// <summary>
        /// Only two placeholders are replaced here, and the page one is written as "1 / 3" rather
        /// than DevExpress's worded page text; any other placeholder prints as typed.
        /// </summary>
        static string Fill(string text, int page, int pages)
            => text.Replace("[Page # of Pages #]", page + " / " + pages).Replace("[Date Printed]", DateTime.Now.ToShortDateString());

        /// <summary>Draws the A4 pages (at 100 dots an inch) and shows them in a preview window.</summary>
        public void ShowPreview()
        {
            List<Bitmap> images = RenderPages();
            using (var preview = new Form { Text = "معاينة الطباعة", Width = 900, Height = 700, RightToLeft = RightToLeft.Yes, StartPosition = FormStartPosition.CenterParent })
            {
                var pagesPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
                foreach (Bitmap image in images)
                    pagesPanel.Controls.Add(new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.AutoSize, BorderStyle = BorderStyle.FixedSingle });
                preview.Controls.Add(pagesPanel);
                preview.ShowDialog();
            }
        }

        List<Bitmap> RenderPages()
        {
            var headerFooter = (PageHeaderFooter)PageHeaderFooter;
            var pageBounds = new Rectangle(0, 0, 827, 1169);
            var area = new Rectangle(Margins.Left, Margins.Top, pageBounds.Width - Margins.Left - Margins.Right, pageBounds.Height - Margins.Top - Margins.Bottom);
            int perPage = Math.Max(1, (area.Height - 2 * RowHeight - (title == null ? 0 : RowHeight)) / RowHeight);
            int pages = Math.Max(1, (rows.Count + perPage - 1) / perPage);
            var images = new List<Bitmap>();
            Pages.Clear();
            for (int pageNumber = 1, next = 0; pageNumber <= pages; pageNumber++)
            {
                var image = new Bitmap(pageBounds.Width, pageBounds.Height);
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    var page = new PrintedPage
                    {
                        Header = headerFooter.Header.Content.Select(t => Fill(t, pageNumber, pages)).ToArray(),
                        Footer = headerFooter.Footer.Content.Select(t => Fill(t, pageNumber, pages)).ToArray()
                    };
                    Pages.Add(page);
                    DrawArea(g, page.Header, headerFooter.Header.Font, new Rectangle(area.Left, 10, area.Width, Margins.Top - 10));
                    DrawArea(g, page.Footer, headerFooter.Footer.Font, new Rectangle(area.Left, area.Bottom, area.Width, Margins.Bottom));
                    var rtl = new StringFormat(StringFormatFlags.DirectionRightToLeft) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                    int y = area.Top;
                    if (title != null)
                    {
                        g.DrawString(title, headerFooter.Header.Font, Brushes.Black, new Rectangle(area.Left, y, area.Width, RowHeight), rtl);
                        y += RowHeight;
                    }
                    int width = area.Width / Math.Max(1, captions.Length);
                    void DrawRow(string[] cells, Font font)
                    {
                        for (int c = 0; c < cells.Length; c++)
                        {
                            var cell = new Rectangle(area.Right - (c + 1) * width, y, width, RowHeight);
                            g.DrawRectangle(Pens.Gray, cell);
                            g.DrawString(cells[c], font, Brushes.Black, cell, rtl);
                        }
                        y += RowHeight;
                    }
                    DrawRow(captions, new Font(headerFooter.Header.Font, FontStyle.Bold));
                    for (int r = 0; r < perPage && next < rows.Count; r++, next++)
                    {
                        page.Rows.Add(rows[next]);
                        DrawRow(rows[next], headerFooter.Header.Font);
                    }
                }
                images.Add(image);
            }
            return images;
        }

        /// <summary>The header or footer's three parts: left, centre ("[Image 0]" is the first image) and right.</summary>
        void DrawArea(Graphics g, string[] parts, Font font, Rectangle bounds)
        {
            var alignments = new[] { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
            for (int i = 0; i < parts.Length && i < 3; i++)
            {
                if (parts[i] == "[Image 0]")
                {
                    if (Images.Count > 0 && Images[0] != null)
                        g.DrawImage(Images[0], bounds.Left + (bounds.Width - Images[0].Width) / 2, bounds.Top, Images[0].Width, Images[0].Height);
                    continue;
                }
                g.DrawString(parts[i], font, Brushes.Black, bounds, new StringFormat { Alignment = alignments[i] });
            }
        }
    }
}
