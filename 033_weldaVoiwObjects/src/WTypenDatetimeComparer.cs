using System;
using System.Collections;
using System.Globalization;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Comparer, which compares last edit date/times
    /// </summary>
    public class WTypenDatetimeComparer : IComparer
    {
        /// <summary>
        /// Sorts newest first: folders and documents alike are compared with y before x.
        /// </summary>
        private Comparer _comparer = new Comparer(CultureInfo.CurrentCulture);

        #region IComparer Members

        /// <summary>
        /// Helper function sorts IWDocument and IWFolder objects by last modify date and time.
        /// </summary>
        /// <param name="x">Object 1, either IWDocument or IWFolder</param>
        /// <param name="y">Object 2, either IWDocument or IWFolder</param>
        /// <returns>0 if objects are equal, -1 if x earlier then y and 1 if x later then y</returns>
        public int Compare(Object x, Object y)
        {
            IWDocument doc1 = x as IWDocument;
            IWDocument doc2 = y as IWDocument;
            // Two objects that are neither documents nor both folders compare equal.
            if (doc1 == null && doc2 == null) // If both objects are folder objects
            {
                IWFolder object1 = x as IWFolder;
                IWFolder object2 = y as IWFolder;
                if (object1 != null && object2 != null)
                {
                    // Folder types are compared in descending order, ignoring case, before any
                    // date is looked at.
                    int type_comparison = String.Compare(object2.Folder_Type, object1.Folder_Type, true); // Compare types of objects
                    if (type_comparison != 0) // Types are not the same
                        return type_comparison; // Return result of objects comparison

                    System.DateTime dt1;
                    System.DateTime dt2;
                    IWWorkspace ws1 = object1 as IWWorkspace;
                    IWWorkspace ws2 = object2 as IWWorkspace;
                    // The activity date is used only when both are workspaces with a set date;
                    // otherwise edit dates, then names ascending, act as tie-breakers.
                    if (ws1 != null && ws2 != null && ws1.ActivityDate != DateTime.MinValue &&
                        ws2.ActivityDate != DateTime.MinValue)
                    {
                        // Convert time to GMT
                        dt1 = ws1.ActivityDate.ToUniversalTime();
                        dt2 = ws2.ActivityDate.ToUniversalTime();
                        return _comparer.Compare(dt2, dt1);
                    }
                    else if (object1.EditDate != DateTime.MinValue && object2.EditDate != DateTime.MinValue)
                    {
                        dt1 = object1.EditDate.ToUniversalTime();
                        dt2 = object2.EditDate.ToUniversalTime();
                        return _comparer.Compare(dt2, dt1);
                    }
                    return String.Compare(object1.Name, object2.Name, true);
                }
                return 0;
            }

            // A non-document sorts before any document.
            if (doc1 == null) // Object 2 is an IWDocument, x is not - x comes first
            {
                return (-1);
            }

            if (doc2 == null)
            {
                return 1;
            }

            // If both objects have a checkout date, order the checked out objects by checkout date,
            // with the most recently checked out document first.
            if (doc1.IsCheckedOut && doc2.IsCheckedOut && doc1.checkout_date != DateTime.MinValue &&
                doc2.checkout_date != DateTime.MinValue)
            {
                DateTime dt1 = doc1.checkout_date.ToUniversalTime();
                DateTime dt2 = doc2.checkout_date.ToUniversalTime();
                return _comparer.Compare(dt2, dt1);
            }

            // Unset dates are compared as they are here, so documents with no edit date sort last.
            DateTime dtEdit1 = doc1.EditDate.ToUniversalTime();
            DateTime dtEdit2 = doc2.EditDate.ToUniversalTime();
            return _comparer.Compare(dtEdit2, dtEdit1); // Compare edit date/time
        }

        #endregion
    }
}
