/*
 * Keeps COM connection-point subscriptions for the two adapter events. Each added handler gets its
 * own sink helper, which is advised on the connection point and kept in a list with its cookie.
 * Removing a handler unadvises the first helper that holds an equal delegate. The connection point
 * is looked up on the first add and released once the last helper is gone, so a later add looks it
 * up again. Adds and removes both lock the instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace JalleZo;

internal sealed class _IZalleRiaAdapterEvents_EventProvider : _IZalleRiaAdapterEvents_Event
{
    private IConnectionPointContainer m_ConnectionPointContainer;

    /// <summary>
    /// This list is null until the first add, and it is reset to null together with the connection
    /// point once the last helper is removed.
    /// </summary>
    private ArrayList m_aEventSinkHelpers;

    private IConnectionPoint m_ConnectionPoint;

    private void Init()
    {
        // This GUID is that of _IZalleRiaAdapterEvents, so the point found is the one that
        // delivers UIRefresh and UpdateTrayMenu.
        Guid riid = new Guid("7385bf7c-4440-44cc-bb33-b29d8759ad88");
        this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out var ppCP);
        this.m_ConnectionPoint = ppCP;
        this.m_aEventSinkHelpers = new ArrayList();
    }

    public event _IZalleRiaAdapterEvents_UIRefreshEventHandler UIRefresh
    {
    add
    {
        lock (this)
        {
            if (this.m_ConnectionPoint == null)
            {
                this.Init();
            }
            // Because each handler gets a new helper, adding the same handler twice creates two
            // separate connections, and each needs its own remove.
            _IZalleRiaAdapterEvents_SinkHelper adviseSink = new _IZalleRiaAdapterEvents_SinkHelper();
            this.m_ConnectionPoint.Advise(adviseSink, out var pdwCookie);
            // The cookie is stored so that remove can pass it to Unadvise.
            adviseSink.m_dwCookie = pdwCookie;
            adviseSink.m_UIRefreshDelegate = value;
            this.m_aEventSinkHelpers.Add(adviseSink);
        }
    }

    remove
    {
        lock (this)
        {
            if (this.m_aEventSinkHelpers == null)
            {
                return;
            }
            // count is taken before the removal, so count <= 1 below means the list has just
            // become empty.
            int count = this.m_aEventSinkHelpers.Count;
            int index = 0;
            if (0 < count)
            {
                do
                {
                    _IZalleRiaAdapterEvents_SinkHelper sinkHelper = (_IZalleRiaAdapterEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                    // Helpers advised for UpdateTrayMenu have a null UIRefresh delegate and are
                    // skipped. A handler with no match leaves everything unchanged.
                    if (sinkHelper.m_UIRefreshDelegate == null || !sinkHelper.m_UIRefreshDelegate.Equals(value))
                    {
                        index++;
                        continue;
                    }
                    this.m_aEventSinkHelpers.RemoveAt(index);
                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    if (count <= 1)
                    {
                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        this.m_aEventSinkHelpers = null;
                    }
                    break;
                }
                while (index < count);
            }
        }
    }
    }

    /// <summary>
    /// Uses the same scheme as UIRefresh but matches on the UpdateTrayMenu delegate. Both events
    /// share one list and one connection point, so the point is released only when no helper
    /// remains for either event.
    /// </summary>
    public event _IZalleRiaAdapterEvents_UpdateTrayMenuEventHandler UpdateTrayMenu
    {
    add
    {
        lock (this)
        {
            if (this.m_ConnectionPoint == null)
            {
                this.Init();
            }
            _IZalleRiaAdapterEvents_SinkHelper adviseSink = new _IZalleRiaAdapterEvents_SinkHelper();
            this.m_ConnectionPoint.Advise(adviseSink, out var pdwCookie);
            adviseSink.m_dwCookie = pdwCookie;
            adviseSink.m_UpdateTrayMenuDelegate = value;
            this.m_aEventSinkHelpers.Add(adviseSink);
        }
    }

    remove
    {
        lock (this)
        {
            if (this.m_aEventSinkHelpers == null)
            {
                return;
            }
            int count = this.m_aEventSinkHelpers.Count;
            int index = 0;
            if (0 < count)
            {
                do
                {
                    _IZalleRiaAdapterEvents_SinkHelper sinkHelper = (_IZalleRiaAdapterEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                    if (sinkHelper.m_UpdateTrayMenuDelegate == null || !sinkHelper.m_UpdateTrayMenuDelegate.Equals(value))
                    {
                        index++;
                        continue;
                    }
                    this.m_aEventSinkHelpers.RemoveAt(index);
                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    if (count <= 1)
                    {
                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        this.m_aEventSinkHelpers = null;
                    }
                    break;
                }
                while (index < count);
            }
        }
    }
    }

    public _IZalleRiaAdapterEvents_EventProvider(object punkContainer)
    {
        this.m_ConnectionPointContainer = (IConnectionPointContainer)punkContainer;
    }
}
