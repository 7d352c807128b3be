/*
 * Reloads a launch-method collection from the local database cache. The constructor binds the
 * collection to fill, and Refresh empties it, reads the application rows for its database and
 * keeps only the rows that match the collection's primary or non-primary kind.
 */
using System;
using System.Collections.Generic;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode.Ops
{
	public partial class LaunchMethodsOps
	{
		public LaunchMethodsOps(LaunchMethods lms)
		{
			m_LaunchMethods = lms;
		}

		public void Refresh()
		{
            m_LaunchMethods.InternalClear();
            IList<DORVIZO_APPS> lms = ImanDbUtils.getLaunchMethods(m_LaunchMethods.InternalDatabase.Name);
            if (lms != null)
            {
                foreach (DORVIZO_APPS lm in lms)
                {
                    // A primary collection takes only rows whose PRIMARYAPP is exactly "Y" and
                    // keys them by alias. A non-primary collection takes every other row and keys
                    // it by alias and application name.
                    if (m_LaunchMethods.InternalIsPrimary)
                    {
                        if (lm.PRIMARYAPP.CompareTo("Y") == 0)
                        {
                            m_LaunchMethods.InternalAddPrimary(lm.T_ALIAS).SetTo(lm);
                        }
                    }
                    else
                    {
                        if (lm.PRIMARYAPP.CompareTo("Y") != 0)
                        {
                            m_LaunchMethods.InternalAddNonPrimary(lm.T_ALIAS, lm.APPNAME).SetTo(lm);
                        }
                    }
                }
            }
            // Set even when the query returns null, so an empty result still counts as loaded.
            m_LaunchMethods.InternalPopulated = true;
		}
	}

}
