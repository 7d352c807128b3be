// Stand-in for the DMS client's extended-profile library (IManExProfile), which the interop part
// 016 declares only in part: the profile fields of 016's IExProfile interface, and ExProfileClass
// itself as a managed class (its DateTime members cannot cross Mono's COM marshalling).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.Worksite.IManExProfile
{
    /// <summary>The profile fields callers read from a file's extended profile.</summary>
    public partial interface IExProfile
    {
        string DocId { [DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        string Db { [DispId(10)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        string Name { [DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        string Description { [DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        System.DateTime EditDate { [DispId(6)] get; }
        System.DateTime EditTime { [DispId(7)] get; }
        string Type { [DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(8)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        string File { [DispId(9)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(9)] [param: MarshalAs(UnmanagedType.BStr)] set; }
    }

    [ComImport, Guid("525C0273-1A26-5434-90B9-408A91317B3A"), CoClass(typeof(ExProfileClass))]
    public interface ExProfile : IExProfile
    {
    }

    /// <summary>
    /// The profile the client keeps beside a local copy of a DMS document: "name.prf" next to
    /// "name.ext", an INI text ([group] name=value). The document's own fields are in the group
    /// DOCPROF (DOCID, DB, NUM, VER, FILE, NAME, DESCRIPTION, EDITDATE, TYPE), where callers also
    /// read them with GetAdditionalProp; other properties in the group the caller names
    /// (ADDITIONAL when none).
    /// </summary>
    [Guid("AB2CB4B5-DC63-5B76-8B32-91B432489280"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ExProfileClass : IExProfile, ExProfile
    {
        public const string ProfileGroup = "DOCPROF";
        public const string AdditionalGroup = "ADDITIONAL";

        private readonly Dictionary<string, Dictionary<string, string>> _groups = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        private string _prf;

        private static string PrfPath(string fileName)
        {
            return Path.ChangeExtension(fileName, ".prf");
        }

        public bool ProfileExists(string fileName)
        {
            return !string.IsNullOrEmpty(fileName) && System.IO.File.Exists(PrfPath(fileName));
        }

        public void LoadFromFile(string fileName, object bCreateProfile)
        {
            _groups.Clear();
            _prf = PrfPath(fileName);
            // A file without a profile gives an empty one (its DocId ""), which Save then writes.
            if (!System.IO.File.Exists(_prf))
                return;
            Dictionary<string, string> group = null;
            foreach (string line in System.IO.File.ReadAllLines(_prf))
            {
                string text = line.Trim();
                if (text.StartsWith("[") && text.EndsWith("]"))
                    group = Group(text.Substring(1, text.Length - 2));
                else if (group != null && text.IndexOf('=') > 0)
                    group[text.Substring(0, text.IndexOf('='))] = text.Substring(text.IndexOf('=') + 1);
            }
        }

        /// <summary>With no profile file loaded or named yet, the profile is the one beside the document's checkout path.</summary>
        public void LoadProfile(IManDocument pDoc, int loadMode)
        {
            if (_prf == null && !string.IsNullOrEmpty(pDoc.CheckoutPath))
                _prf = PrfPath(pDoc.CheckoutPath);
            Dictionary<string, string> profile = Group(ProfileGroup);
            profile["DOCID"] = pDoc.ObjectID;
            profile["DB"] = pDoc.Database.Name;
            profile["NUM"] = pDoc.Number.ToString(CultureInfo.InvariantCulture);
            profile["VER"] = pDoc.Version.ToString(CultureInfo.InvariantCulture);
            if (_prf != null)
                profile["FILE"] = Path.ChangeExtension(_prf, pDoc.Extension);
            profile["NAME"] = pDoc.Name ?? "";
            profile["DESCRIPTION"] = pDoc.Description ?? "";
            profile["EDITDATE"] = pDoc.EditDate.ToString("o", CultureInfo.InvariantCulture);
            profile["TYPE"] = pDoc.Extension ?? "";
        }

        public void Save(object bEcho)
        {
            if (_prf == null)
                throw new InvalidOperationException("No profile file was loaded or named.");
            var text = new StringBuilder();
            foreach (KeyValuePair<string, Dictionary<string, string>> group in _groups)
            {
                text.Append('[').Append(group.Key).AppendLine("]");
                foreach (KeyValuePair<string, string> value in group.Value)
                    text.Append(value.Key).Append('=').AppendLine(value.Value);
            }
            System.IO.File.WriteAllText(_prf, text.ToString());
        }

        public void SetAdditionalProp(string propName, object propVal, object grpName)
        {
            Group(GroupName(grpName))[propName] = propVal is DateTime
                ? ((DateTime)propVal).ToString("o", CultureInfo.InvariantCulture)
                : Convert.ToString(propVal, CultureInfo.InvariantCulture);
        }

        /// <summary>Leaves propVal as it is when the profile has no such property; else converts to propVal's type.</summary>
        public void GetAdditionalProp(string propName, ref object propVal, object grpName)
        {
            string text;
            if (!Group(GroupName(grpName)).TryGetValue(propName, out text))
                return;
            if (propVal is DateTime)
                propVal = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            else if (propVal != null && !(propVal is string))
                propVal = Convert.ChangeType(text, propVal.GetType(), CultureInfo.InvariantCulture);
            else
                propVal = text;
        }

        /// <summary>Unlinks the local file from the DMS: its profile goes.</summary>
        public void Delink(object bForceDelete)
        {
            if (_prf != null && System.IO.File.Exists(_prf))
                System.IO.File.Delete(_prf);
            _groups.Clear();
        }

        public void SetPrfCreationTime(DateTime creationTime)
        {
            System.IO.File.SetCreationTime(_prf, creationTime);
        }

        public string DocId => Field("DOCID");
        public string Db => Field("DB");
        public string Name => Field("NAME");
        public string Description => Field("DESCRIPTION");
        public DateTime EditDate => Field("EDITDATE") == null ? DateTime.MinValue : DateTime.Parse(Field("EDITDATE"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).Date;
        public DateTime EditTime => Field("EDITDATE") == null ? DateTime.MinValue : DateTime.Parse(Field("EDITDATE"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

        public string Type
        {
            get { return Field("TYPE"); }
            set { Group(ProfileGroup)["TYPE"] = value; }
        }

        /// <summary>The profile file; naming another makes Save write there.</summary>
        public string ProfilePath
        {
            get { return _prf; }
            set { _prf = value; }
        }

        /// <summary>The document's file name (DOCPROF FILE); Save writes it to the profile.</summary>
        public string File
        {
            get { return Field("FILE"); }
            set { Group(ProfileGroup)["FILE"] = value; }
        }

        // Members no caller of the project uses.
        public void UpdateDocAttributes(IManDocument pDoc) { throw new NotImplementedException(); }
        public object GetProfileField(imProfileAttributeID AttrID) { throw new NotImplementedException(); }
        public void GetGroupProps(string grpName, out object propNames, out object propValues) { throw new NotImplementedException(); }
        public void CopyExProfile(string bstrDestExProfile) { throw new NotImplementedException(); }
        public void SetPrfLastWriteTime(DateTime lastWriteTime) { throw new NotImplementedException(); }
        public DateTime GetPrfLastWriteTimeUtc() { throw new NotImplementedException(); }
        public DateTime GetPrfCreationTimeUtc() { throw new NotImplementedException(); }
        public DateTime GetPrfLastWriteTime() { throw new NotImplementedException(); }

        /// <summary>The values of a group, in order (empty when there is none).</summary>
        internal List<KeyValuePair<string, string>> Values(string group)
        {
            Dictionary<string, string> values;
            return _groups.TryGetValue(group, out values) ? new List<KeyValuePair<string, string>>(values) : new List<KeyValuePair<string, string>>();
        }

        internal void ReplaceGroup(string group, IEnumerable<KeyValuePair<string, string>> values)
        {
            Dictionary<string, string> fresh = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, string> value in values)
                fresh[value.Key] = value.Value;
            _groups[group] = fresh;
        }

        private Dictionary<string, string> Group(string name)
        {
            Dictionary<string, string> group;
            if (!_groups.TryGetValue(name, out group))
                _groups[name] = group = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            return group;
        }

        private static string GroupName(object grpName)
        {
            string name = grpName as string;
            return string.IsNullOrEmpty(name) ? AdditionalGroup : name;
        }

        private string Field(string name)
        {
            string value;
            return Group(ProfileGroup).TryGetValue(name, out value) ? value : null;
        }
    }
}
