/*
 * Tracks an Int64 cost per untyped document object. UpdateCost takes a tick count and returns an
 * Int64, Remove drops a document, and CostTick is raised as an event.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("A3ECABB7-DBAC-45E6-A805-461310B00E5A")]
    public interface IWCostRecovery
    {
        bool Remove(object document);
        Int64 GetCost(object document);
        Int64 UpdateCost(object document, Int64 ticks);
        event EventHandler CostTick;
    }
}
