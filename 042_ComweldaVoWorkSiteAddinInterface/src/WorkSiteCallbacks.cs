/*
 * Defines event data and one small publisher. WorkSiteCommandExecuteCallback carries a command
 * object. DocObjectArgs wraps a document object that handlers may replace.
 * WorksitePropertiesBarEvent raises destroy and activate notifications, wrapping the given object
 * in a fresh DocObjectArgs for each raise.
 */
using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{

    #region WorkSiteCommandExecuteCallback

    [System.Serializable,
       ClassInterface(ClassInterfaceType.AutoDispatch),
       ComVisible(true),
       Guid("1DD09876-40B5-44a4-9DD9-1E331EB7624D")]
    public class WorkSiteCommandExecuteCallback : System.EventArgs
    {
        /// <summary>
        /// A public, writable field, so a handler can replace the command seen by later handlers.
        /// </summary>
        public IWSBaseInterface WSCommand;

        public WorkSiteCommandExecuteCallback(IWSBaseInterface wsCommand)
        {
            WSCommand = wsCommand;
        }
    }

    public class DocObjectArgs : EventArgs
    {
        protected object m_DocObject;
        public DocObjectArgs(object DocObject)
        {
            m_DocObject = DocObject;
        }


        public object DocObject
        {
            get
            {
                return m_DocObject;
            }
            // Each raise builds a new DocObjectArgs, so a replacement is seen only by later
            // handlers of that same raise.
            set
            {
                m_DocObject = value;
            }
        }

    }

    public class WorksitePropertiesBarEvent
    {
        public delegate void WorksitePropertiesBarEventHandler(DocObjectArgs args);

        public event WorksitePropertiesBarEventHandler DestroyWorksitePropertiesBarEvent;
        public event WorksitePropertiesBarEventHandler ActivateWorksitePropertiesBarEvent;

        /// <summary>
        /// Does nothing when no handler is subscribed. Otherwise every subscriber runs
        /// synchronously and shares one args instance.
        /// </summary>
        public void RaiseDestroyEvent(object o)
        {
            if (DestroyWorksitePropertiesBarEvent != null)
            {
                DocObjectArgs myArgs = new DocObjectArgs(o);
                DestroyWorksitePropertiesBarEvent(myArgs);
            }
        }

        public void RaiseActivateEvent(object o)
        {
            if (ActivateWorksitePropertiesBarEvent != null)
            {
                DocObjectArgs myArgs = new DocObjectArgs(o);
                ActivateWorksitePropertiesBarEvent(myArgs);
            }
        }

    }

    #endregion
}
