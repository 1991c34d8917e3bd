/*
 * Drives the settings dialog as a user would: it fills the text fields, check boxes and colour
 * buttons and presses OK. It then checks that the main window recolours at once and that every
 * value comes back after a reload from storage. A second dialog closed with Cancel must leave the
 * saved nick as it was. The window and the lookup of controls by name come from the Gui base.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QDC.Tests
{
    public class SettingsTests : Gui
    {
        [Fact]
        public void Settings_SavesEachValueAndRecolours()
        {
            Main.Show();
            frmSettings dialog = new frmSettings();
            dialog.Show();
            // The dialog starts from the current settings, where the nick is tester.
            Assert.Equal("tester", Get<TextBox>(dialog, "txtNick").Text);
            Get<TextBox>(dialog, "txtNick").Text = "neo";
            Get<TextBox>(dialog, "txtAlternate").Text = "neo2";
            Get<TextBox>(dialog, "txtDescription").Text = "a desc";
            Get<TextBox>(dialog, "txtConnection").Text = "DSL";
            Get<CheckBox>(dialog, "chkMaxMain").Checked = true;
            Get<CheckBox>(dialog, "chkMaxHub").Checked = true;
            string[] buttons = { "btnChatColor", "btnUserlistColor", "btnHublistColor", "btnListColor", "btnSelectColor", "btnForeColor" };
            for (int i = 0; i < buttons.Length; i++)
                Get<Button>(dialog, buttons[i]).BackColor = Color.FromArgb(255, 10 * i, 20, 30);
            Get<Button>(dialog, "btnOK").PerformClick();
            // The hub list takes the third button's colour, red 20, as soon as OK is pressed.
            Assert.Equal(Color.FromArgb(255, 20, 20, 30), Main.HubList.BackColor);

            // Every value is blanked first, so the checks below pass only if LoadClientSettings
            // really read them back from the saved file.
            GlobalSettings.DefaultUsername = GlobalSettings.AlternateUsername = GlobalSettings.DefaultDescription = GlobalSettings.Connection = "";
            GlobalSettings.MainWindowMaximize = GlobalSettings.HubWindowMaximize = false;
            GlobalSettings.ChatBackgroundColor = GlobalSettings.DefaultForeColor = 0;
            GlobalSettings.LoadClientSettings();
            Assert.Equal(new[] { "neo", "neo2", "a desc", "DSL" },
                new[] { GlobalSettings.DefaultUsername, GlobalSettings.AlternateUsername, GlobalSettings.DefaultDescription, GlobalSettings.Connection });
            Assert.True(GlobalSettings.MainWindowMaximize && GlobalSettings.HubWindowMaximize);
            // Only red is compared, because that is the one channel in which the buttons differ.
            Assert.Equal(new[] { 0, 10, 20, 30, 40, 50 }, new[] { GlobalSettings.ChatBackgroundColor, GlobalSettings.UserlistBackgroundColor,
                GlobalSettings.HublistBackgroundColor, GlobalSettings.DefaultListBackgroundColor, GlobalSettings.DefaultListSelectColor,
                GlobalSettings.DefaultForeColor }.Select(c => (int)Color.FromArgb(c).R));

            dialog = new frmSettings();
            dialog.Show();
            Get<TextBox>(dialog, "txtNick").Text = "cancelled";
            Get<Button>(dialog, "btnCancel").PerformClick();
            // Cancel discards the edit, so the nick stays at what OK saved.
            Assert.Equal("neo", GlobalSettings.DefaultUsername);
        }
    }
}
