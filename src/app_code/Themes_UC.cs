/*
 * Offers six DevExpress skin names in a list. Choosing one applies it at once through
 * UserLookAndFeel, stores it in Settings.app_theme and saves the settings. The skin that is
 * current when the control is built is preselected.
 */
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace Market_Customers
{
    /// <summary>Picks the program's look; the choice is kept in Settings.app_theme and applied at start.</summary>
    public class Themes_UC : XtraUserControl
    {
        static readonly string[] Skins = { "DevExpress Style", "Office 2019 Colorful", "Office 2016 Black", "The Bezier", "Caramel", "Office 2007 Silver" };
        readonly ListBox skins = new ListBox { Dock = DockStyle.Fill };

        public Themes_UC()
        {
            skins.Items.AddRange(Skins);
            // When the current skin is not one of the six, nothing is selected. The handler is
            // attached after this line, so the preselection does not trigger a save.
            skins.SelectedItem = UserLookAndFeel.Default.SkinName;
            skins.SelectedIndexChanged += (s, e) =>
            {
                // Guards against the event raised when the selection is cleared.
                if (skins.SelectedItem == null)
                    return;
                UserLookAndFeel.Default.SetSkinStyle((string)skins.SelectedItem);
                Properties.Settings.Default.app_theme = (string)skins.SelectedItem;
                Properties.Settings.Default.Save();
            };
            Controls.Add(skins);
            Controls.Add(new LabelControl { Text = "الثيم", Dock = DockStyle.Top });
        }
    }
}
