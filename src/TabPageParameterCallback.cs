/*
 * Declares a callback signature that takes one Windows Forms tab page and returns nothing.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate void TabPageParameterCallback(TabPage t);
	} // end of namespace QDC.Handlers
} // end of root namespace
