/*
 * Reports the outcome of a profile update as an object that always signals success: once
 * initialized, Succeeded returns true and ErrorList returns null. The constructor wraps the
 * database and marks the object initialized, so both getters pass their initialization checks.
 */
using System;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;

using Com.Jaldenex.MobileMode.Mixins;

namespace Com.Jaldenex.MobileMode 
{
	[Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public partial class ProfileUpdateResult: IManObjectBase, IManProfileUpdateResult
	{
        static ProfileUpdateResult() { s_Type = new IManObjectTypeClass(imObjectType.imObjectTypeProfileUpdateResult); }

        public ProfileUpdateResult(Database db)
            : base(s_Type, null)
        {
            m_Databased = new Databased(db);
            SetInitialized();
        }

		#region Interface - IManProfileUpdateResult
        public IManProfileErrors ErrorList
		{
			get
			{
				AssertInitialized();
				return null;
			}
		}

		public bool Succeeded
		{
			get
			{
				AssertInitialized();
				return true;
			}
		}

        #endregion
    }
}
