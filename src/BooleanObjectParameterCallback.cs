/*
 * Declares a callback signature that takes any single object and returns a boolean.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate bool BooleanObjectParameterCallback(object o);
	} // end of namespace QDC.Handlers
} // end of root namespace
