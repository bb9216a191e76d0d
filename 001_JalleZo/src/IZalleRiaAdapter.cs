/*
 * Declares a dual COM interface whose three methods can be called either through the vtable or
 * through IDispatch by DispId; CAdapterBaseClass implements it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace JalleZo
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("38AEB740-2427-4B69-ABD2-5F114666AAE8")]
    public interface IZalleRiaAdapter
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void UIAction([In, MarshalAs(UnmanagedType.BStr)] string message);

        /// <summary>
        /// Returned strings come back as BSTRs and are converted to managed strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAdapterName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAdapterVersion();
    }
}
