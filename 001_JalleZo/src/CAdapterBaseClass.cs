/*
 * Wraps a second creatable COM class with its own CLSID. It exposes UIAction, GetAdapterName and
 * GetAdapterVersion at DispIds 1 to 3, and raises the same two events as CAdapterBase400Class, but
 * it has no OnTimerEvent.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace JalleZo;

[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[Guid("3FA4095A-5867-4CB6-98FD-19ACC6EBEE4B")]
[ComSourceInterfaces("JalleZo._IZalleRiaAdapterEvents\u0000\u0000")]
[ClassInterface(ClassInterfaceType.None)]
public class CAdapterBaseClass : IZalleRiaAdapter, CAdapterBase, _IZalleRiaAdapterEvents_Event
{
    /// <summary>
    /// The message string crosses to COM as a BSTR and is only passed in.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    public virtual extern void UIAction([In][MarshalAs(UnmanagedType.BStr)] string message);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetAdapterName();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string GetAdapterVersion();

    public virtual extern event _IZalleRiaAdapterEvents_UIRefreshEventHandler UIRefresh;

    public virtual extern event _IZalleRiaAdapterEvents_UpdateTrayMenuEventHandler UpdateTrayMenu;
}
