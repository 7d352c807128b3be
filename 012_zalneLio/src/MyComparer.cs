/*
 * Orders Hashtable rows for non-generic sorting, first by a rank looked up from the lowercased
 * value under the user key, then newest date first. Null entries sort after all non-null ones.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace zalneLio
{
    class MyComparer: IComparer
    {
        string user;
        string date;
        Dictionary<string, int> dict;

        public MyComparer(string user_, string date_, Dictionary<string, int>dict_)
        {
            user = user_;
            date = date_;
            dict = dict_;
        }

        public int Compare(Object x,Object y)
        {
            if ( x == null && y == null)
            {
                return 0;
            }else if ((x == null) && (y != null))
            {
                return 1;
            }else if ((x != null) && (y == null))
            {
                return -1;
            }
            else
            {
                // Both lowercased values must already be keys in dict, or the dictionary indexer
                // throws.
                string tx = ((Hashtable)x)[user].ToString().ToLower();
                string ty = ((Hashtable)y)[user].ToString().ToLower();
                if (dict[tx] > dict[ty])
                {
                    return 1;
                }else if (dict[tx] < dict[ty])
                {
                    return -1;
                }else
                {
                    DateTime t1 = Convert.ToDateTime(((Hashtable)x)[date].ToString());
                    DateTime t2 = Convert.ToDateTime(((Hashtable)y)[date].ToString());

                    // The arguments are swapped so that a row with the later timestamp sorts
                    // before an earlier one when ranks tie.
                    return DateTime.Compare(t2, t1);
                }
            }

        }
    }
}
