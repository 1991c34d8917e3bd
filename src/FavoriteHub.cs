/*
 * Defines a plain value type holding one saved hub's connection details and auto-connect flag.
 */
namespace QDC
{
	using System.Windows.Forms;
	using System.Net.Sockets;
	using ICSharpCode.SharpZipLib.Zip;

	public struct FavoriteHub
	{
		public bool AutoConnect;
		public string HubName;
		public string HubAddress;
		public string HubDescription;
		public string UserNick;
		public string UserPass;
	}
} // end of root namespace
