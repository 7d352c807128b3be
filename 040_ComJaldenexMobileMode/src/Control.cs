/*
 * Caches form controls, and collections of controls per form, as COM-visible objects keyed by
 * database, form and control ID. Controls.GetFor returns the cached collection or a new one. Its
 * SetTo walks the portable controls, fetches each Control through Control.GetFor with the same
 * form ID, copies the portable values into it with Control.SetTo, and appends it. Control.SetTo
 * fills every identity and layout field and keeps the source control for ActiveXProperties. Access
 * by position is one-based.
 */
using System;
using System.Text;

using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode
{
    [System.Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Reflection.DefaultMember("Caption")]
    public partial class Control :
        IManObjectBase,
        INRTControl,
        IManControl,
        IManObject,
        Interfaces.IOSControl,
        Com.Jaldenex.WorkSite.weldaVo.NRTControl
    {
        static Control()
        {
            s_Type = new IManObjectTypeClass(Com.Jaldenex.WorkSite.weldaVo.imObjectType.imControl);
        }

        /// <summary>
        /// For example, database moniker "D", form 3 and control 12 give "D!control:3:12:". The
        /// collection key uses "controls" instead, so control keys and collection keys never
        /// collide.
        /// </summary>
        public static string GetMonikerFor(Database db, int FormID, int ControlID)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0}!control:{1}:{2}:", db.Moniker, FormID, ControlID);

            return builder.ToString();
        }

        /// <summary>
        /// Returns the instance cached under the moniker, or constructs a new one when the cache
        /// lookup returns null.
        /// </summary>
        public static Control GetFor(Database db, int FormID, int ControlID)
        {
            string moniker = GetMonikerFor(db, FormID, ControlID);
            Control cntl = (Control)db.Sessioned.DMS.Cache.Request(moniker);

            if (cntl == null)
            {
                cntl = new Control(db, FormID, ControlID);
            }


            return (cntl);
        }

        /// <summary>
        /// Overwrites every cached field from the given control, so calling it again refreshes a
        /// cached Control in place. Plain values are copied, while ActiveXProperties stays tied to
        /// the source control.
        /// </summary>
        public void SetTo(IManControl control)
        {
            this.m_ControlType = control.Type;
            this.m_ControlID = control.ControlID;
            this.m_Caption = control.Caption;
            this.m_TabOrder = control.TabOrder;
            this.m_ProgID = control.ProgID;
            this.m_Top = control.Top;
            this.m_Left = control.Left;
            this.m_Right = control.Right;
            this.m_Bottom = control.Bottom;
            // Kept so that ActiveXProperties is read from the source control on each access rather
            // than copied once.
            this.m_IManControl = control;
            SetInitialized();
        }

        /// <summary>
        /// None of these getters call AssertInitialized, so they return whatever the fields hold,
        /// even before SetTo has run.
        /// </summary>
        public int FormID
        {
            get
            {
              return (m_FormID);
            }
        }
        public imControlType InternalControlType
        {
            get
            {
              return (m_ControlType);
            }
        }
        public int InternalControlID
        {
            get
            {
              return (m_ControlID);
            }
        }
        public string InternalCaption
        {
            get
            {
              return (m_Caption);
            }
        }
        public string InternalProgID
        {
            get
            {
                return (m_ProgID);
            }
        }
        public int InternalTabOrder
        {
            get
            {
              return (m_TabOrder);
            }
        }
        public int InternalLeft
        {
            get
            {
              return (m_Left);
            }
        }
        public int InternalTop
        {
            get
            {
              return (m_Top);
            }
        }
        public int InternalRight
        {
            get
            {
              return (m_Right);
            }
        }
        public int InternalBottom
        {
            get
            {
              return (m_Bottom);
            }
        }
        /// <summary>
        /// Unlike the other getters, this one reaches through to the control given to SetTo on
        /// every read.
        /// </summary>
        public object InternalActiveXProperties
        {
            get
            {
              return (this.m_IManControl.ActiveXProperties);
            }
        }

        #region IManControl Members

        public int Bottom
        {
            get { return InternalBottom; }
        }

        public string Caption
        {
            get { return InternalCaption; }
        }

        public int ControlID
        {
            get { return InternalControlID; }
        }

        public int Left
        {
            get { return InternalLeft; }
        }

        public int Right
        {
            get { return InternalRight; }
        }

        public int TabOrder
        {
            get { return InternalTabOrder; }
        }

        public int Top
        {
            get { return InternalTop; }
        }

        /// <summary>
        /// Casts the stored imControlType to ControlType by numeric value; the explicit IManControl
        /// and IOSControl Type members return it uncast.
        /// </summary>
        public ControlType Type
        {
            get { return ((ControlType)InternalControlType); }
        }

        #endregion

        #region IManControl Members


        public object ActiveXProperties
        {
            get { return (InternalActiveXProperties); }
        }

        public string ProgID
        {
            get { return (InternalProgID); }
        }

        #endregion

        imControlType Com.Jaldenex.WorkSite.weldaVo.IManControl.Type
        {
            get { return (InternalControlType); }
        }
        imControlType Interfaces.IOSControl.Type
        {
            get { return (InternalControlType); }
        }

    }

    [System.Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Reflection.DefaultMember("Item")]
    public partial class Controls :
        IManObjectBase,
        Com.Jaldenex.WorkSite.weldaVo.INRTControls,
        System.Collections.IEnumerable,
        Com.Jaldenex.WorkSite.weldaVo.IManControls,
        Com.Jaldenex.WorkSite.weldaVo.IManObject,
        Com.Jaldenex.MobileMode.Interfaces.IOSControls,
        Com.Jaldenex.WorkSite.weldaVo.NRTControls
    {
        static Controls()
        {
            s_Type = new IManObjectTypeClass(Com.Jaldenex.WorkSite.weldaVo.imObjectType.imControls);
        }

        /// <summary>
        /// For example, database moniker "D" and form 3 give "D!controls:3:".
        /// </summary>
        public static string GetMonikerFor(Database db, int FormID)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0}!controls:{1}:", db.Moniker, FormID);

            return builder.ToString();
        }

        public static Controls GetFor(Database db, int FormID)
        {
            string moniker = GetMonikerFor(db, FormID);
            Controls cntls = (Controls)db.Sessioned.DMS.Cache.Request(moniker);

            if (cntls == null)
            {
                cntls = new Controls(db, FormID);
            }

            return (cntls);
        }

        /// <summary>
        /// Each call appends to the existing list without clearing it, so calling SetTo twice on
        /// one collection lists each control twice. Every element must be castable to IManControl,
        /// or the cast throws InvalidCastException.
        /// </summary>
        public void SetTo(iPortable.INRTControls controls)
        {
            foreach (INRTControl nrtcon in controls)
            {
                Control cntl = Control.GetFor(this.m_Databased.Database, m_FormID, nrtcon.ControlID);
                cntl.SetTo((IManControl)nrtcon);
                this.InternalAdd(cntl);
            }

            SetInitialized();
        }

        internal void InternalAdd(Control controlToAdd)
        {
            m_Controls.Add(controlToAdd);
        }
        /// <summary>
        /// Maps 1..Count to list positions 0..Count-1. For example, with 4 controls, index 1
        /// returns the first and index 4 the last, while 0 or 5 raise RangeException
        /// IndexOutOfRange.
        /// </summary>
        internal Control InternalItem(int OneBasedIndex)
        {
            if (OneBasedIndex < 1 || OneBasedIndex > m_Controls.Count)
            {
                throw(new Exceptions.RangeException(Exceptions.RangeException.RangeErrors.IndexOutOfRange));
            }

            return ((Control)m_Controls[(OneBasedIndex - 1)]);
        }

        public int FormID
        {
            get
            {
                return (m_FormID);
            }
        }
        public int Count
        {
            get
            {
                return (m_Controls.Count);
            }
        }
        /// <summary>
        /// Yields the controls in the order they were appended.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return (m_Controls.GetEnumerator());
        }
        /// <summary>
        /// The index is unboxed as int, so a boxed value of another type, such as a long or a
        /// string, throws InvalidCastException before the range check runs.
        /// </summary>
        public NRTControl Item(object OneBasedIndex)
        {
            return (InternalItem((int)OneBasedIndex));
        }

        IManControl IManControls.Item(object OneBasedIndex)
        {
            return (InternalItem((int)OneBasedIndex));
        }

        public Interfaces.IOSControl ItemByIndex(int OneBasedIndex)
        {
            return (InternalItem(OneBasedIndex));
        }
        /// <summary>
        /// True when no control has been added.
        /// </summary>
        public bool Empty
        {
            get
            {
                return (m_Controls.Count == 0);
            }
        }
    }
}
