// Stand-in for the DMS portable-session type library (iPortable): a session of local portable databases, each with
// its attribute definitions and forms. Databases come into being when first asked for by name and start empty
// (no portable database files exist on this machine); what is added to them is kept for the session's life.
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.weldaVo;

namespace iPortable
{
    public enum FormType
    {
        zeroForm = 0,
        dcForm = 1,
        menuForm = 2,
        EditForm = 3,
        MainForm = 4
    }

    public interface INRTAttributeDefinition
    {
        imProfileAttributeID AttrID { get; }
        string Caption { get; }
        string FieldName { get; }
        imAttributeType Type { get; }
        int Size { get; }
    }

    public interface INRTAttributeDefinitions : IEnumerable
    {
        int Count { get; }
        void Add(INRTAttributeDefinition definition);
    }

    /// <summary>The controls of a form; each item is a DMS control (INRTControl / IManControl).</summary>
    public interface INRTControls : IEnumerable
    {
        int Count { get; }
        void Add(INRTControl control);
    }

    public interface INRTForm
    {
        FormType Type { get; }
        int FormID { get; }
        string Caption { get; }
        int X { get; }
        int Y { get; }
        int Height { get; }
        int Width { get; }
        INRTControls Controls { get; }
    }

    public interface INRTForms : IEnumerable
    {
        int Count { get; }
        void Add(INRTForm form);
    }

    public interface INRTDatabase
    {
        string Name { get; }
        INRTAttributeDefinitions AttributeDefinitions { get; }
        INRTForms Forms { get; }
    }

    public interface INRTDatabases : IEnumerable
    {
        int Count { get; }
        /// <summary>The portable database of that name (case-insensitive), made empty on first use.</summary>
        INRTDatabase Item(object Index);
    }

    public interface INRTSession
    {
        INRTDatabases Databases { get; }
    }

    public interface NRTPortableSession : INRTSession
    {
    }

    public class NRTPortableSessionClass : NRTPortableSession
    {
        readonly PortableDatabases m_Databases = new PortableDatabases();

        public INRTDatabases Databases
        {
            get { return m_Databases; }
        }
    }

    class PortableList<T> : IEnumerable
    {
        protected readonly List<T> m_Items = new List<T>();
        public int Count { get { lock (m_Items) return m_Items.Count; } }
        public IEnumerator GetEnumerator() { lock (m_Items) return m_Items.ToArray().GetEnumerator(); }
        protected void AddItem(T item) { lock (m_Items) m_Items.Add(item); }
    }

    class PortableAttributeDefinitions : PortableList<INRTAttributeDefinition>, INRTAttributeDefinitions
    {
        public void Add(INRTAttributeDefinition definition) { AddItem(definition); }
    }

    class PortableForms : PortableList<INRTForm>, INRTForms
    {
        public void Add(INRTForm form) { AddItem(form); }
    }

    class PortableControls : PortableList<INRTControl>, INRTControls
    {
        public void Add(INRTControl control) { AddItem(control); }
    }

    class PortableDatabase : INRTDatabase
    {
        public PortableDatabase(string name) { Name = name; }
        public string Name { get; }
        public INRTAttributeDefinitions AttributeDefinitions { get; } = new PortableAttributeDefinitions();
        public INRTForms Forms { get; } = new PortableForms();
    }

    class PortableDatabases : INRTDatabases
    {
        readonly Dictionary<string, PortableDatabase> m_ByName = new Dictionary<string, PortableDatabase>(StringComparer.OrdinalIgnoreCase);
        readonly List<PortableDatabase> m_InOrder = new List<PortableDatabase>();

        public int Count { get { lock (m_ByName) return m_InOrder.Count; } }

        public INRTDatabase Item(object Index)
        {
            lock (m_ByName)
            {
                if (Index is int)
                {
                    return m_InOrder[(int)Index - 1];
                }
                string name = Convert.ToString(Index);
                PortableDatabase db;
                if (!m_ByName.TryGetValue(name, out db))
                {
                    db = new PortableDatabase(name);
                    m_ByName.Add(name, db);
                    m_InOrder.Add(db);
                }
                return db;
            }
        }

        public IEnumerator GetEnumerator()
        {
            lock (m_ByName) return m_InOrder.ToArray().GetEnumerator();
        }
    }
}
