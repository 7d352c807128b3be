/*
 * Builds the add-in's application helper, command manager, per-application connectors and local
 * open/save objects. Each method picks a debug subclass when LogHelper.IsDebugEnabled is true and
 * the plain class otherwise. The flag is read at call time, so a change to the logging level
 * affects only objects created afterwards. Each creation is wrapped in LogHelper.TraceEnter and
 * TraceExit. The connector methods take a WSCommandManager, such as one from NewWSCommandManager,
 * and hand it to the chosen constructor.
 */
using System;

using Com.weldaVo.WorkSiteLib;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Holds no state; every member is static and internal, so code in this assembly calls it
    /// without an instance.
    /// </summary>
    class AddinsFactory
    {
        /// <summary>
        /// WSCommandManagerDebug is assigned to a WSCommandManager variable, so it must derive from
        /// it; callers see only the base type in either case.
        /// </summary>
        static internal WSCommandManager NewWSCommandManager()
        {
            LogHelper.TraceEnter ();
            WSCommandManager obj = null;
            if (LogHelper.IsDebugEnabled)
            {
                obj = new WSCommandManagerDebug();
            }
            else
            {
                obj = new WSCommandManager();
            }
            // TraceExit is reached only on a normal return; if a constructor throws, the exception
            // propagates without an exit trace.
            LogHelper.TraceExit ();
            return obj;
        }

        /// <summary>
        /// The application object is passed unchanged to whichever constructor runs, so both
        /// variants wrap the same host object.
        /// </summary>
        static internal ApplicationHelper NewApplicationHealper(Object application)
        {
            LogHelper.TraceEnter();
            ApplicationHelper obj = null;
            if (LogHelper.IsDebugEnabled)
            {
                obj = new ApplicationHelperDebug(application);
            }
            else
            {
                obj = new ApplicationHelper(application);
            }
            LogHelper.TraceExit();
            return obj;
        }

        static internal ConnectWord NewConnectWord(WSCommandManager cmdMgr)
        {
            LogHelper.TraceEnter();
            ConnectWord obj = null;
            if (LogHelper.IsDebugEnabled)
            {
                obj = new ConnectWordDebug(cmdMgr);
            }
            else
            {
                obj = new ConnectWord(cmdMgr);
            }
            LogHelper.TraceExit();
            return obj;
        }

        static internal ConnectExcel NewConnectExcel(WSCommandManager cmdMgr)
        {
            LogHelper.TraceEnter();
            ConnectExcel obj = null;
            if (LogHelper.IsDebugEnabled)
            {
                obj = new ConnectExcelDebug(cmdMgr);
            }
            else
            {
                obj = new ConnectExcel(cmdMgr);
            }
            LogHelper.TraceExit();
            return obj;

        }

        static internal ConnectPowerPoint NewConnectPowerPoint(WSCommandManager cmdMgr)
        {
            LogHelper.TraceEnter();
            ConnectPowerPoint obj = null;
            if (LogHelper.IsDebugEnabled)
            {
                obj = new ConnectPowerPointDebug(cmdMgr);
            }
            else
            {
                obj = new ConnectPowerPoint(cmdMgr);
            }
            LogHelper.TraceExit();
            return obj;            
        }


        /// <summary>
        /// Unlike the Word, Excel and PowerPoint connectors, the Visio one also receives the host
        /// application object along with the command manager.
        /// </summary>
        static internal ConnectVisio NewConnectVisio(Object  application, WSCommandManager cmdMgr)
        {
            LogHelper.TraceEnter();
            ConnectVisio obj = null;
            if (LogHelper.IsDebugEnabled)
            {
                obj = new ConnectVisioDebug(application, cmdMgr);
            }
            else
            {
                obj = new ConnectVisio(application, cmdMgr);
            }
            LogHelper.TraceExit();
            return obj;
        }

        /// <summary>
        /// Neither the open nor the save factory takes arguments, so the variant depends only on
        /// the debug flag.
        /// </summary>
        static internal WSLocalOpen NewWSLocalOpen()
        {
            LogHelper.TraceEnter ();
            WSLocalOpen wslocaopen = null;
            if (LogHelper.IsDebugEnabled)
            {
                wslocaopen = new WSLocalOpenDebug();
            }
            else
            {
                wslocaopen = new WSLocalOpen ();
            }
            LogHelper.TraceExit ();
            return wslocaopen;
        }
        static internal WSLocalSave NewWSLocalSave()
        {
            LogHelper.TraceEnter();
            WSLocalSave wslocalsave = null;
            if (LogHelper.IsDebugEnabled)
            {
                wslocalsave = new WSLocalSaveDebug();
            }
            else
            {
                wslocalsave = new WSLocalSave();
            }
            LogHelper.TraceExit();
            return wslocalsave;
        }

    }
}
