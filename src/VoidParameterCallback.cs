/*
 * Declares a callback signature with no parameters and no return value.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate void VoidParameterCallback();
	} // end of namespace QDC.Handlers
} // end of root namespace
