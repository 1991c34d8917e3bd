/*
 * Declares a callback signature taking an object paired with a string, returning nothing.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate void ObjectWithStringParameterCallback(object o, string s);
	} // end of namespace QDC.Handlers
} // end of root namespace
