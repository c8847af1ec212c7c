// Stand-ins for DevExpress.Utils' appearance settings: plain properties; GetStringFormat turns the
// alignment into a StringFormat, and GraphicsCache measures and draws text with GDI+.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum Locations { Default, Left, Top, Right, Bottom }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum ContextAnimationType { None, OpacityAnimation, AnimateContent }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
        public bool RightToLeft { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseImage { get; set; }
    }

    public class AppearanceObject
    {
        public Font Font { get; set; } = SystemFonts.DefaultFont;
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public TextOptions TextOptions { get; } = new TextOptions();
        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public StringFormat GetStringFormat()
        {
            var format = new StringFormat();
            format.Alignment = TextOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center : TextOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
            format.LineAlignment = TextOptions.VAlignment == VertAlignment.Center ? StringAlignment.Center : TextOptions.VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Near;
            if (TextOptions.WordWrap == WordWrap.NoWrap)
                format.FormatFlags |= StringFormatFlags.NoWrap;
            if (TextOptions.RightToLeft)
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            return format;
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    public class GraphicsCache : System.IDisposable
    {
        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }

        public SizeF CalcTextSize(string text, Font font, StringFormat format, int maxWidth)
            => Graphics.MeasureString(text ?? "", font, maxWidth, format);

        public void DrawString(string text, Font font, Brush brush, Rectangle bounds, StringFormat format)
            => Graphics.DrawString(text, font, brush, bounds, format);

        /// <summary>The cache keeps nothing of its own; its Graphics belongs to the caller.</summary>
        public void Dispose()
        {
        }
    }
}

namespace DevExpress.Utils.Localization
{
    /// <summary>Gives the text shown for each string id; a program replaces Active with its own.</summary>
    public abstract class XtraLocalizer<T> where T : struct
    {
        public abstract string GetLocalizedString(T id);
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public string Caption { get; set; }
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>The program's look: the skin name is kept; skins are not drawn.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public string SkinName { get; private set; } = "DevExpress Style";
        public void SetSkinStyle(string skinName) => SkinName = skinName;
    }
}

namespace DevExpress.Utils.Animation
{
    public enum Transitions { Fade, Push, SlideFade, Shape, Dissolve, Comb, Cover, Clock }
}

namespace DevExpress.Drawing.Printing
{
    public enum DXPaperKind { Letter, A4, A5, Custom }
}
