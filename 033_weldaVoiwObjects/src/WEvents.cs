using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using weldaVo.Utilities;
using weldaVo.IWInterfaces;


namespace weldaVo.iwObjects
{
    #region ClassWEvents
    /// <summary>
    /// Class for collection of user define events.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// Property interface for interface IIManWrkListener.
    /// </para>
    /// </remarks>
    /// 
    /// <example>
    /// <para>
    /// This example sets user defined event.
    /// </para>
    /// <code escaped="true">
    /// IWApplication oApplication;
    /// IIManWrkListener lstner = null;
    /// IWEvent wsEvent = oApplication.CreateObject(IWTypes.wstypeEvent);
    /// wsEvent.EventId = "OnLogoff.CallbackID";
    /// wsEvent.OnAction = "MyApp.OnEvent";
    /// wsEvent.AssemblyName = "";
    /// lstner.Event = wsEvent;
    /// </code>
    /// </example>
    /// 
    [Serializable]
    [ComVisible(true)]
    [Guid("0D29EA29-6FAE-40A7-AEA2-138DCCA57078")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMemberAttribute("Count")]
    public sealed class WEvents : IWEvents
    {
        #region Fields

        /// <summary>
        /// The list keeps insertion order for index access and enumeration, while the hashtable
        /// indexes the same objects by lower-cased event id; both must be changed together.
        /// </summary>
        private ArrayList m_aWSEvent;
        private Hashtable m_aWSEventHash;
        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public WEvents()
        {
            this.m_aWSEvent = new ArrayList();
            this.m_aWSEventHash = new Hashtable();
        }

        #endregion

        #region CommonProperties

        /// <summary>
        /// Returns Event.
        /// </summary>
        /// 
        /// <param name="index">Zero based index value.</param>
        /// <returns></returns>
        public IWEvent ItemByIndex(Int32 index)
        {
            // Only the upper bound is checked here; a negative index falls through to the
            // ArrayList indexer and raises its own exception type.
            if (index >= this.m_aWSEvent.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }

            return (IWEvent)this.m_aWSEvent[index];
        }

        /// <summary>
        /// Returns Event.
        /// </summary>
        /// 
        /// <param name="EventId">Event Id.</param>
        /// 
        /// <returns>Event</returns>
        public IWEvent ItemByEventId(String EventId)
        {
            if (String.IsNullOrEmpty(EventId) == true)
            {
                return null;
            }

            // Lookups trim and lower-case the id so that "OnLogoff.A" and " onlogoff.a " find the
            // same entry.
            String lowerEventId = EventId.Trim().ToLowerInvariant();

            if (this.m_aWSEventHash.Contains(lowerEventId) == true)
            {
                return (IWEvent)this.m_aWSEventHash[lowerEventId];
            }

            return null;
        }

        #endregion

        #region CommonMethods

        /// <summary>
        /// Adds Event To collection.
        /// </summary>
        /// 
        /// <param name="wsEvent">Event.</param>
        /// 
        public void Add(IWEvent wsEvent)
        {
            // Events without an id are ignored silently rather than rejected, because they could
            // never be found by id.
            if (wsEvent == null || 
                ( String.IsNullOrEmpty(wsEvent.EventId) == true ) ) 
            {
                return;
            }
         
            // The key is not trimmed here, unlike lookup; WEvent setters already trim, but another
            // IWEvent implementation with padded ids would be stored under a key that lookup never
            // produces.
            String lowerEventId = wsEvent.EventId.ToLowerInvariant();

            // Ids are unique regardless of case, so adding "OnLogoff.A" after "onlogoff.a" throws.
            if (this.m_aWSEventHash.ContainsKey(lowerEventId) == true)
            {
                throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);
            }
            
            this.m_aWSEvent.Add(wsEvent);
            this.m_aWSEventHash.Add(lowerEventId, wsEvent);            
        }

        /// <summary>
        /// removes Event from the collection by event id.
        /// </summary>
        /// 
        /// <param name="EventId">Event Id.</param>
        /// 
        public void RemoveByEventId(String EventId)
        {
            if (String.IsNullOrEmpty(EventId) == true)
            {
                return;
            }

            String lowerEventId = EventId.Trim().ToLowerInvariant();

            if (this.m_aWSEventHash.ContainsKey(lowerEventId) == true)
            {
                IWEvent evt = this.m_aWSEventHash[lowerEventId] as IWEvent;

                if (evt != null)
                {
                    // Both structures are updated only when the list still holds the same instance
                    // the hashtable points to, keeping them in step.
                    if (this.m_aWSEvent.Contains(evt) == true)
                    {
                        this.m_aWSEvent.Remove(evt);
                        this.m_aWSEventHash.Remove(lowerEventId);
                    }
                }
            }
        }

        /// <summary>
        /// Removes Event from the collection by object (Event) instance.
        /// </summary>
        /// 
        /// <param name="WSEvent">Event.</param>
        /// 
        public void RemoveByObject(Object WSEvent)
        {
            if (WSEvent == null) 
            {
                return;
            }

            // Remove from collection.
            if (this.m_aWSEvent.Contains(WSEvent) == true)
            {
                IWEvent evt = WSEvent as IWEvent;

                if (evt == null)
                {
                    return;
                }

                // The key is recomputed from the event's current id, so if the id was changed
                // after Add the hashtable entry under the old key is left behind.
                String lowerEventId = evt.EventId.ToLowerInvariant();

                //Remove from index hashtable
                this.m_aWSEventHash.Remove(lowerEventId);

                //Remove from collection
                this.m_aWSEvent.Remove(WSEvent);
            }
        }

        /// <summary>
        /// Removes Event from the collection by index value.
        /// </summary>
        /// 
        /// <param name="index">Zero based index value.</param>
        /// 
        public void RemoveByIndex(Int32 index)
        {
            // As in ItemByIndex, negative indexes are not caught here and reach the ArrayList.
            if (index >= this.m_aWSEvent.Count)
            {
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);
            }

            IWEvent evt = this.m_aWSEvent[index] as IWEvent;

            if (evt != null)
            {
                // The hashtable key is derived from the current EventId; a null id at this point
                // throws before anything is removed.
                String lowerEventId = evt.EventId.ToLowerInvariant();

                // Remove from index hashtable
                this.m_aWSEventHash.Remove(lowerEventId);

                //Remove from collection
                this.m_aWSEvent.RemoveAt(index);
            }
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        /// 
        /// <returns></returns>
        public void Clear()
        {
            // Both containers are cleared so the index never refers to events no longer in the
            // list.
            if (this.m_aWSEvent != null)
            {
                //Remove from collection
                this.m_aWSEvent.Clear();
            }

            if (this.m_aWSEventHash != null)
            {
                // Remove from index hashtable
                this.m_aWSEventHash.Clear();
            }
        }

        #endregion

        #region IWEvents_Impl Members

        /// <summary>
        /// Returns Event count.
        /// </summary>
        /// 
        public Int32 Count
        {
            get
            {
                return (this.m_aWSEvent.Count);
            }
        }

        #endregion

        #region IEnumerable Methods

        /// <summary>
        /// Returns an enumerator to the collection.
        /// </summary>
        /// 
        /// <returns></returns>
        /// 
        public IEnumerator GetEnumerator()
        {
            // Enumeration follows insertion order, and modifying the collection while enumerating
            // invalidates the ArrayList enumerator.
            return (this.m_aWSEvent.GetEnumerator());
        }

        #endregion
    }
    #endregion
}
