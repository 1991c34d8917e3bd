/*
 * Declares a callback signature that receives two SortedList instances, in order, and returns
 * nothing.
 */
namespace QDC
{
	namespace Handlers
	{
		using System.Collections;
		using System.Windows.Forms;
		using System.Net.Sockets;
		using ICSharpCode.SharpZipLib.Zip;
		public delegate void DualSortedListParameterCallback(SortedList o, SortedList p);
	} // end of namespace QDC.Handlers
} // end of root namespace
