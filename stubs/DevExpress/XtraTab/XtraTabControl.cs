// Stand-in for DevExpress's tab control: a WinForms TabControl whose pages are XtraTabPages.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
    }

    public class XtraTabControl : TabControl
    {
        public int SelectedTabPageIndex
        {
            get => SelectedIndex;
            set => SelectedIndex = value;
        }
    }
}
