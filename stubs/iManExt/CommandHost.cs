// Stand-in for the DMS desktop client's command-host type library (iManExt): the types the
// interop parts (016, 029) and the command plug-ins use but do not define.
// Compiled into the Com.Jaldenex.Worksite assembly together with 016_ComJaldenexWorksite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt
{
    /// <summary>A command the host drives: Initialize(context), Update, Execute; the rest describes it in menus.</summary>
    [ComImport, Guid("62F8CCF7-3C71-11D2-8B38-00A0C970A730"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommand
    {
        string Name { [DispId(1)] get; [DispId(1)] set; }
        string Title { [DispId(2)] get; [DispId(2)] set; }
        CommandType Type { [DispId(3)] get; [DispId(3)] set; }
        string MenuText { [DispId(4)] get; [DispId(4)] set; }
        int Status { [DispId(5)] get; [DispId(5)] set; }
        string HelpText { [DispId(6)] get; [DispId(6)] set; }
        string HelpFile { [DispId(7)] get; [DispId(7)] set; }
        int HelpID { [DispId(8)] get; [DispId(8)] set; }
        object Bitmap { [DispId(9)] get; [DispId(9)] set; }
        int Accelerator { [DispId(10)] get; [DispId(10)] set; }
        int Options { [DispId(11)] get; [DispId(11)] set; }
        Commands SubCommands { [DispId(12)] get; [DispId(12)] set; }
        ContextItems Context { [DispId(13)] get; }
        [DispId(15)]
        void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(16)]
        void Update();
        [DispId(17)]
        void Execute();
    }

    [ComImport, Guid("62F8CCF9-3C71-11D2-8B38-00A0C970A730"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommand2
    {
    }

    /// <summary>Icons of a command (an HICON handle as a number).</summary>
    [ComImport, Guid("62F8CCFA-3C71-11D2-8B38-00A0C970A730"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommand3
    {
        object SmallIcon { [DispId(30)] get; }
    }

    /// <summary>Callbacks a command receives from the dialog it opened.</summary>
    [ComImport, Guid("62F8CCFB-3C71-11D2-8B38-00A0C970A730"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICommandCPSink
    {
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    /// <summary>Source interface of a command's events.</summary>
    [ComImport, Guid("31679F04-3EBD-11D2-A6DD-0060083A942D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _ICommandEvents
    {
        [DispId(1)]
        void PreOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(2)]
        void PostOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(3)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [DispId(4)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
    }

    [ComEventInterface(typeof(_ICommandEvents), typeof(_ICommandEvents_EventProvider)), ComVisible(false)]
    public interface _ICommandEvents_Event
    {
    }

    /// <summary>Help of a dialog.</summary>
    [ComImport, Guid("62F8CD01-3C71-11D2-8B38-00A0C970A730"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INRTHelp
    {
    }

    /// <summary>A list of commands (menu or submenu), keyed by command name.</summary>
    [ComImport, Guid("62F8CCF1-3C71-11D2-8B38-00A0C970A730"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommands : IEnumerable
    {
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ICommand Item([In, MarshalAs(UnmanagedType.BStr)] string Name);
        int Count { [DispId(1)] get; }
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] ICommand Command, [In, MarshalAs(UnmanagedType.BStr)] string AddBefore);
        [DispId(3)]
        void Remove([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [ComImport, Guid("62F8CCF1-3C71-11D2-8B38-00A0C970A730"), CoClass(typeof(CommandsClass))]
    public interface Commands : ICommands
    {
    }

    /// <summary>Loads the commands of a menu and updates their state.</summary>
    [ComImport, Guid("62F8CCEF-3C71-11D2-8B38-00A0C970A730"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommandMgr
    {
        Commands Commands { [DispId(1)] get; }
        [DispId(3)]
        void Load([In, MarshalAs(UnmanagedType.Struct)] object Source);
        [DispId(4)]
        void Update();
    }

    [ComImport, Guid("62F8CCEF-3C71-11D2-8B38-00A0C970A730"), CoClass(typeof(CommandMgrClass))]
    public interface CommandMgr : ICommandMgr
    {
    }

    public partial class CommandMgrClass
    {
        public virtual extern Commands Commands { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    public partial class CommandsClass
    {
        public virtual extern int Count { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>One named value of a ContextItems.</summary>
    [ComImport, Guid("62F8CCF5-3C71-11D2-8B38-00A0C970A730"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ContextItem
    {
        string Name { [DispId(1)] get; }
        object Value { [DispId(0)] get; }
    }

    /// <summary>
    /// What the host and the commands share: named values (the DMS, the selected objects, the
    /// command's results). Names are compared without regard to case.
    /// </summary>
    [ComImport, Guid("62F8CCF6-3C71-11D2-8B38-00A0C970A730"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IContextItems : IEnumerable
    {
        [DispId(1)]
        void Add([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.Struct)] object Value);
        /// <summary>The value stored under a name (or at a 0-based position); null when there is none.</summary>
        [DispId(0)]
        object Item([In, MarshalAs(UnmanagedType.Struct)] object Index);
        [IndexerName("Value")]
        object this[string Name] { [DispId(4)] get; }
        [DispId(2)]
        void Remove([In, MarshalAs(UnmanagedType.Struct)] object Index);
        int Count { [DispId(3)] get; }
        [DispId(-4)]
        new IEnumerator GetEnumerator();
    }

    [ComImport, Guid("62F8CCF3-3C71-11D2-8B38-00A0C970A730"), CoClass(typeof(ContextItemsClass))]
    public interface ContextItems : IContextItems
    {
    }

    /// <summary>The host's ContextItems: a keyed collection kept in the order items were added.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("62F8CCF4-3C71-11D2-8B38-00A0C970A730")]
    public class ContextItemsClass : ContextItems, IContextItems, Interop.quadeZo.IContextItems
    {
        private readonly List<Entry> _items = new List<Entry>();

        private sealed class Entry : ContextItem
        {
            public string Name { get; set; }
            public object Value { get; set; }
        }

        private int IndexOf(string name)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (string.Equals(_items[i].Name, name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        private int IndexOf(object index)
        {
            if (index is string name)
                return IndexOf(name);
            if (index is int || index is short || index is long)
            {
                int i = Convert.ToInt32(index);
                return i >= 0 && i < _items.Count ? i : -1;
            }
            return -1;
        }

        /// <summary>Adds the value, or replaces the value already stored under that name.</summary>
        public void Add(string Name, object Value)
        {
            if (Name == null)
                throw new ArgumentNullException(nameof(Name));
            // As COM marshals a VARIANT: a DispatchWrapper arrives as the object it wraps (VT_DISPATCH), an array of them as
            // an array of those objects; the list keeps its own copy of an array (callers clear theirs after Add).
            if (Value is DispatchWrapper wrapper)
                Value = wrapper.WrappedObject;
            if (Value is Array array)
            {
                Value = array.Clone();
                if (array.Rank == 1 && array.Length > 0 && array.GetValue(array.GetLowerBound(0)) is DispatchWrapper)
                {
                    var unwrapped = new object[array.Length];
                    for (int j = 0; j < array.Length; j++)
                    {
                        object element = array.GetValue(array.GetLowerBound(0) + j);
                        unwrapped[j] = element is DispatchWrapper w ? w.WrappedObject : element;
                    }
                    Value = unwrapped;
                }
            }
            int i = IndexOf(Name);
            if (i >= 0)
                _items[i].Value = Value;
            else
                _items.Add(new Entry { Name = Name, Value = Value });
        }

        public object Item(object Index)
        {
            int i = IndexOf(Index);
            return i >= 0 ? _items[i].Value : null;
        }

        [IndexerName("Value")]
        public object this[string Name] => Item(Name);

        /// <summary>Removes the item; a name that is not there is ignored.</summary>
        public void Remove(object Index)
        {
            int i = IndexOf(Index);
            if (i >= 0)
                _items.RemoveAt(i);
        }

        public int Count => _items.Count;

        // The same collection as the mail-command library's context (its commands take it by that interface).
        object Interop.quadeZo.IContextItems.Item(string Name) => Item(Name);
        void Interop.quadeZo.IContextItems.Add(string Name, object Value) => Add(Name, Value);
        void Interop.quadeZo.IContextItems.Remove(string Name) => Remove(Name);

        /// <summary>Enumerates a snapshot, so items may be removed while enumerating.</summary>
        public IEnumerator GetEnumerator()
        {
            return new List<ContextItem>(_items).GetEnumerator();
        }
    }
}
