/*
 * Declares a callback signature with no parameters that returns a string.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate string VoidParameterStringCallback();
	} // end of namespace QDC.Handlers
} // end of root namespace
