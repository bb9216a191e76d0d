using System.Runtime.InteropServices;

namespace JalleZo;

/// <summary>
/// The .NET side of the adapter's outgoing events; the provider advises a sink on the adapter's
/// connection point for each handler added.
/// </summary>
[ComEventInterface(typeof(_IZalleRiaAdapterEvents), typeof(_IZalleRiaAdapterEvents_EventProvider))]
[ComVisible(false)]
public interface _IZalleRiaAdapterEvents_Event
{
    event _IZalleRiaAdapterEvents_UIRefreshEventHandler UIRefresh;

    event _IZalleRiaAdapterEvents_UpdateTrayMenuEventHandler UpdateTrayMenu;
}
