/*
 * Declares a callback signature that takes one boolean and returns nothing.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate void BooleanParameterCallback(bool b);
	} // end of namespace QDC.Handlers
} // end of root namespace
