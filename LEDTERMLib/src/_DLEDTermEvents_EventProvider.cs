/*
 * Exposes a COM connection point's TimeOut callbacks as a .NET event. Each added handler gets its
 * own sink helper, which is advised on the connection point, and its cookie is kept for the later
 * unadvise. The connection point is looked up on the first add and released when the last helper
 * is removed, so a later add looks it up again. Add and remove both lock on the instance.
 */
namespace LEDTERMLib
{


    internal sealed partial class _DLEDTermEvents_EventProvider : global::LEDTERMLib._DLEDTermEvents_Event, global::System.IDisposable
    {
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per added handler, in add order. It is null until the first add
        /// and again after the last remove.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Looks up the connection point for the _DLEDTermEvents interface by its GUID and starts
        /// an empty helper list.
        /// </summary>
        private void Init()
        {
            global::System.Guid eventsGuid = typeof(global::LEDTERMLib._DLEDTermEvents).GUID;
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out m_ConnectionPoint);
            m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
        public event global::LEDTERMLib._DLEDTermEvents_TimeOutEventHandler TimeOut
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                        Init();

                    global::LEDTERMLib._DLEDTermEvents_SinkHelper helper = new global::LEDTERMLib._DLEDTermEvents_SinkHelper();
                    // Advise fills the helper's cookie, which remove later passes to Unadvise.
                    m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                    helper.m_TimeOutDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }

            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers == null)
                        return;
                    var n = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < n; i++)
                    {
                        _DLEDTermEvents_SinkHelper helper = (_DLEDTermEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // Only the first helper whose delegate equals the handler is removed.
                        if (helper.m_TimeOutDelegate == null || !helper.m_TimeOutDelegate.Equals(value))
                            continue;

                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // n is the count before removal, so removing one of two handlers keeps the
                        // connection point, while removing the only handler releases it.
                        if (n > 1)
                            break;

                        global::System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the container does not implement
        /// IConnectionPointContainer.
        /// </summary>
        public _DLEDTermEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        public void Dispose()
        {
            // Invokes Object's Finalize through reflection, then suppresses finalization.
            typeof(object)
                .GetMethod("Finalize", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic)
                .Invoke(this, null);
            global::System.GC.SuppressFinalize(this);
        }
    }
}
