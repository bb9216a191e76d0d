/*
 * Wraps a creatable COM class identified by the Guid below. None of its methods or events has a
 * managed body, so each call is forwarded to the COM object. It has the same members as
 * CAdapterBaseClass plus OnTimerEvent, and raises UIRefresh and UpdateTrayMenu through the
 * _IZalleRiaAdapterEvents source interface.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace JalleZo;

[ComImport]
[Guid("77745F8D-40A4-4CBD-94E6-5C2224C9AD29")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[ComSourceInterfaces("JalleZo._IZalleRiaAdapterEvents\u0000\u0000")]
public class CAdapterBase400Class : IZalleRiaAdapter400, CAdapterBase400, _IZalleRiaAdapterEvents_Event
{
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

    /// <summary>
    /// CAdapterBaseClass has no member at DispId 4.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    public virtual extern void OnTimerEvent();

    public virtual extern event _IZalleRiaAdapterEvents_UIRefreshEventHandler UIRefresh;

    public virtual extern event _IZalleRiaAdapterEvents_UpdateTrayMenuEventHandler UpdateTrayMenu;
}
