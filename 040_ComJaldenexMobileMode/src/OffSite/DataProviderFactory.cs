/*
 * Holds descriptive values for one data provider in five independently settable auto-properties,
 * with no behavior, validation or defaults beyond the language's own.
 */
using System;
using System.ServiceProcess;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite.Tasks;
using Com.Jaldenex.MobileMode.Registry_Settings;
using Com.Jaldenex.MobileMode.SyncTreeUtils;
using Com.Jaldenex.MobileMode.Utilities;
using log4net;

namespace Com.Jaldenex.MobileMode.OffSite
{
   public class DataProviderFactory
   {
      public String Name { get; set; }
      public String Invariant { get; set; }
      public String Description { get; set; }
      public String Type { get; set; }
      /// <summary>
      /// Defaults to false and null strings until a caller assigns them.
      /// </summary>
      public bool Exits { get; set; }
   }
}
