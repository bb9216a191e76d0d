/*
 * Handler signature for UIRefresh; the string arrives marshaled from a BSTR.
 */
using System.Runtime.InteropServices;

namespace JalleZo
{
    [ComVisible(false)]
    public delegate void _IZalleRiaAdapterEvents_UIRefreshEventHandler(
      [In, MarshalAs(UnmanagedType.BStr)] string pXMLUI);
}
