/*
 * Declares a callback signature that takes two strings in order and returns nothing.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate void DualStringParameterCallback(string s1, string s2);
	} // end of namespace QDC.Handlers
} // end of root namespace
