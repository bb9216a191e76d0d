/*
 * Handler signature for UpdateTrayMenu; the string arrives marshaled from a BSTR.
 */
using System.Runtime.InteropServices;

namespace JalleZo
{
    [ComVisible(false)]
    public delegate void _IZalleRiaAdapterEvents_UpdateTrayMenuEventHandler(
      [In, MarshalAs(UnmanagedType.BStr)] string xmlMenu);
}
