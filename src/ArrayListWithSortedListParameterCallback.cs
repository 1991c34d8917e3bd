/*
 * Declares a callback signature that receives an ArrayList together with a SortedList and returns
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
		public delegate void ArrayListWithSortedListParameterCallback(ArrayList o, SortedList p);
	} // end of namespace QDC.Handlers
} // end of root namespace
