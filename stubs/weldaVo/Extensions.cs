// Stand-in for the DMS type library: call forms the project's code uses besides the interface members.
// get_ItemByIndex(i) is the accessor form of ItemByIndex(i).
using System;

namespace Com.Jaldenex.WorkSite.weldaVo
{
    public static class ManCallForms
    {
        public static IManAdditionalProperty get_ItemByIndex(this IManAdditionalProperties list, int index) { return list.ItemByIndex(index); }
        public static IManContent get_ItemByIndex(this IManContents list, int index) { return list.ItemByIndex(index); }
        public static IManDatabase get_ItemByIndex(this IManDatabases list, int index) { return list.ItemByIndex(index); }
        public static IManSession get_ItemByIndex(this IManSessions list, int index) { return list.ItemByIndex(index); }
    }
}

