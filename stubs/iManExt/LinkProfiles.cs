// Stand-in for the DMS client's link library (namespace Com.Jaldenex.WorkSite): the links a
// container document (Word, Excel, PowerPoint) has to DMS documents and to local files, kept in
// the container's profile file beside it ("<name>.prf", see ExProfileClass). Managed classes that
// do the work; links are numbered from 1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.IManExProfile;

namespace Com.Jaldenex.WorkSite
{
    /// <summary>Links of a container to DMS documents (docId, the linked file, "always the latest version"), committed or not yet.</summary>
    [ComImport, Guid("B336000B-A236-5D2C-BCAB-775CBD53B7A0"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILinkProfileManager
    {
        bool AddLink(string container, string linkFile, string docId, bool latest);
        bool AddNonweldaVoLink(string container, string linkFile);
        bool AddUncommittedLink(string container, string linkFile, string docId, bool latest);
        bool DeleteAllLinks(string container);
        bool GetLinkCount(string container, out int count);
        bool GetLink(int index, string container, out string docId, out string linkFile, out bool latest);
        bool GetUncommittedLinkCount(string container, out int count);
        bool GetUncommittedLink(int index, string container, out string docId, out string linkFile, out bool latest);
        bool ReplaceLink(string container, int index, string linkFile, string docId, bool latest);
        bool ReplaceUncommittedLink(string container, int index, string linkFile, string docId, bool latest);
        string GetProfileFileName(string file);
    }

    [ComImport, Guid("210EFE02-1B3B-5605-A50B-DF30B55A324D"), CoClass(typeof(LinkProfileManagerClass))]
    public interface LinkProfileManager : ILinkProfileManager
    {
    }

    [Guid("0826A5CD-3F48-5495-920A-E71D7CEEC6BF"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class LinkProfileManagerClass : ILinkProfileManager, LinkProfileManager
    {
        private const string Committed = "SERVERLINKS";
        private const string Uncommitted = "UNCOMMITTEDSERVERLINKS";

        public bool AddLink(string container, string linkFile, string docId, bool latest) => LinkStore.Add(container, Committed, docId ?? "", linkFile, latest);
        public bool AddNonweldaVoLink(string container, string linkFile) => LinkStore.Add(container, Committed, "", linkFile, false);
        public bool AddUncommittedLink(string container, string linkFile, string docId, bool latest) => LinkStore.Add(container, Uncommitted, docId ?? "", linkFile, latest);
        public bool DeleteAllLinks(string container) => LinkStore.Clear(container, Committed) & LinkStore.Clear(container, Uncommitted);
        public bool GetLinkCount(string container, out int count) => LinkStore.Count(container, Committed, out count);
        public bool GetUncommittedLinkCount(string container, out int count) => LinkStore.Count(container, Uncommitted, out count);
        public bool GetLink(int index, string container, out string docId, out string linkFile, out bool latest) => LinkStore.Get(container, Committed, index, out docId, out linkFile, out latest);
        public bool GetUncommittedLink(int index, string container, out string docId, out string linkFile, out bool latest) => LinkStore.Get(container, Uncommitted, index, out docId, out linkFile, out latest);
        public bool ReplaceLink(string container, int index, string linkFile, string docId, bool latest) => LinkStore.Replace(container, Committed, index, docId ?? "", linkFile, latest);
        public bool ReplaceUncommittedLink(string container, int index, string linkFile, string docId, bool latest) => LinkStore.Replace(container, Uncommitted, index, docId ?? "", linkFile, latest);
        public string GetProfileFileName(string file) => LinkStore.ProfileFile(file);
    }

    /// <summary>Links of a container to local files ("prompt before updating").</summary>
    [ComImport, Guid("BFE10842-9878-53C4-BCF1-C9776CD01090"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILocalLinkProfileManager
    {
        bool AddLink(string container, string linkFile, bool prompt);
        bool DeleteAllLinks(string container);
        bool GetLinkCount(string container, out int count);
        bool GetLink(int index, string container, out string linkFile, out bool prompt);
    }

    [ComImport, Guid("9BA087C4-19D9-507A-A264-04C8AB5F41EC"), CoClass(typeof(LocalLinkProfileManagerClass))]
    public interface LocalLinkProfileManager : ILocalLinkProfileManager
    {
    }

    [Guid("93F13358-A56F-5B19-BB4D-49F8E8FA1C0E"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class LocalLinkProfileManagerClass : ILocalLinkProfileManager, LocalLinkProfileManager
    {
        private const string Local = "LOCALFILELINKS";

        public bool AddLink(string container, string linkFile, bool prompt) => LinkStore.Add(container, Local, "", linkFile, prompt);
        public bool DeleteAllLinks(string container) => LinkStore.Clear(container, Local);
        public bool GetLinkCount(string container, out int count) => LinkStore.Count(container, Local, out count);

        public bool GetLink(int index, string container, out string linkFile, out bool prompt)
        {
            string unused;
            return LinkStore.Get(container, Local, index, out unused, out linkFile, out prompt);
        }
    }

    /// <summary>The icon shown for a linked file.</summary>
    [ComImport, Guid("C708BAA9-774C-57FF-B71B-EB6C7B865B86"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILinkHelper
    {
        void GetIconFilePath(string file, out string iconPath, out int iconIndex);
    }

    [ComImport, Guid("CF79E8D5-1C4D-5BA8-BCCA-A224FF6AAE95"), CoClass(typeof(LinkHelperClass))]
    public interface LinkHelper : ILinkHelper
    {
    }

    /// <summary>There are no per-type icon files here: a file's icon is the file's own first icon.</summary>
    [Guid("FF556621-2717-55BA-BFE8-FF49C0AFE31D"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class LinkHelperClass : ILinkHelper, LinkHelper
    {
        public void GetIconFilePath(string file, out string iconPath, out int iconIndex)
        {
            iconPath = file ?? "";
            iconIndex = 0;
        }
    }

    /// <summary>One group of the container's profile holds a list: "1" = docId|latest|file, ...</summary>
    internal static class LinkStore
    {
        public static string ProfileFile(string file) => Path.ChangeExtension(file, ".prf");

        private static ExProfileClass Load(string container)
        {
            var profile = new ExProfileClass();
            profile.LoadFromFile(container, true);
            return profile;
        }

        private static List<string[]> Links(ExProfileClass profile, string group)
        {
            return profile.Values(group)
                .Where(v => v.Key.All(char.IsDigit) && v.Key.Length > 0)
                .OrderBy(v => int.Parse(v.Key, CultureInfo.InvariantCulture))
                .Select(v => v.Value.Split(new[] { '|' }, 3))
                .ToList();
        }

        private static bool Save(ExProfileClass profile, string group, List<string[]> links)
        {
            profile.ReplaceGroup(group, links.Select((l, i) => new KeyValuePair<string, string>((i + 1).ToString(CultureInfo.InvariantCulture), string.Join("|", l))));
            profile.Save(null);
            return true;
        }

        public static bool Add(string container, string group, string docId, string file, bool flag)
        {
            ExProfileClass profile = Load(container);
            List<string[]> links = Links(profile, group);
            links.Add(new[] { docId, flag ? "Y" : "N", file ?? "" });
            return Save(profile, group, links);
        }

        public static bool Replace(string container, string group, int index, string docId, string file, bool flag)
        {
            ExProfileClass profile = Load(container);
            List<string[]> links = Links(profile, group);
            if (index < 1 || index > links.Count)
                return false;
            links[index - 1] = new[] { docId, flag ? "Y" : "N", file ?? "" };
            return Save(profile, group, links);
        }

        public static bool Clear(string container, string group)
        {
            if (!File.Exists(ProfileFile(container)))
                return true;
            return Save(Load(container), group, new List<string[]>());
        }

        public static bool Count(string container, string group, out int count)
        {
            count = File.Exists(ProfileFile(container)) ? Links(Load(container), group).Count : 0;
            return true;
        }

        public static bool Get(string container, string group, int index, out string docId, out string file, out bool flag)
        {
            docId = file = null;
            flag = false;
            if (!File.Exists(ProfileFile(container)))
                return false;
            List<string[]> links = Links(Load(container), group);
            if (index < 1 || index > links.Count)
                return false;
            string[] link = links[index - 1];
            docId = link[0];
            flag = link.Length > 1 && link[1] == "Y";
            file = link.Length > 2 ? link[2] : "";
            return true;
        }
    }
}
