/*
 * Receives event callbacks from the COM object as an implementation of _IZalleRiaAdapterEvents and
 * forwards each callback to the one delegate it holds. The event provider creates one helper per
 * subscribed handler.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace JalleZo;

[TypeLibType(TypeLibTypeFlags.FHidden)]
[ClassInterface(ClassInterfaceType.None)]
public sealed class _IZalleRiaAdapterEvents_SinkHelper : _IZalleRiaAdapterEvents
{
    public _IZalleRiaAdapterEvents_UIRefreshEventHandler m_UIRefreshDelegate;

    public _IZalleRiaAdapterEvents_UpdateTrayMenuEventHandler m_UpdateTrayMenuDelegate;

    public int m_dwCookie;

    public void UIRefresh(string pXMLUI)
    {
        // Each helper holds one delegate, so callbacks for the other event find null here and are
        // dropped.
        if (this.m_UIRefreshDelegate != null)
        {
            this.m_UIRefreshDelegate(pXMLUI);
        }
    }

    public void UpdateTrayMenu(string xmlMenu)
    {
        if (this.m_UpdateTrayMenuDelegate != null)
        {
            this.m_UpdateTrayMenuDelegate(xmlMenu);
        }
    }

    internal _IZalleRiaAdapterEvents_SinkHelper()
    {
        this.m_dwCookie = 0;
        this.m_UIRefreshDelegate = null;
        this.m_UpdateTrayMenuDelegate = null;
    }
}
