/*
 * Builds "iwl:" link strings that point to a document or folder by server, library and number, and
 * can start a process from them. A link comes from a constructor or from a static From* factory.
 * The factories return null for null or blank input, while the constructors leave Value null. The
 * Append* methods then add query pairs in place and return the same instance, so calls can be
 * chained. Start and FromIWL both check the "iwl:" prefix through IsIWL before they use the
 * string.
 */
using System;

using weldaVo.IWInterfaces;
using weldaVo.Utilities;

namespace weldaVo.iwObjects
{
    public class IWLink
    {
        /// <summary>
        /// Each read returns a new link, iwl:dms=dummy&amp;lib=dummy&amp;doc=dummy!1.1, so changes
        /// made through Append* calls on one read never reach the next.
        /// </summary>
        public static IWLink Dummy
        {
            get
            {
                return new IWLink("dummy", "dummy", 1, 1);
            }
        }

        /// <summary>
        /// Holds the whole link text and stays null when a constructor rejects its input; appending
        /// to a null Value gives just the appended pair, because C# concatenation treats null as
        /// empty.
        /// </summary>
        private string Value { get; set; }

        /// <summary>
        /// Used by FromFolderProfile, which sets Value itself.
        /// </summary>
        protected IWLink()
        {

        }

        /// <summary>
        /// Keeps the string only when it starts with iwl: in any letter case; otherwise Value stays
        /// null.
        /// </summary>
        public IWLink(string iwl)
        {
            if (IsIWL(iwl))
                this.Value = iwl;
        }

        public IWLink(string server, string database, int docNum, int docVer)
        {
            if (!string.IsNullOrWhiteSpace(server) && !string.IsNullOrWhiteSpace(database))
            {
                // The library name fills both lib= and the part before "!"; for example server S,
                // library DB, document 12 and version 3 give iwl:dms=S&lib=DB&doc=DB!12.3.
                this.Value = string.Format("iwl:dms={0}&lib={1}&doc={2}!{3}.{4}", server, database, database, docNum, docVer);
            }
        }

        public IWLink(IWDocument wdoc)
        {
            if (wdoc != null)
            {
                // Takes the server's display name and the document ID as they are, with no version
                // part.
                this.Value = "iwl:dms=" + wdoc.Server.Display_name + "&lib=" + wdoc.Database
                    + "&doc=" + wdoc.ID;
            }
        }

        public IWLink(IWFolder wfolder)
        {
            if (wfolder != null)
            {
                this.Value = "iwl:dms=" + wfolder.Server.Display_name + "&lib=" + wfolder.Database
                    + "&folder=" + wfolder.ID;
            }
        }

        /// <summary>
        /// Null or blank verbs, such as an unset value in place of a Verbs constant, are skipped.
        /// </summary>
        public IWLink AppendVerb(string s)
        {
            if (!string.IsNullOrWhiteSpace(s))
            {
                this.Value = this.Value + "&verb=" + s;
            }
            return this;
        }

        /// <summary>
        /// Unlike the other Append methods, this one always adds the pair, even when it is called
        /// twice.
        /// </summary>
        public IWLink AppendLatestVersion()
        {
            this.Value = this.Value + "&latest=1";
            return this;
        }

        public IWLink AppendParam(string s)
        {
            if (!string.IsNullOrWhiteSpace(s))
            {
                this.Value = this.Value + "&param=" + s;
            }
            return this;
        }

        public IWLink AppendCommand(string s)
        {
            if (!string.IsNullOrWhiteSpace(s))
            {
                this.Value = this.Value + "&command=" + s;
            }
            return this;
        }
        /// <summary>
        /// Adds its text under the same &amp;command= key that AppendCommand uses.
        /// </summary>
        public IWLink AppendSuffix(string s)
        {
            if (!string.IsNullOrWhiteSpace(s))
            {
                this.Value = this.Value + "&command=" + s;
            }
            return this;
        }
        /// <summary>
        /// Returns null without starting anything when Value is null or lacks the iwl: prefix, for
        /// example after a rejected constructor argument; otherwise the whole link string goes to
        /// IWorkProcess.Start.
        /// </summary>
        public IfIWorkProcess Start()
        {
            if (!IsIWL(this.Value))
                return null;
            return IWorkProcess.Start(this.Value);
        }


        public override string ToString()
        {
            return this.Value;
        }

        static public bool IsIWL(string s)
        {
            return (!string.IsNullOrEmpty(s) && s.StartsWith("iwl:", StringComparison.OrdinalIgnoreCase));

        }

        static public IWLink FromDocument(IWDocument wdoc)
        {
            if (wdoc != null)
                return new IWLink(wdoc);

            return null;
        }

        static public IWLink FromFolder(IWFolder wfolder)

        {
            if (wfolder != null)
                return new IWLink(wfolder);

            return null;

        }

        static public IWLink FromDocumentProfile(string server, string database, int docNum, int docVer)
        {
            if (!string.IsNullOrWhiteSpace(server) && !string.IsNullOrWhiteSpace(database))
            {
                return new IWLink(server, database, docNum, docVer);
            }
            return null;

        }
        static public IWLink FromFolderProfile(string server, string database, int folderNum)
        {
            if (!string.IsNullOrWhiteSpace(server) && !string.IsNullOrWhiteSpace(database))
            {
                IWLink iwLink = new IWLink();
                // Uses the same library-repeating pattern as document links, so server S, library
                // DB and folder 7 give iwl:dms=S&lib=DB&folder=DB!7.
                iwLink.Value = string.Format("iwl:dms={0}&lib={1}&folder={2}!{3}", server, database, database, folderNum);
                return iwLink;
            }

            return null;
        }

        /// <summary>
        /// Returns null for strings without the iwl: prefix, where the string constructor would
        /// give a link with a null Value.
        /// </summary>
        static public IWLink FromIWL(string iwl)
        {
            if (!IsIWL(iwl))
                return null;
            return new IWLink(iwl);
        }


        /// <summary>
        /// Command names meant for AppendVerb.
        /// </summary>
        public class Verbs
        {
            public const string CHECKIN = "WFileCheckinCmd";
            public const string OPEN = "WShellFileOpenCmd";
            public const string UNLOCK = "WUnlockCmd";
        }
    }
}
