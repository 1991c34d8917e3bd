using System;
using System.Linq;
using System.Windows.Forms;
using DotNetLib.Windows.Forms;
using Xunit;

namespace QDC.Tests
{
    public class FavoritesTests : HubGui
    {
        private frmFavs OpenFavorites()
        {
            // The handler is called with a null sender, and the window it opens is read back from
            // Window.FavsWindow.
            Call(Main, "mViewFavorites_Click", null, EventArgs.Empty);
            return Window.FavsWindow;
        }

        private static void Add(frmFavs favs, string name, string address, string nick, string password, bool auto)
        {
            Get<TextBox>(favs, "txtName").Text = name;
            Get<TextBox>(favs, "txtAddress").Text = address;
            Get<TextBox>(favs, "txtDescription").Text = "about " + name;
            Get<TextBox>(favs, "txtNick").Text = nick;
            Get<TextBox>(favs, "txtPassword").Text = password;
            Get<CheckBox>(favs, "chkAutoConnect").Checked = auto;
            Get<Button>(favs, "btnAdd").PerformClick();
        }

        [Fact]
        public void Favorites_AddSaveConnectWithPasswordRemoveAndReopen()
        {
            frmFavs favs = OpenFavorites();
            ContainerListView list = Get<ContainerListView>(favs, "lvFavs");
            Assert.Equal(3, favs.WindowItem.ImageIndex);
            // Neither an entry with an empty name nor one with an empty address reaches the list.
            Add(favs, "", "127.0.0.1:1", "", "", false);
            Add(favs, "no address", "", "", "", false);
            Assert.Empty(list.Items);

            Add(favs, "Stand-in", "127.0.0.1:" + Server.Port, "reg", "pw", true);
            // Clearing the in-memory table before loading proves that the entry was written to the
            // settings file.
            GlobalSettings.Favorites.Clear();
            GlobalSettings.LoadFavorites();
            FavoriteHub saved = (FavoriteHub)GlobalSettings.Favorites["Stand-in"];
            Assert.Equal(new object[] { "127.0.0.1:" + Server.Port, "about Stand-in", "reg", "pw", true },
                new object[] { saved.HubAddress, saved.HubDescription, saved.UserNick, saved.UserPass, saved.AutoConnect });

            list.Items[0].Selected = true;
            Get<Button>(favs, "btnConnect").PerformClick();
            frmHub hub = Child<frmHub>(Main);
            WaitFor(() => Users(hub).Contains("reg"));
            // The hub registers reg with password pw, so this login counts in the middle figure;
            // the other tests' 1/0/0 for a plain nick and 0/0/1 for an operator show the order.
            Assert.Equal("Hubs: 0/1/0", HubsLabel);

            Get<Button>(favs, "btnRemove").PerformClick();
            Assert.Empty(list.Items);
            GlobalSettings.LoadFavorites();
            Assert.Empty(GlobalSettings.Favorites);

            favs.Close();
            // Closing clears Window.FavsWindow and takes the window's entry off the main hub list,
            // so the next open builds a new form.
            Assert.Null(Window.FavsWindow);
            Assert.DoesNotContain(favs.WindowItem, Main.HubList.Items.Cast<ListViewItem>());
            Assert.NotSame(favs, OpenFavorites());
        }

        [Fact]
        public void WrongPassword_IsToldInTheChat()
        {
            frmHub hub = Open("127.0.0.1", "reg", "wrong");
            // The hub answers a wrong password with $BadPass and closes the connection, so Open
            // returns on the lost-connection line rather than on a login.
            WaitFor(() => Chat(hub).Contains("*** Connection lost"));
            Assert.Contains("*** Wrong password", Chat(hub));
            Assert.Equal("Hubs: 0/0/0", HubsLabel);
        }

        [Fact]
        public void AutoConnect_OpensMarkedFavoritesAtStart()
        {
            FavoriteHub fav = new FavoriteHub();
            fav.HubName = "auto";
            fav.HubAddress = "127.0.0.1:" + Server.Port;
            fav.AutoConnect = true;
            GlobalSettings.Favorites["auto"] = fav;
            fav.HubName = "manual";
            fav.HubAddress = "localhost:" + Server.Port;
            fav.AutoConnect = false;
            GlobalSettings.Favorites["manual"] = fav;
            GlobalSettings.SaveFavorites();

            // A fresh main window from Program.Start reads the saved favourites; the test expects
            // exactly one hub window from them, logged in as the default nick.
            Main.Dispose();
            Main = Program.Start();
            Main.Show();
            frmHub hub = Child<frmHub>(Main);
            Assert.Single(Main.MdiChildren);
            WaitFor(() => Users(hub).Contains("tester"));
        }
    }
}
