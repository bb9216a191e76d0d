/*
 * Declares the dual COM interface that CAdapterBase400Class implements. It repeats the three
 * methods of IZalleRiaAdapter at the same DispIds and adds OnTimerEvent at DispId 4, so DispIds 1
 * to 3 mean the same method on both interfaces.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace JalleZo
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("5E3DB629-34C4-45A1-95D6-D80AF2B82EE0")]
    public interface IZalleRiaAdapter400
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void UIAction([In, MarshalAs(UnmanagedType.BStr)] string message);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAdapterName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAdapterVersion();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void OnTimerEvent();
    }
}
