// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt
{
    partial class MessageDlgClass
    {
        public virtual extern string Caption { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Message { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.MessageDlgIcon Icon { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.MessageDlgButton Buttons { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.MessageDlgButton EnabledButtons { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.MessageDlgButton DefaultButton { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string CheckboxCaption { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern bool CheckboxChecked { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Details { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class SecTemplateDlgClass
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnOK(global::Com.Jaldenex.Worksite.iManExt._ISecTemplateDlgEvents_OnOKEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnOK(global::Com.Jaldenex.Worksite.iManExt._ISecTemplateDlgEvents_OnOKEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnCancel(global::Com.Jaldenex.Worksite.iManExt._ISecTemplateDlgEvents_OnCancelEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnCancel(global::Com.Jaldenex.Worksite.iManExt._ISecTemplateDlgEvents_OnCancelEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnInitDialog(global::Com.Jaldenex.Worksite.iManExt._ISecTemplateDlgEvents_OnInitDialogEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnInitDialog(global::Com.Jaldenex.Worksite.iManExt._ISecTemplateDlgEvents_OnInitDialogEventHandler A_1);
    }

    partial class LocalAppCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class LocalAppDlgClass
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnOK(global::Com.Jaldenex.Worksite.iManExt._ILocalAppDlgEvents_OnOKEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnOK(global::Com.Jaldenex.Worksite.iManExt._ILocalAppDlgEvents_OnOKEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnCancel(global::Com.Jaldenex.Worksite.iManExt._ILocalAppDlgEvents_OnCancelEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnCancel(global::Com.Jaldenex.Worksite.iManExt._ILocalAppDlgEvents_OnCancelEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnInitDialog(global::Com.Jaldenex.Worksite.iManExt._ILocalAppDlgEvents_OnInitDialogEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnInitDialog(global::Com.Jaldenex.Worksite.iManExt._ILocalAppDlgEvents_OnInitDialogEventHandler A_1);
    }

    partial class LocalGroupLookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class LocalUserLookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class LogRuleEventsCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class LoginCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class LogoffCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class NewMessageCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class NewProfileCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class NewVersionCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class O2KModeCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class SubClassLookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class TypeLookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class SendLinkCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class AddToFolderCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class SendDocLinkCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class SynchronizeCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class SaveEmailCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class _IRegisterServerDlgEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class _ILocalAppDlgEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class QuickViewCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class _IDialogEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class RSDMSCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class _IUsrGrpSecurityDlgEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class _ISecTemplateDlgEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class _ISynchronizeDlgEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class SendFolderURLLinkCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class SendDocCopyCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class PurgeCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class _ISelectionDlgEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class RegisterServerCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class LastUserLookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class ImportNewVersionCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class SendDocUrlLinkCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class SaveAsOptionCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class ViewCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class VersionsCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class UsrGrpSecurityCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class SecTemplateCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class AppLookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class _ISearchDlgEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class OpenNewFileCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class OpenCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class OpenROCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class OperatorLookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class PasswordChangeCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class PrintCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class UnlockCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class _ICheckedoutInfoDlgEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class UserSelectionCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class _INewProfileDlgEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class PropertiesCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class _IFindListDlgEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class ShowWebViewCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class GenerateEmailCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class ExportCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class ExportDlgClass
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnOK(global::Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnOKEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnOK(global::Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnOKEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnCancel(global::Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnCancelEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnCancel(global::Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnCancelEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnInitDialog(global::Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnInitDialogEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnInitDialog(global::Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnInitDialogEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void add_OnChange(global::Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnChangeEventHandler A_1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void remove_OnChange(global::Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnChangeEventHandler A_1);
    }

    partial class EditSearchParamCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class FindListCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class ExternalUserLookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class GroupLookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class HistoryCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class FolderACLCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class ExternalGroupLookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class ImportLinksCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class _IEditProfileDlgEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class RelatedDocsCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class SearchCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class AddEmailToContactsCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class Custom4LookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class AppModeCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class AttachDocCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class AuthorLookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class BrowseFoldersCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class CheckedoutInfoCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class CheckinCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class CheckinPortableCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class CheckoutCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class ClassLookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class CommandClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class Custom5LookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class Custom8LookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class Custom6LookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class DocListCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class Custom3LookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class EditProfileCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class Custom9LookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class Custom30LookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class DeleteCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class Custom7LookupCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class DefaultEmailProfileCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class DefaultProfileCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern object SmallIcon { [DispId(30)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}

namespace Com.Jaldenex.Worksite.iManExt
{
    partial class SelectionDlgClass
    {
        public virtual extern bool ShowEnabledOnly { [DispId(2)] [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
        public virtual extern object Database { [DispId(3)] [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }
    }
}
