// Stand-in for DevExpress's layout control: each layout item puts its control at the item's place,
// with the item's text as a label on its right; the items that reach the bottom or span the width grow
// with the layout control.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public class BaseLayoutItem : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; } = true;
        public DevExpress.Utils.Locations TextLocation { get; set; }
    }

    public class LayoutControlItem : BaseLayoutItem, ISupportInitialize
    {
        public Control Control { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlGroup : BaseLayoutItem, ISupportInitialize
    {
        public DevExpress.Utils.DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; }
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class LayoutOptionsView
    {
        public bool RightToLeftMirroringApplied { get; set; }
    }

    public class LayoutControl : Panel, ISupportInitialize
    {
        const int Margin = 12;

        public LayoutControlGroup Root { get; set; }
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public LayoutOptionsView OptionsView { get; } = new LayoutOptionsView();

        public void BeginInit() { }

        public void EndInit()
        {
            if (Root == null)
                return;
            int bottom = Root.Items.Max(i => i.Location.Y + i.Size.Height), right = Root.Items.Max(i => i.Location.X + i.Size.Width);
            foreach (LayoutControlItem item in Root.Items.OfType<LayoutControlItem>().Where(i => i.Control != null))
            {
                int textWidth = item.TextVisible && !string.IsNullOrEmpty(item.Text) ? item.TextSize.Width + 8 : 0;
                var bounds = new Rectangle(Margin + item.Location.X, Margin + item.Location.Y, item.Size.Width - textWidth - 4, item.Size.Height - 4);
                item.Control.Bounds = bounds;
                // Items at the left edge keep their place, the others move with the right edge, so
                // that no item grows over its neighbour; an item as wide as the control grows.
                item.Control.Anchor = AnchorStyles.Top | (item.Location.X == 0 ? AnchorStyles.Left : 0)
                    | (item.Location.X > 0 || item.Location.X + item.Size.Width == right ? AnchorStyles.Right : 0);
                if (item.Location.Y + item.Size.Height == bottom)
                    item.Control.Anchor |= AnchorStyles.Bottom;
                if (textWidth > 0)
                    Controls.Add(new Label { Text = item.Text, Bounds = new Rectangle(bounds.Right + 4, bounds.Top + 3, textWidth, bounds.Height), Anchor = AnchorStyles.Top | AnchorStyles.Right });
            }
        }
    }
}
