/*
 * The program's start: loads the settings, opens the main window and runs it.
 */
namespace QDC
{
	using System;
	using System.Windows.Forms;

	internal class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(Start());
		}

		internal static mainFrm Start()
		{
			GlobalSettings.LoadClientSettings();
			GlobalSettings.LoadHublistAddressList();
			GlobalSettings.VerifyFavoritesExists();
			GlobalSettings.LoadFavorites();
			// the new window's first size change stores its state, so the saved one is read before
			bool maximize = GlobalSettings.MainWindowMaximize;
			Window.MainWindow = new mainFrm();
			if(maximize)
				Window.MainWindow.WindowState = FormWindowState.Maximized;
			Window.MainWindow.DoColors();
			return Window.MainWindow;
		}
	}
}
