// Stand-in for DevExpress's bar manager: each bar's links show as buttons in the dock control on
// the bar's side; ItemClick is raised by the button and Visibility shows or hides it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItemImageOptions
    {
        public Image Image { get; set; }
    }

    public class BarItem : Component
    {
        BarItemVisibility visibility;
        internal Button Button;

        public string Caption { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles Border { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();

        public BarItemVisibility Visibility
        {
            get => visibility;
            // Only Never hides the button. OnlyInCustomizing still shows it here, while DevExpress
            // hides such items outside customization.
            set { visibility = value; if (Button != null) Button.Visible = value != BarItemVisibility.Never; }
        }

        public event ItemClickEventHandler ItemClick;

        public void PerformClick() => ItemClick?.Invoke(this, new ItemClickEventArgs(this));
    }

    public class BarButtonItem : BarItem { }

    public class LinkPersistInfo
    {
        /// <summary>
        /// beginGroup is ignored, so no separator is drawn before the link as DevExpress would draw
        /// one.
        /// </summary>
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; }
        public BarItem Item { get; }
    }

    public class OptionsBar
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableCustomization { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public Point FloatLocation { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public OptionsBar OptionsBar { get; } = new OptionsBar();
    }

    public class BarDockControl : FlowLayoutPanel
    {
        public BarDockControl()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
        }

        public BarManager Manager { get; set; }
    }

    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container) { container?.Add(this); }

        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public Control Form { get; set; }
        public Bar MainMenu { get; set; }
        public int MaxItemId { get; set; }

        public void BeginInit() { }

        /// <summary>Puts each bar's items as buttons into the dock control on its side.</summary>
        public void EndInit()
        {
            foreach (Bar bar in Bars)
            {
                // None, Standalone and Top bars all go to the top dock control here. A bar with no
                // dock control on its side shows nothing.
                DockStyle side = bar.DockStyle == BarDockStyle.Left ? DockStyle.Left : bar.DockStyle == BarDockStyle.Right ? DockStyle.Right
                    : bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
                BarDockControl dock = DockControls.FirstOrDefault(d => d.Dock == side);
                if (dock == null)
                    continue;
                dock.AutoSize = true;
                foreach (LinkPersistInfo link in bar.LinksPersistInfo)
                {
                    BarItem item = link.Item;
                    // The button copies the caption and image once. Later changes to Caption or
                    // ImageOptions.Image do not reach it, unlike DevExpress, where the link
                    // repaints.
                    item.Button = new Button { Text = item.Caption, Image = item.ImageOptions.Image, AutoSize = true, TextImageRelation = TextImageRelation.ImageAboveText, Visible = item.Visibility != BarItemVisibility.Never };
                    item.Button.Click += (s, e) => item.PerformClick();
                    dock.Controls.Add(item.Button);
                }
            }
        }
    }
}
