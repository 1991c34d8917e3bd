/*
 * Tests the public hubs window and the hublist address dialog against an HttpListener on a random
 * local port that serves the sample lists under stubs/hublists, as XML and config files, plain or
 * bz2-compressed. A request under /slow/ is held until the test sets an event, so a download can
 * be caught while it runs. The tests check the parsed hubs and their order, the status labels,
 * fetching each listed address, closing the window mid-download, an unknown format, an unreachable
 * address, skipped lines, and saving or cancelling address changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DotNetLib.Windows.Forms;
using Xunit;

namespace QDC.Tests
{
    public class HublistTests : Gui
    {
        /// <summary>
        /// One generator serves all instances, so each test draws a new port from 20000 to 59999
        /// without seeding afresh.
        /// </summary>
        private static readonly Random Ports = new Random();
        private readonly HttpListener server = new HttpListener();
        private readonly string url;
        /// <summary>
        /// Unset until a test calls Set; after that, every held and later slow request goes
        /// through.
        /// </summary>
        private readonly ManualResetEvent slow = new ManualResetEvent(false);

        // serves the sample hublists under stubs/ from 127.0.0.1; those under slow/ once the test lets them go
        public HublistTests()
        {
            int port = Ports.Next(20000, 60000);
            url = "127.0.0.1:" + port + "/";
            server.Prefixes.Add("http://" + url);
            server.Start();
            string folder = Path.Combine(Stubs(), "hublists");
            Thread serve = new Thread(delegate()
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = server.GetContext();
                        if (context.Request.Url.AbsolutePath.StartsWith("/slow/"))
                            slow.WaitOne();
                        // For /slow/hublist.xml the path becomes hublist.xml under the folder;
                        // AbsolutePath leaves out any query, so hublist.xml?format is served the
                        // same valid file.
                        string file = Path.Combine(folder, context.Request.Url.AbsolutePath.Replace("/slow/", "/").TrimStart('/'));
                        byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                        context.Response.StatusCode = File.Exists(file) ? 200 : 404;
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // stopped
                }
            });
            serve.IsBackground = true;
            serve.Start();
            Main.Show();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Closing the listener makes GetContext throw, which ends the serving thread.
            server.Close();
        }

        private frmHublist OpenPublicHubs()
        {
            Call(Main, "btnHublist_Click", null, EventArgs.Empty);
            return Child<frmHublist>(Main);
        }

        private static string[] Column(frmHublist form, int column)
        {
            return Get<ContainerListView>(form, "lvHubs").Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        private static string Status(frmHublist form, string label)
        {
            return Get<ToolStripStatusLabel>(form, label).Text;
        }

        [Fact]
        public void PublicHubs_ListsTheFirstAddressMostUsersFirstAndRefreshesTheChosenOne()
        {
            // The window fetches the first of these addresses when it opens; the other two are
            // fetched below by choosing them and pressing Refresh.
            GlobalSettings.HublistAddressList.Add(url + "hublist.xml");
            GlobalSettings.HublistAddressList.Add(url + "hublist.config");
            GlobalSettings.HublistAddressList.Add(url + "hublist.xml.bz2");
            frmHublist form = OpenPublicHubs();
            Assert.Equal("Public Hubs", Main.HubList.Items[0].Text);

            WaitFor(() => Status(form, "lblHubs") == "3 Hubs");
            Assert.Equal(new[] { "Busy & Big", "Quiet Corner", "Stand-in Hub" }, Column(form, 0));
            // Hubs come most users first, and the users label is their sum: 1250 + 35 + 2 = 1287.
            Assert.Equal(new[] { "1250", "35", "2" }, Column(form, 2));
            Assert.Equal("1287 Users", Status(form, "lblUsers"));
            Assert.Equal("Hublist successfully retrieved from http://" + url + "hublist.xml", Status(form, "lblStatus"));

            // each fetch from the same server gives its connection back
            foreach (string file in new[] { "hublist.config", "hublist.xml.bz2" })
            {
                Get<ComboBox>(form, "cbHubLists").SelectedItem = url + file;
                Get<Button>(form, "btnRefresh").PerformClick();
                WaitFor(() => Status(form, "lblStatus") == "Hublist successfully retrieved from http://" + url + file);
                Assert.Equal(new[] { "1250", "35", "2" }, Column(form, 2));
            }

            // Selecting the window's entry in the main hub list activates that window.
            Main.HubList.Items[0].Selected = true;
            Assert.Same(form, Main.ActiveMdiChild);
            form.Close();
            Assert.Empty(Main.HubList.Items);
        }

        [Fact]
        public void PublicHubs_ClosedWhileItsListDownloads_LeavesTheProgramRunning()
        {
            frmHublist form = OpenPublicHubs();
            Exception error = null;
            Thread fetch = new Thread(delegate()
            {
                try
                {
                    // The fetch runs on another thread through the slow path, so the test thread
                    // can close the window while the server holds the response; an exception,
                    // wrapped by reflection, is kept for the assert.
                    Call(form, "GetHubs", url + "slow/hublist.xml");
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            fetch.Start();
            WaitFor(() => Status(form, "lblStatus").StartsWith("Attempting"));
            form.Close();
            // The response is released only after the form is closed, so the finished download
            // meets a closed window and must not throw.
            slow.Set();
            // WaitFor keeps pumping messages, which any call that the fetch thread makes onto the
            // UI thread needs in order to complete.
            WaitFor(() => !fetch.IsAlive);
            Assert.Null(error);
            Assert.Empty(Main.HubList.Items);
        }

        [Theory]
        [InlineData("hublist.xml")]
        [InlineData("hublist.xml.bz2")]
        [InlineData("hublist.config")]
        [InlineData("hublist.config.bz2")]
        public void GetHubs_ReadsEachFormat(string file)
        {
            frmHublist form = OpenPublicHubs();
            // GetHubs runs on the test thread here, and the rows are read right after it returns;
            // each of the four formats must give the same hubs in the same order.
            Call(form, "GetHubs", url + file);
            Assert.Equal(new[] { "Busy & Big", "Quiet Corner", "Stand-in Hub" }, Column(form, 0));
            Assert.Equal(new[] { "big.example.invalid:411", "quiet.example.invalid", "127.0.0.1:4111" }, Column(form, 3));
        }

        [Fact]
        public void GetHubs_TellsAnUnknownFormatAndAnUnreachableAddress()
        {
            frmHublist form = OpenPublicHubs();
            Call(form, "GetHubs", url + "hublist.xml?format");
            Assert.Equal("The requested file is in an unknown format. - http://" + url + "hublist.xml?format", Status(form, "lblStatus"));
            // The fetch to port 1 on the loopback address is expected to fail; the status must
            // then say something other than success, and the list stays empty.
            Call(form, "GetHubs", "127.0.0.1:1/hublist.xml");
            Assert.DoesNotContain("success", Status(form, "lblStatus"));
            Assert.NotEqual("", Status(form, "lblStatus"));
            Assert.Empty(Column(form, 0));
        }

        [Fact]
        public void Parsers_SkipWhatIsNoHub()
        {
            frmHublist form = OpenPublicHubs();
            // The first line has too few fields and is skipped; the second gives one hub whose
            // fourth field, 7, becomes the users total.
            Call(form, "GenerateOldHubList", "short|line\r\nOne|one.example.invalid|first|7|\r\n");
            Assert.Equal(new[] { "One" }, Column(form, 0));
            Assert.Equal("7 Users", Status(form, "lblUsers"));
            // An XML list with no hub entries replaces the rows with none and reports 0 Hubs.
            Call(form, "GenerateHubList", "<?xml version=\"1.0\"?><Hublist><Hubs></Hubs></Hublist>");
            Assert.Empty(Column(form, 0));
            Assert.Equal("0 Hubs", Status(form, "lblHubs"));
        }

        [Fact]
        public void ConfigureHublists_AddsRemovesSavesOrCancels()
        {
            File.Delete(Path.Combine(Application.StartupPath, "Settings", "HublistAddresses.xml"));
            GlobalSettings.HublistAddressList.Add("old.example.invalid/hublist.xml");
            ConfigureHublists dialog = new ConfigureHublists();
            dialog.Show();
            ListBox list = Get<ListBox>(dialog, "lstAddresses");
            Get<TextBox>(dialog, "txtAddress").Text = "  ";
            // An address made only of blanks is not added, so the old address is still the only
            // one.
            Get<Button>(dialog, "btnAdd").PerformClick();
            Assert.Single(list.Items);
            Get<TextBox>(dialog, "txtAddress").Text = "new.example.invalid/hublist.xml.bz2";
            Get<Button>(dialog, "btnAdd").PerformClick();
            list.SelectedIndex = 0;
            // Removing index 0 drops the old address, and OK saves the new one alone.
            Get<Button>(dialog, "btnRemove").PerformClick();
            Get<Button>(dialog, "btnOK").PerformClick();
            Assert.Equal(DialogResult.OK, dialog.DialogResult);

            GlobalSettings.HublistAddressList.Clear();
            // Clearing the list and reloading it from the file shows what OK wrote.
            GlobalSettings.LoadHublistAddressList();
            Assert.Equal(new object[] { "new.example.invalid/hublist.xml.bz2" }, GlobalSettings.HublistAddressList.ToArray());
            frmHublist form = OpenPublicHubs();
            Assert.Equal(new object[] { "new.example.invalid/hublist.xml.bz2" }, Get<ComboBox>(form, "cbHubLists").Items.Cast<object>());

            dialog = new ConfigureHublists();
            dialog.Show();
            Get<TextBox>(dialog, "txtAddress").Text = "cancelled.example.invalid/hublist.xml";
            Get<Button>(dialog, "btnAdd").PerformClick();
            // Cancel discards the added address, which leaves the list at one entry.
            Get<Button>(dialog, "btnCancel").PerformClick();
            Assert.Single(GlobalSettings.HublistAddressList);
        }
    }
}
