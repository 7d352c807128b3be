// The constructor of ConnectVisio that AddinsFactory.NewConnectVisio calls and neither copy of the class holds.
using System;
using Com.weldaVo.WorkSiteLib;
using Visio = Microsoft.Office.Interop.Visio;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectVisio
    {
        /// <summary>
        /// Keeps the host application and the command manager and routes Visio's document events to the
        /// OnDocument* handlers.
        /// </summary>
        public ConnectVisio(object application, WSCommandManager wsCmdMgr)
        {
            _wsCmdMgr = wsCmdMgr;
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();
            m_visioApp = application as Visio.Application;

            if (m_visioApp != null)
            {
                Visio.EApplication_Event events = (Visio.EApplication_Event)m_visioApp;
                events.DocumentCreated += new Visio.EApplication_DocumentCreatedEventHandler(OnDocumentCreated);
                events.DocumentOpened += new Visio.EApplication_DocumentOpenedEventHandler(OnDocumentOpened);
                events.DocumentChanged += new Visio.EApplication_DocumentChangedEventHandler(OnDocumentChanged);
                events.BeforeDocumentClose += new Visio.EApplication_BeforeDocumentCloseEventHandler(OnBeforeDocumentClose);
            }
        }
    }
}
