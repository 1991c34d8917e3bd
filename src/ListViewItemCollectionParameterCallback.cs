/*
 * Declares a callback signature that receives an array of list view items and returns nothing.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate void ListViewItemCollectionParameterCallback(ListViewItem[] l);
	} // end of namespace QDC.Handlers
} // end of root namespace
