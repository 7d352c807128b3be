/*
 * Connects .NET delegates to the events of a COM object that exposes connection points, by
 * standing behind the __brameZaensibility2_Event interface. The constructor keeps only a weak
 * reference to the container. The first add_ call runs Init, which looks up one connection point
 * and creates the helper list that every event kind then shares. Each add_ call advises a new sink
 * helper that carries one delegate and the cookie it was given. Each remove_ call unadvises the
 * first helper whose field for that event holds an equal delegate, and when that helper was the
 * last one in the list it releases the connection point and drops the list, so the next add_
 * starts over from Init. Every add_ and remove_ call runs under a monitor on the instance, so the
 * two shared fields only change while that lock is held.
 */
namespace Com.weldaVo.WorkSiteAddinInterfacesEx
{
    using System.Runtime.InteropServices;
    using System;
    using System.Collections;
    using System.Runtime.InteropServices.ComTypes;

    internal sealed partial class __brameZaensibility2_EventProvider : __brameZaensibility2_Event, System.IDisposable
    {

        /// <summary>
        /// Reads the container back in Init through Target. The constructor creates it with
        /// trackResurrection false, so this reference does not keep the COM container alive.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;

        /// <summary>
        /// Holds one sink helper for each successful add_ call, for every event kind, in
        /// subscription order. It is null before the first Init and again after remove_ releases
        /// the connection point. Init replaces it with a new empty list each time it runs.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// The one connection point that all helpers are advised on. The add_ methods treat null as
        /// "not connected yet" and call Init. The remove_ methods set it back to null after
        /// releasing it, once the last helper has gone.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Called only from the add_ methods, while they hold the instance lock and only when
        /// m_ConnectionPoint is null. If FindConnectionPoint throws, neither field is assigned, so
        /// a later add_ call simply tries Init again.
        /// </summary>
        private void Init()
        {
            // The container is reached through the weak reference. If it has already been
            // collected, Target is null and the FindConnectionPoint call throws
            // NullReferenceException before any field changes.
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint = null;
            // The sixteen bytes go to the Guid(byte[]) constructor to form the interface id that
            // is looked up. It sits in a local because FindConnectionPoint takes the id by ref.
            System.Guid IID_ICPEvent = new System.Guid(new byte[] {
            ((byte)(238)),
            ((byte)(115)),
            ((byte)(109)),
            ((byte)(143)),
            ((byte)(104)),
            ((byte)(230)),
            ((byte)(159)),
            ((byte)(67)),
            ((byte)(166)),
            ((byte)(32)),
            ((byte)(136)),
            ((byte)(12)),
            ((byte)(204)),
            ((byte)(199)),
            ((byte)(249)),
            ((byte)(136))});
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref IID_ICPEvent, out pConnectionPoint);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pConnectionPoint));
            // Starting a fresh list keeps it matched to the connection point just found. Any list
            // left from an earlier point was already dropped when that point was released.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Subscribes one handler by creating a sink helper, advising it on the shared connection
        /// point, and recording it in the list. Calling it twice with the same delegate creates two
        /// helpers with two cookies, so the handler runs twice per event until it is removed twice.
        /// </summary>
        public void add_OnCreateNewProfile(__brameZaensibility2_OnCreateNewProfileEventHandler A_1)
        {
            // lockTaken is set by Monitor.Enter only once the lock is really held. The finally
            // block checks it so that Exit is never called for a lock that was not taken.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // The connection point is set up lazily. Only the first subscription of any event
                // kind, or the first after a full release, pays for FindConnectionPoint.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // Every subscription gets its own helper object, and that helper is the COM sink
                // passed to Advise.
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Advise hands back the cookie that identifies this sink on the connection point.
                // If Advise throws, the helper is dropped, the list is unchanged and the finally
                // block still releases the lock.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                // The stored cookie is the only handle the remove_ methods have for Unadvise.
                // Losing it would leave the sink advised with no way to detach it.
                helper.m_dwCookie = cookie;
                // Only this event's delegate field is assigned here. A null A_1 is still advised
                // and stored, but no remove_ call can later match it, because the scan skips
                // helpers whose field is null.
                helper.m_OnCreateNewProfileDelegate = A_1;
                // The helper joins the list only after its cookie and delegate are set, and both
                // steps happen under the same lock the remove_ methods take. A remove_ call
                // therefore never sees a half-filled helper.
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unsubscribes by scanning the shared list from index 0 for the first helper whose
        /// OnCreateNewProfile field equals A_1. At most one helper is removed per call, and a call
        /// that finds no match leaves everything untouched.
        /// </summary>
        public void remove_OnCreateNewProfile(__brameZaensibility2_OnCreateNewProfileEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // A null list means nothing has been subscribed yet, or the connection point was
                // already released. In either case the call does nothing.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Count is taken once, before any removal. It serves as both the loop bound
                    // and the "was this the last helper" test below.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // The null check skips helpers that hold no delegate for this event.
                            // Delegate.Equals compares target and method, so a fresh delegate
                            // built from the same instance method still matches the one that was
                            // added.
                            if (((helper.m_OnCreateNewProfileDelegate != null) 
                                        && (helper.m_OnCreateNewProfileDelegate.Equals(A_1))))
                            {
                                // The helper is taken out of the list before Unadvise runs. If
                                // Unadvise throws, the helper is already gone from the list, and
                                // the finally block still releases the lock.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Other helpers of any event kind may remain. For example, with
                                // count 3 one helper is removed, two stay advised, and the
                                // connection point is kept.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Reached only when count was 1, meaning the list is now empty.
                                // The connection point's runtime callable wrapper is released so
                                // the provider no longer holds the COM object.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                // Both fields are cleared together. The next add_ sees a null
                                // connection point and rebuilds both through Init.
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // The index moves forward only on a mismatch, and a match always
                            // breaks out right away. The shift in indices caused by RemoveAt
                            // therefore never affects the scan.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Follows the same subscribe steps but stores A_1 in the helper's OnCreateNewVersion
        /// field. Handlers for other events live in separate helpers even though they share the one
        /// connection point.
        /// </summary>
        public void add_OnCreateNewVersion(__brameZaensibility2_OnCreateNewVersionEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // If an earlier add_ for any event has already connected, Init is skipped. For
                // example, after add_OnCreateNewProfile the point is non-null and this helper is
                // advised on that same point with its own cookie.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // One helper is created per call, even for a delegate that is already subscribed.
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Each Advise returns a distinct cookie for this helper, which is why remove_ must
                // unadvise by the helper's own cookie and not by delegate.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The delegate field is named for the event, and that is the only field the
                // matching remove_ method compares.
                helper.m_OnCreateNewVersionDelegate = A_1;
                // Append order decides which duplicate gets removed first. remove_ scans from the
                // front, so the earliest equal subscription goes first.
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches one OnCreateNewVersion handler. The scan passes over helpers whose
        /// OnCreateNewVersion field is null, which includes any helper built with a null delegate.
        /// </summary>
        public void remove_OnCreateNewVersion(__brameZaensibility2_OnCreateNewVersionEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // After a full release the list is null, so a second remove_ for an already
                // removed handler is a quiet no-op.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // For example, if the list holds helperA from add_OnCreateNewProfile and
                    // helperB from add_OnCreateNewVersion, count is 2 here.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Continuing the example, with helperA's OnCreateNewVersion field
                            // null, i = 0 fails this test, i becomes 1, and helperB matches when
                            // its delegate equals A_1.
                            if (((helper.m_OnCreateNewVersionDelegate != null) 
                                        && (helper.m_OnCreateNewVersionDelegate.Equals(A_1))))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // In that example count is 2, so the loop breaks after removing
                                // helperB. helperA stays advised and the connection point stays
                                // open.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Only a removal that empties the list releases the point. For
                                // example, one OnCreateNewVersion helper alone gives count 1 and
                                // ends here.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // With no match the scan runs to count and exits with nothing changed.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes an OnEditProfile handler using the same lock, lazy Init, Advise and record
        /// sequence as the other add_ methods.
        /// </summary>
        public void add_OnEditProfile(__brameZaensibility2_OnEditProfileEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                // The lock object is the provider itself. Any other code that locks this instance
                // will contend with subscription changes.
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((this.m_ConnectionPoint == null))
                {
                    // Init runs here only when no helper is advised at all, because remove_ clears
                    // the connection point once the last helper goes.
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // If Advise fails right after Init succeeded, the connection point stays held with
                // an empty list. The next add_ then reuses it without running Init again.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // A_1 is stored after Advise returns. Both assignments finish before the helper
                // becomes visible through the list.
                helper.m_OnEditProfileDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes at most one OnEditProfile subscription per call. A handler added twice needs two
        /// remove_ calls before it stops receiving events.
        /// </summary>
        public void remove_OnEditProfile(__brameZaensibility2_OnEditProfileEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // A null list makes the call do nothing at all, so no lookup is attempted on the
                // released connection point.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // The count includes helpers for every event kind, not just OnEditProfile.
                    // This is what lets the last-helper test below decide whether the shared point
                    // is still needed.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Passing null as A_1 never matches, because Equals(null) on a
                            // non-null delegate is false.
                            if (((helper.m_OnEditProfileDelegate != null) 
                                        && (helper.m_OnEditProfileDelegate.Equals(A_1))))
                            {
                                // The list is shortened first and then the sink is detached by its
                                // cookie. The order matters, because the list must not keep a
                                // helper whose cookie has already been given back.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // For example, with count 2 (one OnEditProfile helper and one
                                // OnFileOpen helper), the removal leaves one helper and the point
                                // is kept.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // With count 1 the list is now empty and the shared connection
                                // point is released.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Moving to the next helper is safe without adjusting for removals,
                            // because removals end the loop.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes an OnFileOpen handler. The new helper is advised immediately, so events
        /// raised after Advise returns can reach it.
        /// </summary>
        public void add_OnFileOpen(__brameZaensibility2_OnFileOpenEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                // Every add_ and remove_ takes this lock before touching the shared fields, so the
                // Init check and the list append cannot interleave with a release.
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // A null connection point here can mean either that nothing was ever subscribed or
                // that the last remove_ released it. Both cases lead to Init.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // The helper is passed as the sink object and the cookie comes back through the
                // out parameter. The local starts at 0 and is overwritten when Advise succeeds.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The helper keeps only this event's delegate. The other event fields on this
                // helper are not assigned here.
                helper.m_OnFileOpenDelegate = A_1;
                // From this point on, a remove_OnFileOpen with an equal delegate can find this
                // helper.
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first OnFileOpen helper whose delegate equals A_1, taking it out of the
        /// list and unadvising its cookie under the instance lock.
        /// </summary>
        public void remove_OnFileOpen(__brameZaensibility2_OnFileOpenEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Guards against calls made before any add_ or after the last removal, when the
                // list is null.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // For example, with three helpers where only the last holds an equal
                    // OnFileOpen delegate, count is 3 and the scan visits i = 0, 1 and then 2.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Helpers whose OnFileOpen field is null fail the first test and are
                            // skipped without calling Equals.
                            if (((helper.m_OnFileOpenDelegate != null) 
                                        && (helper.m_OnFileOpenDelegate.Equals(A_1))))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                // Unadvise uses the cookie recorded by add_OnFileOpen for this
                                // exact helper.
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // In the three-helper example count is 3, so two helpers remain
                                // after the removal and the loop simply breaks.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Releasing the wrapper here, and not in Dispose, means the
                                // connection point lives exactly as long as at least one helper is
                                // advised.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                // Clearing the list signals to later remove_ calls that nothing is
                                // subscribed.
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advances to the next candidate. The do-while runs at least once,
                            // which is why the count > 0 test guards it.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a BeforePrintDialog handler. Apart from the delegate field it writes, the
        /// steps are identical to the other add_ methods.
        /// </summary>
        public void add_BeforePrintDialog(__brameZaensibility2_BeforePrintDialogEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Since m_ConnectionPoint and the list are set together in Init and cleared
                // together in remove_, checking only the point is enough to know whether the list
                // exists.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // Because a fresh helper carries only this delegate, removing a BeforePrintDialog
                // handler leaves any other event handlers untouched.
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Any exception from Advise passes to the caller after the finally block releases
                // the lock.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Storing the delegate on the helper is what ties this subscription to the
                // matching remove_ call.
                helper.m_BeforePrintDialogDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unsubscribes a BeforePrintDialog handler by delegate equality, not by reference to the
        /// helper.
        /// </summary>
        public void remove_BeforePrintDialog(__brameZaensibility2_BeforePrintDialogEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // A null list is the released state, so there is nothing to scan.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Because count is fixed before the loop, the loop bound stays correct even
                    // though RemoveAt shortens the list, since the loop ends right after RemoveAt.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // For example, adding handler h twice and removing it once leaves the
                            // second helper with h still advised. It goes on receiving events
                            // until a second remove_ call.
                            if (((helper.m_BeforePrintDialogDelegate != null) 
                                        && (helper.m_BeforePrintDialogDelegate.Equals(A_1))))
                            {
                                // The index i found by the scan is the earliest subscription
                                // holding an equal delegate.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Any remaining helper, whatever its event, keeps the connection
                                // point open.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Runs only when the removed helper was the sole entry.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // No match moves i forward. For example, with count 2 and no match, i
                            // goes 0, 1, 2 and the loop ends.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes an OnSwitchConnectMode handler on the shared connection point, creating the
        /// point on first use.
        /// </summary>
        public void add_OnSwitchConnectMode(__brameZaensibility2_OnSwitchConnectModeEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                // Taking the lock with the ref overload lets the finally block tell whether the
                // lock was actually acquired.
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((this.m_ConnectionPoint == null))
                {
                    // Init can throw, for example when the container has been collected. Nothing
                    // is added in that case, and the lock is still released.
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // The advised sink is the helper, not the delegate itself. The helper's own code
                // decides how incoming calls reach the stored delegate.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Assigned after Advise, while the lock is still held.
                helper.m_OnSwitchConnectModeDelegate = A_1;
                // The list grows by one for every successful call, so its count equals the number
                // of advised helpers.
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unsubscribes an OnSwitchConnectMode handler and closes the connection point when no
        /// helpers are left.
        /// </summary>
        public void remove_OnSwitchConnectMode(__brameZaensibility2_OnSwitchConnectModeEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Calling remove before any add is harmless here, because the list is still null.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // With an empty but non-null list, which can happen when Advise failed after
                    // Init, count is 0 and nothing runs.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Only helpers whose OnSwitchConnectMode field is non-null and equal
                            // to A_1 qualify.
                            if (((helper.m_OnSwitchConnectModeDelegate != null) 
                                        && (helper.m_OnSwitchConnectModeDelegate.Equals(A_1))))
                            {
                                // Taking the helper out of the list before Unadvise keeps the list
                                // from holding a helper whose cookie has already been returned.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // The test uses the count from before RemoveAt. For example, count
                                // 2 means one helper is still present, so the point is kept.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Count 1 means the list is now empty. The wrapper is released and
                                // the field cleared next, so it is not used again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Reaching count without a match leaves both fields unchanged.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a DocumentBeforePrint handler through its own sink helper and cookie on the
        /// shared connection point.
        /// </summary>
        public void add_DocumentBeforePrint(__brameZaensibility2_DocumentBeforePrintEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                // Holding the monitor makes the null check and the Init call one step, so two
                // threads adding at once cannot both run Init.
                System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // The helper is created only after the connection point exists, so a failed Init
                // leaves no helper behind.
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // On success the connection point holds a reference to the helper as its sink
                // until Unadvise.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // This is the field remove_DocumentBeforePrint compares against.
                helper.m_DocumentBeforePrintDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one DocumentBeforePrint subscription whose delegate equals A_1, scanning in the
        /// order the subscriptions were made.
        /// </summary>
        public void remove_DocumentBeforePrint(__brameZaensibility2_DocumentBeforePrintEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // When the list is null, no connection point exists either, so skipping everything
                // avoids a call on a null point.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // For example, a list with a DocumentBeforePrint helper at index 0 and two
                    // other helpers gives count 3.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Continuing the example, index 0 matches on the first pass when its
                            // delegate equals A_1.
                            if (((helper.m_DocumentBeforePrintDelegate != null) 
                                        && (helper.m_DocumentBeforePrintDelegate.Equals(A_1))))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                // Detaching uses the cookie of the helper that matched, so the
                                // other two helpers stay advised.
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Count 3 is greater than 1, so the loop exits and the connection
                                // point is kept for the two remaining helpers.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // With count 1 the sole helper is gone and the connection point
                                // wrapper is released.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Increments only after a mismatch.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a DocumentBeforeClose handler. A handler for DocumentBeforeClose2 is tracked
        /// separately, in its own field and helper.
        /// </summary>
        public void add_DocumentBeforeClose(__brameZaensibility2_DocumentBeforeCloseEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Reuses the connection point if any helper is already advised.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // A failure here leaves the caller with an exception and the list as it was before
                // the call.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Only DocumentBeforeClose handlers are stored in this field.
                helper.m_DocumentBeforeCloseDelegate = A_1;
                // Adding to the shared list raises the count that every remove_ method uses for
                // its last-helper test.
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first matching DocumentBeforeClose handler. Helpers added through
        /// add_DocumentBeforeClose2 are compared by a different field.
        /// </summary>
        public void remove_DocumentBeforeClose(__brameZaensibility2_DocumentBeforeCloseEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Skips everything when the connection point was already released.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // A snapshot of the list size before removal.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Delegate equality lets a caller remove a handler with a newly
                            // created delegate for the same target and method.
                            if (((helper.m_DocumentBeforeCloseDelegate != null) 
                                        && (helper.m_DocumentBeforeCloseDelegate.Equals(A_1))))
                            {
                                // Removing at the found index keeps the order of the other
                                // helpers.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // More than one entry before removal means at least one entry
                                // remains, so the connection point is kept.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // When the list has emptied, the COM wrapper is released so the
                                // container can go away.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Moves to the next helper after a mismatch.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a DocumentBeforeOpen handler with the same lock-guarded sequence used by
        /// every add_ method.
        /// </summary>
        public void add_DocumentBeforeOpen(__brameZaensibility2_DocumentBeforeOpenEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // On the first call after construction this is always null, so Init runs and
                // resolves the connection point from the container.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // The cookie is written to a local first, then copied into the helper.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The helper's DocumentBeforeOpen field is the only one this method writes.
                helper.m_DocumentBeforeOpenDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unsubscribes a DocumentBeforeOpen handler. When nothing matches, the list and the
        /// connection point are left as they were.
        /// </summary>
        public void remove_DocumentBeforeOpen(__brameZaensibility2_DocumentBeforeOpenEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // A null list means there is nothing to detach.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // For example, a single DocumentBeforeOpen helper gives count 1.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // In that example the helper matches when its delegate equals A_1.
                            if (((helper.m_DocumentBeforeOpenDelegate != null) 
                                        && (helper.m_DocumentBeforeOpenDelegate.Equals(A_1))))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                // Its cookie is handed back to the connection point.
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Count 1 is not greater than 1, so control falls through to the
                                // release.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // The example ends here, releasing the point. The next add_ of any
                                // event calls Init again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Without a match, the scan continues until i reaches count.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a DocumentBeforeSaveAsOptions handler on the shared connection point.
        /// </summary>
        public void add_DocumentBeforeSaveAsOptions(__brameZaensibility2_DocumentBeforeSaveAsOptionsEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // When both fields were cleared by a remove_, this rebuilds them so the append
                // below has a list to use.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Advise is called while holding the instance lock. Any reentrant call on another
                // thread that needs the same lock waits until this method returns.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The handler lives in the helper's DocumentBeforeSaveAsOptions field.
                helper.m_DocumentBeforeSaveAsOptionsDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes the earliest subscription of an equal DocumentBeforeSaveAsOptions delegate.
        /// </summary>
        public void remove_DocumentBeforeSaveAsOptions(__brameZaensibility2_DocumentBeforeSaveAsOptionsEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // A no-op when nothing is connected.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // The count taken here must be read before RemoveAt for the last-helper test
                    // to work. Reading it afterwards would be off by one.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // A field holding a different handler fails Equals and the scan moves
                            // on.
                            if (((helper.m_DocumentBeforeSaveAsOptionsDelegate != null) 
                                        && (helper.m_DocumentBeforeSaveAsOptionsDelegate.Equals(A_1))))
                            {
                                // Removal happens before Unadvise.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // For example, with count 4 three helpers remain, so the loop
                                // breaks.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Only the removal of the final helper reaches the release.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advances the index when there was no match.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a DocumentBeforeClose2 handler, kept apart from DocumentBeforeClose in its
        /// own helper field.
        /// </summary>
        public void add_DocumentBeforeClose2(__brameZaensibility2_DocumentBeforeClose2EventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Lazy setup: the first subscription of any kind runs Init.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Every call advises a separate sink, so the number of advised sinks equals the
                // number of entries in the list.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The DocumentBeforeClose2 field is what remove_DocumentBeforeClose2 inspects.
                helper.m_DocumentBeforeClose2Delegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first DocumentBeforeClose2 helper with an equal delegate.
        /// </summary>
        public void remove_DocumentBeforeClose2(__brameZaensibility2_DocumentBeforeClose2EventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Nothing to do when the list is null.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Covers helpers of every event kind.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Helpers added through add_DocumentBeforeClose set a different field
                            // and are compared here only by their DocumentBeforeClose2 field.
                            if (((helper.m_DocumentBeforeClose2Delegate != null) 
                                        && (helper.m_DocumentBeforeClose2Delegate.Equals(A_1))))
                            {
                                // The list shrinks by one.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Keeps the connection point while other subscriptions remain.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Releases the point once the last subscription of any kind has
                                // gone.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes an OnUndoCheckout handler. It shares the connection point and list with every
        /// other event on this provider.
        /// </summary>
        public void add_OnUndoCheckout(__brameZaensibility2_OnUndoCheckoutEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Init is skipped when the point already exists.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // The cookie obtained here is used by remove_OnUndoCheckout to detach this sink.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Stored after Advise, under the lock.
                helper.m_OnUndoCheckoutDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one OnUndoCheckout subscription. Calling it with a handler that was never added
        /// changes nothing.
        /// </summary>
        public void remove_OnUndoCheckout(__brameZaensibility2_OnUndoCheckoutEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // A null list makes the call return with no effect.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // For example, two OnUndoCheckout helpers holding the same delegate give count
                    // 2.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // In that example index 0 matches first.
                            if (((helper.m_OnUndoCheckoutDelegate != null) 
                                        && (helper.m_OnUndoCheckoutDelegate.Equals(A_1))))
                            {
                                // Only index 0 is removed, and the duplicate at the old index 1
                                // moves to index 0.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Count 2 is greater than 1, so the duplicate stays advised and
                                // the loop breaks. A second call would find it and then release
                                // the point.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Release happens only when the list has emptied.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Moves on when the helper did not match.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes an OnIManFileSave handler through a new sink helper.
        /// </summary>
        public void add_OnIManFileSave(__brameZaensibility2_OnIManFileSaveEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Lazily connects on the first subscription.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Advise registers the helper with the COM source.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The OnIManFileSave field receives the handler.
                helper.m_OnIManFileSaveDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the earliest OnIManFileSave helper whose delegate equals A_1.
        /// </summary>
        public void remove_OnIManFileSave(__brameZaensibility2_OnIManFileSaveEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Skips the scan when no list exists.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // The pre-removal size used below.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // A helper whose OnIManFileSave field is null is passed over.
                            if (((helper.m_OnIManFileSaveDelegate != null) 
                                        && (helper.m_OnIManFileSaveDelegate.Equals(A_1))))
                            {
                                // Removed before Unadvise so the list never holds a detached
                                // helper.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // With more than one entry before removal, the point stays
                                // connected.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // The sole remaining entry was removed, so the point is released.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a DocumentCloseSources handler with its own cookie.
        /// </summary>
        public void add_DocumentCloseSources(__brameZaensibility2_DocumentCloseSourcesEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Creates the connection point and list on first use.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Each call advises a separate sink.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Stores the handler in the DocumentCloseSources field.
                helper.m_DocumentCloseSourcesDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unsubscribes one DocumentCloseSources handler.
        /// </summary>
        public void remove_DocumentCloseSources(__brameZaensibility2_DocumentCloseSourcesEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // No list means nothing is advised.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // For example, a list with only other events' helpers gives a count but never
                    // a match here, as long as their DocumentCloseSources fields are null.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // In that example every helper fails this test, and the loop ends with
                            // nothing removed.
                            if (((helper.m_DocumentCloseSourcesDelegate != null) 
                                        && (helper.m_DocumentCloseSourcesDelegate.Equals(A_1))))
                            {
                                // Reached only for a real match.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Keeps the connection while other helpers remain.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Releases the connection once the list is empty.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a BeforeLocalSaveAs handler on the shared connection point.
        /// </summary>
        public void add_BeforeLocalSaveAs(__brameZaensibility2_BeforeLocalSaveAsEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Runs Init if no connection point is held.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Advise gives back the cookie for this helper.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The handler goes into the BeforeLocalSaveAs field.
                helper.m_BeforeLocalSaveAsDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first BeforeLocalSaveAs subscription with an equal delegate.
        /// </summary>
        public void remove_BeforeLocalSaveAs(__brameZaensibility2_BeforeLocalSaveAsEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Returns with no effect when nothing is connected.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Snapshot of the size before removal.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Helpers with a null BeforeLocalSaveAs field are skipped.
                            if (((helper.m_BeforeLocalSaveAsDelegate != null) 
                                        && (helper.m_BeforeLocalSaveAsDelegate.Equals(A_1))))
                            {
                                // The matching entry leaves the list first.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // The connection point stays open when other entries remain.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // It is released when this was the last entry.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance after a mismatch.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes an AfterLocalSaveAs handler, separate from the BeforeLocalSaveAs field even
        /// when the same delegate is passed to both.
        /// </summary>
        public void add_AfterLocalSaveAs(__brameZaensibility2_AfterLocalSaveAsEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Connects lazily.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // A distinct cookie for this sink.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The AfterLocalSaveAs field holds the handler.
                helper.m_AfterLocalSaveAsDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Removes one AfterLocalSaveAs subscription. A handler also added for BeforeLocalSaveAs
        /// stays subscribed there, because that helper is compared by its other field.
        /// </summary>
        public void remove_AfterLocalSaveAs(__brameZaensibility2_AfterLocalSaveAsEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Nothing to do after a full release.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Includes every helper in the list.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Matches only on the AfterLocalSaveAs field.
                            if (((helper.m_AfterLocalSaveAsDelegate != null) 
                                        && (helper.m_AfterLocalSaveAsDelegate.Equals(A_1))))
                            {
                                // Removed before detaching.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Others remain, so the connection point stays open.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // The last helper is gone, so the connection point is released.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a MergeDocuments handler through a new helper and cookie.
        /// </summary>
        public void add_MergeDocuments(__brameZaensibility2_MergeDocumentsEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Lazy Init.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Registers the helper as a sink.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The handler is stored in the MergeDocuments field.
                helper.m_MergeDocumentsDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Unsubscribes the earliest equal MergeDocuments handler.
        /// </summary>
        public void remove_MergeDocuments(__brameZaensibility2_MergeDocumentsEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // A null list gives a no-op.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Count before removal.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Compares only the MergeDocuments field.
                            if (((helper.m_MergeDocumentsDelegate != null) 
                                        && (helper.m_MergeDocumentsDelegate.Equals(A_1))))
                            {
                                // Takes the entry out of the list.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Keeps the connection point while other entries exist.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Releases the point once the list is empty.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a NewDocumentPreCommit handler on the shared connection point.
        /// </summary>
        public void add_NewDocumentPreCommit(__brameZaensibility2_NewDocumentPreCommitEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Lazy Init.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Advise returns this sink's cookie.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Stores the handler in the NewDocumentPreCommit field, separate from
                // NewDocumentPostCommit.
                helper.m_NewDocumentPreCommitDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches one NewDocumentPreCommit subscription.
        /// </summary>
        public void remove_NewDocumentPreCommit(__brameZaensibility2_NewDocumentPreCommitEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // No list, no work.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Pre-removal size.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Only the NewDocumentPreCommit field is examined.
                            if (((helper.m_NewDocumentPreCommitDelegate != null) 
                                        && (helper.m_NewDocumentPreCommitDelegate.Equals(A_1))))
                            {
                                // The entry is removed from the list.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // More than one entry before removal keeps the connection point.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Release when the list has emptied.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Next index.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a NewDocumentPostCommit handler.
        /// </summary>
        public void add_NewDocumentPostCommit(__brameZaensibility2_NewDocumentPostCommitEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Lazy Init.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Advises this helper.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Stores the handler in the NewDocumentPostCommit field.
                helper.m_NewDocumentPostCommitDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first equal NewDocumentPostCommit handler.
        /// </summary>
        public void remove_NewDocumentPostCommit(__brameZaensibility2_NewDocumentPostCommitEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Returns early in effect when the list is null.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Count before removal.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Matches on the NewDocumentPostCommit field only.
                            if (((helper.m_NewDocumentPostCommitDelegate != null) 
                                        && (helper.m_NewDocumentPostCommitDelegate.Equals(A_1))))
                            {
                                // Removes the matched entry.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Keeps the connection point if others remain.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Releases it when none remain.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a NewVersionPreCommit handler.
        /// </summary>
        public void add_NewVersionPreCommit(__brameZaensibility2_NewVersionPreCommitEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Lazy Init.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Advises the helper and receives its cookie.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Stores the handler in the NewVersionPreCommit field.
                helper.m_NewVersionPreCommitDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches one NewVersionPreCommit subscription.
        /// </summary>
        public void remove_NewVersionPreCommit(__brameZaensibility2_NewVersionPreCommitEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Nothing happens when the list is null.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Size before removal.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Compares the NewVersionPreCommit field only.
                            if (((helper.m_NewVersionPreCommitDelegate != null) 
                                        && (helper.m_NewVersionPreCommitDelegate.Equals(A_1))))
                            {
                                // Removes the matched helper.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Keeps the connection when other helpers exist.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // Releases it when the list is now empty.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Subscribes a NewVersionPostCommit handler.
        /// </summary>
        public void add_NewVersionPostCommit(__brameZaensibility2_NewVersionPostCommitEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // Lazy Init.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                __brameZaensibility2_SinkHelper helper = new __brameZaensibility2_SinkHelper();
                int cookie = 0;
                // Advises the helper.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Stores the handler in the NewVersionPostCommit field.
                helper.m_NewVersionPostCommitDelegate = A_1;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Detaches the first equal NewVersionPostCommit handler.
        /// </summary>
        public void remove_NewVersionPostCommit(__brameZaensibility2_NewVersionPostCommitEventHandler A_1)
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref lockTaken);
                // A null list gives a no-op.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Count before removal.
                    int count = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            __brameZaensibility2_SinkHelper helper = ((__brameZaensibility2_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Only the NewVersionPostCommit field is checked.
                            if (((helper.m_NewVersionPostCommitDelegate != null) 
                                        && (helper.m_NewVersionPostCommitDelegate.Equals(A_1))))
                            {
                                // Removes the matched helper from the list.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // The point stays open while other helpers remain.
                                if ((count > 1))
                                {
                                    break;
                                }
                                // It is released once the last helper is gone.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                            // Advance.
                            i = (i + 1);
                        }
                        while ((i < count));
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Stores the container and nothing else. No connection point is looked up until the first
        /// add_ call. The cast throws InvalidCastException when A_1 does not implement
        /// IConnectionPointContainer. A null A_1 passes the cast, and the first add_ then fails
        /// inside Init.
        /// </summary>
        public __brameZaensibility2_EventProvider(object A_1)
        {
            // A short weak reference with trackResurrection set to false, so it stops resolving
            // once the container has been collected.
            this.m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(A_1)), false);
        }

        /// <summary>
        /// Calls the instance's Finalize directly, then tells the garbage collector not to finalize
        /// this instance again.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            // SuppressFinalize stops the runtime from running the finalizer a second time after
            // Dispose has already run it.
            System.GC.SuppressFinalize(this);
        }
    }
}
