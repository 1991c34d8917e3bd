/*
 * Declares a callback signature that takes one integer and returns nothing.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate void IntegerParameterCallback(int i);
	} // end of namespace QDC.Handlers
} // end of root namespace
