using System;
using System.Reflection;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>Connects the add-in to a stand-in host application as Office does at startup (OnConnection).</summary>
    static class AddinHost
    {
        public static Com.weldaVo.WorkSiteOfficeAddins.Connect Connect(object application)
        {
            ComActivation.BuiltInCommands.Register();
            var connect = new Com.weldaVo.WorkSiteOfficeAddins.Connect();
            // custom is a one-element array numbered from 1; 1 = started by the user.
            Array custom = Array.CreateInstance(typeof(object), new[] { 1 }, new[] { 1 });
            custom.SetValue(1, 1);
            MethodInfo onConnection = connect.GetType().GetMethod("OnConnection");
            // ext_cm_Startup (1): the add-in's own embedded copy of the Extensibility enum.
            onConnection.Invoke(connect, new object[] { application, Enum.ToObject(onConnection.GetParameters()[1].ParameterType, 1), new Microsoft.Office.Core.COMAddInClass("addin", "addin", connect), custom });
            return connect;
        }

        public static object CommandManager(Com.weldaVo.WorkSiteOfficeAddins.Connect connect)
        {
            return connect.GetType().GetField("_wsCmdMgr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connect);
        }
    }
}
