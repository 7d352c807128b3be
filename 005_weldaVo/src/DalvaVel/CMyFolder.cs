/*
 * Wraps a hashtable describing one folder node, copying six of its entries into strings when
 * constructed and exposing them as read-only properties. The table itself stays reachable through
 * the public field.
 */
using System;
using System.Collections;

namespace DalvaVel
{
    public class CMyFolder
    {
        private string m_strWorkspace = null;
        private string m_strMoniker = null;
        private string m_strFolder = null;
        private string m_strClient = null;
        private string m_strMatter = null;
        private string m_strDatabase = null;

        public Hashtable m_htNode = null;

        public CMyFolder(Hashtable htNode)
        {
            try
            {
                // The table is stored before any lookup, so it is kept even when a later lookup
                // fails.
                m_htNode = htNode;
                m_strMoniker = m_htNode[Constants.MONIKER].ToString();
                m_strWorkspace = m_htNode[Constants.WORKSPACE_NAME].ToString();
                m_strFolder = m_htNode[Constants.FOLDER_NAME].ToString();
                m_strDatabase = m_htNode[Constants.DATABSE].ToString();
                m_strClient = m_htNode[Constants.CLIENT].ToString();
                m_strMatter = m_htNode[Constants.MATTER].ToString();
            }
            catch (System.Exception exOuter)
            {
                string szOut = exOuter.Message;
            }
        }
        public string Moniker
        {
            get { return m_strMoniker; }
        }
        public string Workspace
        {
            get { return m_strWorkspace; }
        }
        public string Folder
        {
            get { return m_strFolder; }
        }
        public string Database
        {
            get { return m_strDatabase; }
        }
        public string Client
        {
            get { return m_strClient; }
        }
        public string Matter
        {
            get { return m_strMatter; }
        }
    }
}
