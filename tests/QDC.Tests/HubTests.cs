using System.Linq;
using System.Windows.Forms;
using DotNetLib.Windows.Forms;
using QDC.StandInHub;
using Xunit;

namespace QDC.Tests
{
    // a main window beside a stand-in hub of the test's own
    public abstract class HubGui : Gui
    {
        protected readonly Hub Server = new Hub(0, "op", "reg:pw");

        protected HubGui()
        {
            Server.Start();
            Main.Show();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Stop runs after the windows are closed and drops any connection still open.
            Server.Stop();
        }

        protected frmHub Open(string host, string nick, string password)
        {
            frmHub.Open(host + ":" + Server.Port, nick, password);
            frmHub hub = Child<frmHub>(Main);
            // The nick is read from the window itself, so a null nick or the alternate nick still
            // matches; a refused login ends the wait through the lost-connection line.
            WaitFor(() => Users(hub).Contains(Get<string>(hub, "nick")) || Chat(hub).Contains("*** Connection lost"));
            return hub;
        }

        protected static string[] Users(frmHub hub)
        {
            return Get<ContainerListView>(hub, "lvUsers").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        protected static string Chat(frmHub hub)
        {
            return Get<RichTextBox>(hub, "txtChat").Text;
        }

        protected string HubsLabel
        {
            get { return Get<ToolStripStatusLabel>(Main, "lblHubs").Text; }
        }

    }

    public class HubTests : HubGui
    {
        [Fact]
        public void ConnectToHub_LogsInChatsAndCountsTheHub()
        {
            frmQuickConnect dialog = new frmQuickConnect();
            dialog.Show();
            // An empty address only shows a modal box, whose title is returned, and it opens no
            // hub window.
            Assert.NotNull(Dismissed(() => Get<Button>(dialog, "btnConnect").PerformClick()));
            Assert.Empty(Main.MdiChildren);

            Get<TextBox>(dialog, "txtAddress").Text = "127.0.0.1:" + Server.Port;
            Get<Button>(dialog, "btnConnect").PerformClick();
            frmHub hub = Child<frmHub>(Main);
            WaitFor(() => Users(hub).Contains("tester"));
            Assert.Equal("Stand-in Hub", hub.Text);
            Assert.Equal("Hubs: 1/0/0", HubsLabel);
            Assert.Equal(new[] { "Stand-in Hub", "127.0.0.1:" + Server.Port, "1", "0" },
                hub.WindowItem.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            Assert.Contains(hub.WindowItem, Main.HubList.Items.Cast<ListViewItem>());

            Enter(Get<TextBox>(hub, "txtInput"), "hello hub");
            WaitFor(() => Chat(hub).Contains("<tester> hello hub"));

            // Opening an address that is already open adds no second window.
            frmHub.Open("127.0.0.1:" + Server.Port, null, null);
            Assert.Single(Main.MdiChildren);

            hub.Close();
            Assert.Equal("Hubs: 0/0/0", HubsLabel);
            Assert.Empty(Main.HubList.Items);
        }

        [Fact]
        public void PrivateMessages_OpenATabBothWaysAndFollowTheUser()
        {
            // Two spellings of the same hub give two windows, whereas the same address twice would
            // not.
            frmHub bob = Open("localhost", "bob", null);
            frmHub me = Open("127.0.0.1", null, null);
            WaitFor(() => Users(bob).Contains("tester"));

            ContainerListView list = Get<ContainerListView>(me, "lvUsers");
            list.Items["bob"].Selected = true;
            Raise(list, "OnDoubleClick", System.EventArgs.Empty);
            TabControl tabs = Get<TabControl>(me, "tabs");
            Assert.Equal("bob", tabs.SelectedTab.Text);
            PMTabPage page = (PMTabPage)tabs.SelectedTab.Controls[0];
            Enter(page.ChatTextBox, "psst");
            Assert.Contains("<tester> psst", page.PMTextBox.Text);
            Assert.Equal("1", me.WindowItem.SubItems[3].Text);

            TabControl bobTabs = Get<TabControl>(bob, "tabs");
            // The hub relays the $To: message only to bob, whose window then adds a second tab
            // named after the sender.
            WaitFor(() => bobTabs.TabPages.Count == 2);
            Assert.Equal("tester", bobTabs.TabPages[1].Text);
            Assert.Contains("<tester> psst", ((PMTabPage)bobTabs.TabPages[1].Controls[0]).PMTextBox.Text);
            Assert.Equal(1, bob.WindowItem.ImageIndex);

            bob.Close();
            WaitFor(() => !Users(me).Contains("bob"));
            // The hub's $Quit, and later its $Hello for bob, update the status line of the open
            // private tab.
            Assert.Equal("bob has left the hub", page.PMStatusStrip.Items[0].Text);
            Open("localhost", "bob", null);
            WaitFor(() => Users(me).Contains("bob"));
            Assert.Equal("bob is back on the hub", page.PMStatusStrip.Items[0].Text);
        }

        [Fact]
        public void Reconnect_LogsInAgainWithTheSameCounts()
        {
            frmHub hub = Open("127.0.0.1", null, null);
            // The window is made active before the reconnect handler runs; its list is empty right
            // after, and the count stays at 1/0/0 rather than 2/0/0.
            hub.Activate();
            Call(Main, "btnReconnect_Click", null, System.EventArgs.Empty);
            Assert.Empty(Users(hub));
            WaitFor(() => Users(hub).Contains("tester"));
            Assert.Equal("Hubs: 1/0/0", HubsLabel);
        }

        [Fact]
        public void TakenNick_LogsInWithTheAlternateNick()
        {
            // The first window takes tester, so the hub sends $ValidateDenide to the second, which
            // logs in as tester2, the alternate nick set in Gui.
            Open("localhost", null, null);
            frmHub second = Open("127.0.0.1", null, null);
            Assert.Contains("tester2", Users(second));
            Assert.Equal("Hubs: 2/0/0", HubsLabel);
        }

        [Fact]
        public void Operator_IsMarkedAndCountedAsOperator()
        {
            frmHub hub = Open("127.0.0.1", "op", null);
            // Since op is an operator, the hub's $OpList moves the count to the third figure, and
            // the nick is shown in bold.
            WaitFor(() => HubsLabel == "Hubs: 0/0/1");
            Assert.True(Get<ContainerListView>(hub, "lvUsers").Items["op"].Font.Bold);
        }

        [Fact]
        public void LostConnection_IsToldAndUncounted()
        {
            frmHub hub = Open("127.0.0.1", null, null);
            // Stopping the hub closes its side of the connection, which the window must report and
            // stop counting.
            Server.Stop();
            WaitFor(() => Chat(hub).Contains("*** Connection lost"));
            Assert.Equal("Hubs: 0/0/0", HubsLabel);
            Assert.Empty(Users(hub));
        }
    }
}
