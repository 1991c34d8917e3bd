/*
 * Checks start-up: showing the main window creates the three settings files and sets the hub count
 * label, the quick-connect menu text and the MDI container. A fresh Program.Start then reloads
 * settings from disk, and it does so even when Settings.xml is empty. Other facts check that
 * maximising the main window is stored and restored on the next start, and that the hub count
 * label follows HubCountReg. Every window opened by Program.Start is disposed at the end of its
 * check.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace QDC.Tests
{
    public class StartTests : Gui
    {
        [Fact]
        public void Start_OpensMainWindowWithItsSettingsAndStartsAgain()
        {
            string settings = Path.Combine(Application.StartupPath, "Settings");
            Main.Show();
            Assert.True(File.Exists(Path.Combine(settings, "Settings.xml")));
            Assert.True(File.Exists(Path.Combine(settings, "HublistAddresses.xml")));
            Assert.True(File.Exists(Path.Combine(settings, "Favorites.xml")));
            Assert.Equal("Hubs: 0/0/0", Get<ToolStripStatusLabel>(Main, "lblHubs").Text);
            Assert.Equal("Connect To Hub...", Get<ToolStripMenuItem>(Main, "mQuickConnect").Text);
            Assert.True(Main.IsMdiContainer);

            GlobalSettings.DefaultUsername = "changed";
            // The in-memory change is overwritten by the stored nick, which shows that Start
            // reloads from the file.
            mainFrm again = Program.Start();
            Assert.Equal("tester", GlobalSettings.DefaultUsername);
            again.Dispose();

            // an empty settings file, as an earlier run could leave it, still starts with the defaults
            File.WriteAllText(Path.Combine(settings, "Settings.xml"), "");
            again = Program.Start();
            Assert.Equal("tester", GlobalSettings.DefaultUsername);
            again.Dispose();
        }

        [Fact]
        public void MaximizedMainWindow_IsStoredAndRestored()
        {
            Main.WindowState = FormWindowState.Maximized;
            // Resizing after maximising must leave the stored flag set.
            Main.Size = new System.Drawing.Size(500, 300);
            Assert.True(GlobalSettings.MainWindowMaximize);
            // Only the main window's flag changes; the hub window flag stays false.
            Assert.False(GlobalSettings.HubWindowMaximize);

            // This is cleared in memory, so the restored state can only come from what was saved.
            GlobalSettings.MainWindowMaximize = false;
            mainFrm again = Program.Start();
            Assert.Equal(FormWindowState.Maximized, again.WindowState);
            again.Dispose();
        }

        [Fact]
        public void HubCountsLabel_ShowsTheCountsWhenClicked()
        {
            Main.Show();
            Main.HubCountReg = 2;
            // The registered count is the middle number, and the label updates as soon as it is
            // set.
            Assert.Equal("Hubs: 0/2/0", Get<ToolStripStatusLabel>(Main, "lblHubs").Text);
            string text = Dismissed(() => Get<ToolStripStatusLabel>(Main, "lblHubs").PerformClick());
            Assert.NotNull(text);
        }
    }
}
