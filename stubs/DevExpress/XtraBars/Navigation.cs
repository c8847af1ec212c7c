// Stand-ins for DevExpress's tile bar and navigation frame: the tile bar shows its items as buttons
// (the first element's text and image) and raises ItemClick and SelectedItemChanged; the frame shows
// the page at SelectedPageIndex. Appearance and animation settings are plain properties.
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public enum TileItemContentAlignment { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight, Manual }
    public enum TileControlImageToTextAlignment { None, Left, Top, Right, Bottom }
    public enum TileControlScrollMode { Default, None, ScrollBar, ScrollButtons }
    public enum TileItemBorderVisibility { Auto, Always, Never }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class TileItemEventArgs : EventArgs
    {
        public TileItemEventArgs(DevExpress.XtraBars.Navigation.TileBarItem item) { Item = item; }
        public DevExpress.XtraBars.Navigation.TileBarItem Item { get; }
    }

    public delegate void TileItemClickEventHandler(object sender, TileItemEventArgs e);

    public class TileItemElementImageOptions
    {
        public Image Image { get; set; }
        public TileItemContentAlignment ImageAlignment { get; set; }
        public TileControlImageToTextAlignment ImageToTextAlignment { get; set; }
        public int ImageToTextIndent { get; set; }
    }

    public class TileItemElement
    {
        public string Text { get; set; }
        public TileItemContentAlignment TextAlignment { get; set; }
        public TileItemElementImageOptions ImageOptions { get; } = new TileItemElementImageOptions();
        public int AnchorIndent { get; set; }
        public int MaxWidth { get; set; }
    }
}

namespace DevExpress.XtraBars.Navigation
{
    public enum TileBarItemSize { Default, Small, Medium, Wide, Large }

    public class DropDownOptions
    {
        public Color BeakColor { get; set; }
    }

    public class TileItemAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Hovered { get; } = new AppearanceObject();
        public AppearanceObject Pressed { get; } = new AppearanceObject();
        public AppearanceObject Disabled { get; } = new AppearanceObject();
        public AppearanceObject Selected { get; } = new AppearanceObject();
    }

    public class TileBarItem : Component
    {
        public string Name { get; set; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public TileBarItemSize ItemSize { get; set; }
        public List<TileItemElement> Elements { get; } = new List<TileItemElement>();
        public DropDownOptions DropDownOptions { get; } = new DropDownOptions();
        public DefaultBoolean AllowGlyphSkinning { get; set; }
        public TileItemAppearances AppearanceItem { get; } = new TileItemAppearances();
        public Padding Padding { get; set; }
        public TileItemBorderVisibility BorderVisibility { get; set; }

        public event TileItemClickEventHandler ItemClick;

        internal void RaiseItemClick(object sender) => ItemClick?.Invoke(sender, new TileItemEventArgs(this));
    }

    public class TileBarGroup : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public List<TileBarItem> Items { get; } = new List<TileBarItem>();
    }

    public class ContextButtonOptions
    {
        public int AnimationTime { get; set; }
        public ContextAnimationType AnimationType { get; set; }
    }

    public class TileLookAndFeel
    {
        public string SkinName { get; set; }
        public bool UseWindowsXPTheme { get; set; }
    }

    public class TileBar : FlowLayoutPanel
    {
        TileBarItem selectedItem;

        public TileBar()
        {
            WrapContents = false;
            AutoScroll = true;
        }

        public List<TileBarGroup> Groups { get; } = new List<TileBarGroup>();
        public bool AllowSelectedItem { get; set; }
        public AppearanceObject AppearanceGroupText { get; } = new AppearanceObject();
        public ContextButtonOptions ContextButtonOptions { get; } = new ContextButtonOptions();
        public int DropDownButtonWidth { get; set; }
        public DropDownOptions DropDownOptions { get; } = new DropDownOptions();
        public HorzAlignment HorizontalContentAlignment { get; set; }
        public int IndentBetweenGroups { get; set; }
        public int IndentBetweenItems { get; set; }
        public Padding ItemPadding { get; set; }
        public int ItemSize { get; set; }
        public TileLookAndFeel LookAndFeel { get; } = new TileLookAndFeel();
        public int MaxId { get; set; }
        public int Position { get; set; }
        public TileControlScrollMode ScrollMode { get; set; }
        public int SelectionBorderWidth { get; set; }
        public bool ShowGroupText { get; set; }
        public int WideTileWidth { get; set; }

        public event TileItemClickEventHandler SelectedItemChanged;

        public TileBarItem SelectedItem
        {
            get => selectedItem;
            set
            {
                if (selectedItem == value)
                    return;
                selectedItem = value;
                foreach (Button button in Controls.OfType<Button>())
                    button.FlatStyle = button.Tag == value ? FlatStyle.Flat : FlatStyle.Standard;
                SelectedItemChanged?.Invoke(this, new TileItemEventArgs(value));
            }
        }

        /// <summary>
        /// Buttons are built from Groups only when the handle is created. Items added after that
        /// show no button, unlike DevExpress, where tiles follow the collection.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            foreach (TileBarItem item in Groups.SelectMany(g => g.Items))
            {
                TileItemElement element = item.Elements.FirstOrDefault();
                var button = new Button
                {
                    Text = element?.Text, Image = element?.ImageOptions.Image, Tag = item, Height = Math.Max(40, ItemSize),
                    Width = item.ItemSize == TileBarItemSize.Small ? Math.Max(40, ItemSize) : Math.Max(120, WideTileWidth),
                    FlatStyle = item == selectedItem ? FlatStyle.Flat : FlatStyle.Standard
                };
                button.Click += (s, args) =>
                {
                    if (AllowSelectedItem)
                        SelectedItem = item;
                    item.RaiseItemClick(this);
                };
                Controls.Add(button);
            }
        }
    }

    public class NavigationPageBase : Panel
    {
        public string Caption { get; set; }
    }

    public class NavigationPage : NavigationPageBase { }

    public class NavigationFrame : Panel, ISupportInitialize
    {
        int selectedPageIndex;

        public List<NavigationPageBase> Pages { get; } = new List<NavigationPageBase>();
        /// <summary>
        /// The transition type is stored, but pages switch at once with no animation, unlike
        /// DevExpress's animated NavigationFrame.
        /// </summary>
        public DevExpress.Utils.Animation.Transitions TransitionType { get; set; }

        public NavigationPageBase SelectedPage
        {
            get => selectedPageIndex >= 0 && selectedPageIndex < Pages.Count ? Pages[selectedPageIndex] : null;
            set => SelectedPageIndex = Pages.IndexOf(value);
        }

        /// <summary>Shows that page alone; an index with no page changes nothing.</summary>
        public int SelectedPageIndex
        {
            get => selectedPageIndex;
            set
            {
                if (value < 0 || value >= Pages.Count)
                    return;
                selectedPageIndex = value;
                ShowSelected();
            }
        }

        void ShowSelected()
        {
            for (int i = 0; i < Pages.Count; i++)
            {
                Pages[i].Dock = DockStyle.Fill;
                Pages[i].Visible = i == selectedPageIndex;
            }
        }

        public void BeginInit() { }
        public void EndInit() => ShowSelected();
    }
}

namespace DevExpress.XtraWaitForm
{
    /// <summary>A panel saying that work is going on.</summary>
    public class ProgressPanel : Label
    {
        public ProgressPanel()
        {
            TextAlign = ContentAlignment.MiddleCenter;
            base.Text = "يرجى الانتظار...";
        }

        /// <summary>The panel always says to wait; the designer's text is not shown.</summary>
        public override string Text { get => base.Text; set { } }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
}

namespace DevExpress.XtraSplashScreen
{
    public interface IOverlaySplashScreenHandle
    {
    }

    /// <summary>The overlay that covers a control while work goes on: a label on top of it.</summary>
    public static class SplashScreenManager
    {
        class Overlay : IOverlaySplashScreenHandle
        {
            public Label Label;
        }

        /// <summary>
        /// No overlay form or wait indicator is made. A label is added on top of the owner's
        /// children and fills it through Dock, unlike DevExpress's separate overlay window.
        /// </summary>
        public static IOverlaySplashScreenHandle ShowOverlayForm(Control owner)
        {
            var label = new Label { Text = "...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, BackColor = Color.FromArgb(230, 230, 230) };
            owner.Controls.Add(label);
            label.BringToFront();
            return new Overlay { Label = label };
        }

        public static void CloseOverlayForm(IOverlaySplashScreenHandle handle)
        {
            var label = ((Overlay)handle).Label;
            label.Parent?.Controls.Remove(label);
            label.Dispose();
        }
    }
}
