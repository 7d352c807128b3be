using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// The check-in disposition choice of the add-in's command manager (WSCommandManager.GetDocumentSaveAsOption /
    /// GetDocumentReplaceOriginalOption), with the add-in connected to the Word stand-in as Office connects it: the
    /// check-in object is handed the Save As types of the document (chosen by its extension) and its answer is the
    /// disposition; replacing the original needs no answer.
    /// </summary>
    public class CheckinDispositionTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", Guid.NewGuid().ToString("N"));
        readonly object commandManager;
        readonly Word.ApplicationClass word;

        public CheckinDispositionTests()
        {
            Directory.CreateDirectory(dir);
            word = new Word.ApplicationClass();
            commandManager = AddinHost.CommandManager(AddinHost.Connect(word));
        }

        public void Dispose()
        {
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        WSFile OpenDocument(string name)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, "memo");
            object fileName = path;
            word.Documents.Open(ref fileName);
            return new WSFile { FullName = path };
        }

        EnumCheckinDisposition Call(string method, WSFile file, CheckinDialog dialog, ref int index)
        {
            IWSCheckinDocument checkin = dialog.Object;
            MethodInfo m = commandManager.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            object[] args = m.GetParameters().Length == 4 ? new object[] { file, checkin, index, false } : new object[] { file, checkin };
            var result = (EnumCheckinDisposition)m.Invoke(commandManager, args);
            if (args.Length == 4)
                index = (int)args[2];
            return result;
        }

        [Fact]
        public void SaveAsOption_IsTheCheckinDialogsAnswer_WithTheDocumentsOwnSaveAsType()
        {
            WSFile file = OpenDocument("memo.doc");
            var dialog = new CheckinDialog(EnumCheckinDisposition.wsCheckinNewVersion);
            int index = -1;

            EnumCheckinDisposition result = Call("GetDocumentSaveAsOption", file, dialog, ref index);

            Assert.Equal(EnumCheckinDisposition.wsCheckinNewVersion, result);
            // Word 97-2003 document is the third Save As type; the dialog was asked with it and unknown as the start.
            Assert.Equal(2, dialog.Values["NativeSaveAsTypeIndex"]);
            Assert.Equal("doc", ((string[])dialog.Values["NativeSaveAsTypeExtensions"])[2]);
            Assert.Equal(EnumCheckinDisposition.E_CHECKIN_UNKNOWN, dialog.Values["FileSaveDisposition"]);
            Assert.Equal(2, index);
        }

        [Fact]
        public void ReplaceOriginal_NeedsNoAnswer_AndAFileWithoutNameGetsNoDisposition()
        {
            WSFile file = OpenDocument("letter.docx");
            var dialog = new CheckinDialog(EnumCheckinDisposition.wsCheckinNewVersion);
            int unused = 0;

            Assert.Equal(EnumCheckinDisposition.E_CHECKIN_SAVEAS_REPLACE_EXISTING, Call("GetDocumentReplaceOriginalOption", file, dialog, ref unused));
            Assert.Equal(0, dialog.Values["NativeSaveAsTypeIndex"]);
            Assert.False(dialog.Asked);

            Assert.Equal(EnumCheckinDisposition.E_CHECKIN_UNKNOWN, Call("GetDocumentSaveAsOption", new WSFile(), new CheckinDialog(EnumCheckinDisposition.wsCheckinNewVersion), ref unused));
        }

        /// <summary>
        /// Stands in for the check-in command the configuration names (part 050's CheckinWSDocument): keeps what the
        /// add-in sets and answers the Save As question with the disposition it was given.
        /// </summary>
        sealed class CheckinDialog : RealProxy
        {
            readonly EnumCheckinDisposition answer;
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public bool Asked;

            public CheckinDialog(EnumCheckinDisposition answer) : base(typeof(IWSCheckinDocument2)) { this.answer = answer; }

            public IWSCheckinDocument Object => (IWSCheckinDocument)GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (MethodInfo)call.MethodBase;
                object result = null;
                if (method.Name.StartsWith("set_"))
                    Values[method.Name.Substring(4)] = call.Args[0];
                else if (method.Name.StartsWith("get_"))
                    Values.TryGetValue(method.Name.Substring(4), out result);
                else if (method.Name == "GetDocumentSaveAsOption")
                {
                    Asked = true;
                    result = answer;
                }
                if (result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                    result = Activator.CreateInstance(method.ReturnType);
                return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
            }
        }
    }
}
