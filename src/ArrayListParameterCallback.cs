/*
 * Declares a callback signature that takes a single ArrayList and returns nothing to the caller.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Collections;
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate void ArrayListParameterCallback(ArrayList o);
	} // end of namespace QDC.Handlers
} // end of root namespace
