/*
 * Declares a callback signature that takes one string and returns a boolean result.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate bool StringParameterBooleanCallback(string s);
	} // end of namespace QDC.Handlers
} // end of root namespace
