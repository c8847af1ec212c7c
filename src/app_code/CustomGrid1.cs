using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.BandedGrid;
using System.Collections.Generic;
using System.Drawing;

namespace Market_Customers.app_code
{
    /// <summary>The reports' grid.</summary>
    public class CustomGrid1 : GridControl
    {
    }

    /// <summary>The reports' banded view; its first band's caption is the report's title.</summary>
    public class CustomBandedGridView1 : BandedGridView
    {
    }
}

namespace Market_Customers
{
    /// <summary>The grid's texts in Arabic.</summary>
    public class MyGridLocalizer : GridLocalizer
    {
        public override string GetLocalizedString(GridStringId id)
        {
            switch (id)
            {
                case GridStringId.FindControlFindButton: return "بحث";
                case GridStringId.FindControlClearButton: return "مسح";
                case GridStringId.GridGroupPanelText: return "اسحب عموداً هنا للتجميع";
                case GridStringId.MenuFooterSum: return "المجموع";
                case GridStringId.MenuColumnClearSorting: return "إلغاء الترتيب";
                default: return base.GetLocalizedString(id);
            }
        }
    }

    /// <summary>Keeps the grid's rows as high as their wrapped text.</summary>
    public class AutoHeightHelper
    {
    }

    /// <summary>A picture put together from parts, each drawn at its place.</summary>
    public class ComposedImage
    {
        readonly Size size;

        public ComposedImage(Size size)
        {
            this.size = size;
        }

        public List<ImagePart> images = new List<ImagePart>();

        public Bitmap composeImage()
        {
            var bitmap = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
                foreach (ImagePart part in images)
                    g.DrawImage(part.image, part.location);
            return bitmap;
        }
    }

    public class ImagePart
    {
        public ImagePart(Point location, Bitmap image)
        {
            this.location = location;
            this.image = image;
        }

        public Point location;
        public Bitmap image;
    }
}
