/*
 * Declares the dispatch-only outgoing interface through which the adapter COM objects call back
 * into managed code. Callbacks arrive by IDispatch and are matched by DispId, so the numbers below
 * must stay as they are.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace JalleZo
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("7385BF7C-4440-44CC-BB33-B29D8759AD88")]
    public interface _IZalleRiaAdapterEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void UIRefresh([In, MarshalAs(UnmanagedType.BStr)] string pXMLUI);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void UpdateTrayMenu([In, MarshalAs(UnmanagedType.BStr)] string xmlMenu);
    }
}
