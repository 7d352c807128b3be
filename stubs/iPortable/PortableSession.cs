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

    /// <summary>Profile columns of a portable document (the values of the DMS attribute ids).</summary>
    public enum AttributeID
    {
        COL_INDEX = (int)imProfileAttributeID.imProfileLocalPath
    }

    /// <summary>A document of the portable session: a local file with its profile.</summary>
    public interface INRTDocument
    {
        void SetAttributeValueByID(AttributeID id, object value);
        void UpdateProfile(ref object ErrMsg);
        string Description { get; }
        int Number { get; }
        int Version { get; }
        string FullName { get; }
    }

    public interface ICustomDocument
    {
        bool IsEchoDocument { get; }
        string DocumentNumber { get; }
        string NewDocumentLocation { get; }
    }

    /// <summary>A portable document kept in memory: its attribute values and the file it stands for.</summary>
    public class CustomDocument : INRTDocument, ICustomDocument
    {
        readonly Dictionary<AttributeID, object> m_Values = new Dictionary<AttributeID, object>();

        public CustomDocument(string fullName, int number, int version, string description)
        {
            FullName = fullName;
            Number = number;
            Version = version;
            Description = description;
        }

        public void SetAttributeValueByID(AttributeID id, object value)
        {
            m_Values[id] = value;
            if (id == AttributeID.COL_INDEX && value != null) FullName = value.ToString();
        }

        /// <summary>Nothing to send: the profile lives with the session. ErrMsg stays empty.</summary>
        public void UpdateProfile(ref object ErrMsg)
        {
            ErrMsg = "";
        }

        public string Description { get; }
        public int Number { get; }
        public int Version { get; }
        public string FullName { get; private set; }
        public bool IsEchoDocument { get; set; }
        public string DocumentNumber { get { return Number.ToString(); } }
        public string NewDocumentLocation { get { return FullName; } }
    }

    /// <summary>Finds the portable document a local file belongs to.</summary>
    public interface INRTIntegrationControl
    {
        object GetDocumentByPath(string path);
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

    public interface NRTDatabase : INRTDatabase
    {
    }

    public interface INRTSession
    {
        INRTDatabases Databases { get; }
        /// <summary>The first portable database, or null when there is none.</summary>
        object PreferredDatabase { get; }
    }

    public interface NRTPortableSession : INRTSession
    {
        string UserID { get; }
    }

    /// <summary>
    /// The portable session of this machine's user. Its documents are those registered with it (AddDocument); a file
    /// no portable document stands for gives null.
    /// </summary>
    public class NRTPortableSessionClass : NRTPortableSession, INRTIntegrationControl
    {
        readonly PortableDatabases m_Databases = new PortableDatabases();
        readonly Dictionary<string, CustomDocument> m_Documents = new Dictionary<string, CustomDocument>(StringComparer.OrdinalIgnoreCase);

        public INRTDatabases Databases
        {
            get { return m_Databases; }
        }

        public object PreferredDatabase
        {
            get { return m_Databases.Count > 0 ? m_Databases.Item(1) : null; }
        }

        public string UserID
        {
            get { return Environment.UserName; }
        }

        public object GetDocumentByPath(string path)
        {
            lock (m_Documents)
            {
                CustomDocument d;
                return m_Documents.TryGetValue(path, out d) ? d : null;
            }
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

    class PortableDatabase : NRTDatabase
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
