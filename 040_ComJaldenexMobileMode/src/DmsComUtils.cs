using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Com.Jaldenex.WorkSite.DmsCOM;
using log4net;

namespace Com.Jaldenex.MobileMode.OffSite
{
    /// <summary>
    /// Calls into the online DMS sync API (DmsCOM) for the sync engine: every call is logged by name, a server failure
    /// (COMException) becomes a false result (or is offered to the caller's handler first), and the API's lists become
    /// plain enumerables.
    /// </summary>
    internal static class DmsComUtils
    {
        /// <summary>The API's lists as enumerables; a missing list is empty.</summary>
        internal static IEnumerable<T> ToEnum<T>(this INRList<T> list)
        {
            return list ?? Enumerable.Empty<T>();
        }

        /// <summary>Runs a call whose results come back through out parameters; false when it failed.</summary>
        internal static bool Call(ILog log, string name, Action call)
        {
            return CallWithResult(log, name, call, null);
        }

        /// <summary>
        /// Runs the call; a COMException goes to <paramref name="handler"/>, whose answer (true = acceptable) becomes the
        /// result. Without a handler a failure gives false.
        /// </summary>
        internal static bool CallWithResult(ILog log, string name, Action call, Func<COMException, bool> handler)
        {
            object ignored = null;
            return CallWithResult(log, name, ref ignored, () => { call(); return null; }, handler);
        }

        internal static bool CallWithResult<T>(ILog log, string name, ref T result, Func<T> call)
        {
            return CallWithResult(log, name, ref result, call, null);
        }

        /// <summary>
        /// Stores what the call returns in <paramref name="result"/>; true when it returned. On a COMException the result
        /// is left as it was and <paramref name="handler"/> (if any) decides the answer; other failures give false.
        /// </summary>
        internal static bool CallWithResult<T>(ILog log, string name, ref T result, Func<T> call, Func<COMException, bool> handler)
        {
            if (log.IsDebugEnabled) log.Debug("DMS call " + name);
            try
            {
                result = call();
                return true;
            }
            catch (COMException e)
            {
                if (handler != null && handler(e))
                {
                    if (log.IsDebugEnabled) log.Debug("DMS call " + name + " returned 0x" + e.ErrorCode.ToString("X8") + " (accepted)");
                    return true;
                }
                log.Error("DMS call " + name + " failed: 0x" + e.ErrorCode.ToString("X8") + " " + e.Message);
                return false;
            }
            catch (Exception e)
            {
                log.Error("DMS call " + name + " failed: " + e);
                return false;
            }
        }

        /// <summary>
        /// For calls whose results come back through out parameters, with the status kept as a number:
        /// <paramref name="result"/> is 0 when the call returned, the error code when it threw.
        /// </summary>
        internal static bool CallWithResult(ILog log, string name, ref long result, Action call)
        {
            long value = 0;
            bool ok = CallWithResult(log, name, call, e =>
            {
                value = e.ErrorCode;
                return false;
            });
            result = value;
            return ok;
        }

        /// <summary>
        /// For the calls that return a status number (0 = done): <paramref name="result"/> gets the number, or the
        /// error code when the call throws.
        /// </summary>
        internal static bool CallWithLongResult(ILog log, string name, ref long result, Func<int> call)
        {
            long value = 0;
            bool ok = CallWithResult(log, name, ref value, () => (long)call(), e =>
            {
                value = e.ErrorCode;
                return false;
            });
            result = value;
            return ok && value == 0;
        }

        /// <summary>
        /// The checkout record of a checked-out document, from the server; null when the profile is not checked out
        /// or the server has no record (or does not let this user see it).
        /// </summary>
        internal static NRCheckout2 ResolveCheckout(Connection dms, ILog log, string database, NRProfileEx full)
        {
            if (full == null || full.GetByID(NRProfileExValue.NRWSATTR_IS_CHECKED_OUT) != "Y")
                return null;
            NRCheckout2 checkout = null;
            string number = full.GetByID(NRProfileExValue.NRWSATTR_DOCNUM);
            string version = full.GetByID(NRProfileExValue.NRWSATTR_DOCVERSION);
            CallWithResult(log, "GetCheckoutInfo", () => dms.Dms.GetCheckoutInfo(database, number, version, out checkout),
                e => e.ErrorCode == DmsClass.ErrorNotFound);
            return checkout;
        }

        /// <summary>
        /// The checkout columns of a document's profile (checkout date, due date, original path, comment), read again
        /// from the server; the profile given is used when the server cannot be asked.
        /// </summary>
        internal static NRProfileEx GetProfileCheckoutParts(Connection dms, ILog log, string database, NRProfileEx full)
        {
            ProfileColumnSelections selections = new ProfileColumnSelectionsClass();
            selections.SetAllTrue();
            NRProfileEx parts = null;
            string number = full.GetByID(NRProfileExValue.NRWSATTR_DOCNUM);
            string version = full.GetByID(NRProfileExValue.NRWSATTR_DOCVERSION);
            if (!CallWithResult(log, "getProfileEx2", ref parts, () => dms.Dms.getProfileEx2(database, number, version, selections)) || parts == null)
                return full;
            return parts;
        }

        /// <summary>One line describing a change event, for the log.</summary>
        internal static string Dump(NRChangeEvent e)
        {
            if (e == null) return "(null)";
            return new StringBuilder()
                .Append(e.objectType).Append(' ').Append(e.ActionType)
                .Append(" id=").Append(e.objectId).Append(',').Append(e.ObjectVersion)
                .Append(" related=").Append(e.RelatedObjectDb).Append(':').Append(e.RelatedObjectID).Append(',').Append(e.RelatedObjectVersion)
                .Append(" tree=").Append(e.TreeID)
                .ToString();
        }
    }
}
