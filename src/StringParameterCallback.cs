/*
 * Declares a callback signature that takes one string and returns nothing.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate void StringParameterCallback(string s);
	} // end of namespace QDC.Handlers
} // end of root namespace
