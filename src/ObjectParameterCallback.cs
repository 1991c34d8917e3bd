/*
 * Declares a callback signature that takes any single object and returns nothing.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate void ObjectParameterCallback(object o);
	} // end of namespace QDC.Handlers
} // end of root namespace
