// Stand-ins for the Office shared objects: the ribbon control the host passes to callbacks, the ribbon, custom task
// panes (the host creates the pane's control from its ProgId), command bars and their buttons, COM add-ins.
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using OfficeStandIn;

namespace Microsoft.Office.Core
{
    /// <summary>The ribbon control a host passes to an add-in callback: the Id and Tag of the clicked control and the window it sits in.</summary>
    public partial class RibbonControl
    {
        public RibbonControl(string id, string tag = null, object context = null)
        {
            Set("Id", id);
            Set("Tag", tag);
            Set("Context", context);
        }
    }

    /// <summary>The ribbon handed to the add-in's onLoad callback; counts what the add-in asks it to redraw.</summary>
    public partial class RibbonUI
    {
        public System.Collections.Generic.List<string> Invalidated { get; } = new System.Collections.Generic.List<string>();
        public void Invalidate() => Invalidated.Add("*");
        public void InvalidateControl(string ControlID) => Invalidated.Add(ControlID);
        public void InvalidateControlMso(string ControlID) => Invalidated.Add(ControlID);
        public void ActivateTab(string ControlID) => Set("ActiveTab", ControlID);
    }

    /// <summary>Creates task panes; the pane's control is the managed class that carries the ProgId asked for.</summary>
    public partial class CTPFactory
    {
        readonly object application;
        public System.Collections.Generic.List<CustomTaskPane> Panes { get; } = new System.Collections.Generic.List<CustomTaskPane>();

        public CTPFactory(object application) { this.application = application; }

        public CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => string.Equals((Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute)) as ProgIdAttribute)?.Value, CTPAxID, StringComparison.OrdinalIgnoreCase));
            if (type == null) throw new COMException("Class not registered: " + CTPAxID, unchecked((int)0x80040154));
            var pane = new CustomTaskPaneClass(CTPTitle, application, CTPParentWindow, Activator.CreateInstance(type));
            Panes.Add(pane);
            return pane;
        }
    }

    public partial class CustomTaskPaneClass
    {
        public CustomTaskPaneClass(string title, object application, object window, object content)
        {
            Set("Title", title); Set("Application", application); Set("Window", window); Set("ContentControl", content);
            Set("DockPosition", MsoCTPDockPosition.msoCTPDockPositionRight);
        }

        public bool Visible
        {
            get => Get<bool>("Visible");
            set { bool changed = Get<bool>("Visible") != value; Set("Visible", value); if (changed) VisibleStateChange?.Invoke(this); }
        }

        public MsoCTPDockPosition DockPosition
        {
            get => Get<MsoCTPDockPosition>("DockPosition");
            set { bool changed = Get<MsoCTPDockPosition>("DockPosition") != value; Set("DockPosition", value); if (changed) DockPositionStateChange?.Invoke(this); }
        }

        public void Delete() { Set("Deleted", true); (ContentControl as IDisposable)?.Dispose(); }
    }

    public partial class COMAddInClass
    {
        public COMAddInClass(string progId, string description, object addIn)
        {
            Set("ProgId", progId); Set("Description", description); Set("Object", addIn); Set("Connect", addIn != null);
            Set("Guid", "{" + System.Guid.NewGuid().ToString().ToUpperInvariant() + "}");
        }
    }

    public partial class COMAddInsClass
    {
        readonly StandInList<COMAddIn> list = new StandInList<COMAddIn>(a => a.ProgId);
        public void Add(COMAddIn addIn) => list.AddItem(addIn);
        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();
        public COMAddIn Item(ref object Index) => list.ItemAt(Index);
    }

    public partial class CommandBarsClass
    {
        readonly StandInList<CommandBar> list = new StandInList<CommandBar>(b => b.Name);
        public CommandBarsClass(object application) { Set("Application", application); }
        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();
        public CommandBar this[object Index] => list.ItemAt(Index);

        /// <summary>The built-in commands (FileSaveAs, FileNewDefault, ...) open the host's own dialogs; with no one at the
        /// screen the stand-in's dialogs are cancelled, so executing one changes nothing.</summary>
        public void ExecuteMso(string idMso) => Executed.Add(idMso);

        /// <summary>The built-in commands executed, in order.</summary>
        public System.Collections.Generic.List<string> Executed { get; } = new System.Collections.Generic.List<string>();

        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            var bar = new CommandBarClass();
            bar.Name = Name is string s ? s : "Custom " + (list.Count + 1);
            if (Position is MsoBarPosition p) bar.Position = p;
            list.AddItem(bar);
            bar.Removed += () => list.RemoveItem(bar);
            return bar;
        }

        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible)
            => list.List.Select(b => b.FindControl(Type, Id, Tag, Visible, true)).FirstOrDefault(c => c != null);

        /// <summary>Every control of every bar (popups included) that matches; null when none does, as the host returns.</summary>
        public dynamic FindControls(object Type, object Id, object Tag, object Visible)
        {
            var found = new CommandBarControlsClass(null);
            foreach (CommandBar bar in list.List)
                ((CommandBarControlsClass)bar.Controls).FindAll(Type, Id, Tag, Visible, found);
            return found.Count == 0 ? null : GuidProxy.Wrap<CommandBarControls>(found);
        }
    }

    public partial class CommandBarClass
    {
        internal event Action Removed;
        public CommandBarControls Controls => Get<CommandBarControls>("Controls") ?? Init();
        CommandBarControls Init() { var c = new CommandBarControlsClass(this); Set("Controls", c); return c; }

        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
            => ((CommandBarControlsClass)Controls).Find(Type, Id, Tag, Visible, Recursive is bool r && r);

        public void Delete() => Removed?.Invoke();
        /// <summary>The controls on the bar (accessibility's child count).</summary>
        public int accChildCount => Controls.Count;
    }

    public partial class CommandBarControlsClass
    {
        internal readonly StandInList<CommandBarControl> list = new StandInList<CommandBarControl>(c => c.Caption);
        readonly CommandBar parent;
        public CommandBarControlsClass(CommandBar parent) { this.parent = parent; }
        public CommandBar Parent => parent;

        /// <summary>Moves the control into this collection (before the 1-based position, else at the end).</summary>
        internal CommandBarControl MoveHere(CommandBarControl c, object before)
        {
            ((StandInObject)c).Get<CommandBarControlsClass>("Owner")?.list.RemoveItem(c);
            if (before is int b && b >= 1 && b <= list.Count) list.List.Insert(b - 1, c); else list.AddItem(c);
            ((StandInObject)c).Set("Owner", this);
            ((StandInObject)c).Set("Parent", parent);
            return c;
        }
        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();
        public CommandBarControl this[object Index] => list.ItemAt(Index);

        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            var type = Type is MsoControlType t ? t : MsoControlType.msoControlButton;
            CommandBarControl c = type == MsoControlType.msoControlPopup ? (CommandBarControl)new CommandBarPopupClass() : new CommandBarButtonClass();
            c.Parameter = Parameter as string;
            ((StandInObject)c).Set("Type", type);
            ((StandInObject)c).Set("Parent", parent);
            ((StandInObject)c).Set("Id", Id is int id ? id : 1);
            ((StandInObject)c).Set("Visible", true);
            ((StandInObject)c).Set("Enabled", true);
            if (Before is int b && b >= 1 && b <= list.Count) list.List.Insert(b - 1, c); else list.AddItem(c);
            ((StandInObject)c).Set("Owner", this);
            return c;
        }

        internal void FindAll(object type, object id, object tag, object visible, CommandBarControlsClass found)
        {
            foreach (CommandBarControl c in list.List)
            {
                bool match = (type == null || !type.GetType().IsEnum || (int)c.Type == Convert.ToInt32(type)) && (!(id is int i) || c.Id == i)
                    && (!(tag is string s) || c.Tag == s) && (!(visible is bool v) || !v || c.Visible);
                if (match) found.list.AddItem(c);
                if (c is CommandBarPopup p) ((CommandBarControlsClass)p.Controls).FindAll(type, id, tag, visible, found);
            }
        }

        internal CommandBarControl Find(object type, object id, object tag, object visible, bool recursive)
        {
            foreach (CommandBarControl c in list.List)
            {
                bool match = (!(type is MsoControlType t) || c.Type == t) && (!(id is int i) || c.Id == i)
                    && (!(tag is string s) || c.Tag == s) && (!(visible is bool v) || !v || c.Visible);
                if (match) return c;
                if (recursive && c is CommandBarPopup p && ((CommandBarControlsClass)p.Controls).Find(type, id, tag, visible, true) is CommandBarControl inner) return inner;
            }
            return null;
        }
    }

    public partial class CommandBarControlClass
    {
        public int Index => (Get<CommandBarControlsClass>("Owner")?.list.List.IndexOf(this) ?? -1) + 1;
        /// <summary>Moves the control to another bar (or within its own when Bar is missing), before the given position.</summary>
        public CommandBarControl Move(object Bar, object Before)
            => ((Bar as CommandBar)?.Controls as CommandBarControlsClass ?? Get<CommandBarControlsClass>("Owner"))?.MoveHere(this, Before) ?? this;
        /// <summary>A built-in control gets back its built-in caption and action; the stand-in's controls keep what they carry.</summary>
        public void Reset() { }
        public void Delete(object Temporary) => Get<CommandBarControlsClass>("Owner")?.list.RemoveItem(this);
        public void Execute() { }
    }

    public partial class CommandBarButtonClass
    {
        public int Index => (Get<CommandBarControlsClass>("Owner")?.list.List.IndexOf(this) ?? -1) + 1;
        /// <summary>Moves the control to another bar (or within its own when Bar is missing), before the given position.</summary>
        public CommandBarControl Move(object Bar, object Before)
            => ((Bar as CommandBar)?.Controls as CommandBarControlsClass ?? Get<CommandBarControlsClass>("Owner"))?.MoveHere(this, Before) ?? this;
        /// <summary>A built-in control gets back its built-in caption and action; the stand-in's controls keep what they carry.</summary>
        public void Reset() { }
        public void Delete(object Temporary) => Get<CommandBarControlsClass>("Owner")?.list.RemoveItem(this);

        /// <summary>Clicking the button: the host raises Click.</summary>
        public void Execute()
        {
            bool cancel = false;
            Click?.Invoke(this, ref cancel);
        }
    }

    public partial class CommandBarPopupClass
    {
        public int Index => (Get<CommandBarControlsClass>("Owner")?.list.List.IndexOf(this) ?? -1) + 1;
        /// <summary>Moves the control to another bar (or within its own when Bar is missing), before the given position.</summary>
        public CommandBarControl Move(object Bar, object Before)
            => ((Bar as CommandBar)?.Controls as CommandBarControlsClass ?? Get<CommandBarControlsClass>("Owner"))?.MoveHere(this, Before) ?? this;
        /// <summary>A built-in control gets back its built-in caption and action; the stand-in's controls keep what they carry.</summary>
        public void Reset() { }
        public void Delete(object Temporary) => Get<CommandBarControlsClass>("Owner")?.list.RemoveItem(this);
        public void Execute() { }
        public CommandBarControls Controls => Get<CommandBarControls>("Controls") ?? Init();
        CommandBarControls Init() { var bar = new CommandBarClass(); Set("CommandBar", bar); var c = new CommandBarControlsClass(bar); Set("Controls", c); return c; }
        public CommandBar CommandBar { get { var _ = Controls; return Get<CommandBar>("CommandBar"); } }
    }

    /// <summary>The file types the dialog offers (the host example or the host presets them).</summary>
    public partial class FileDialogFiltersClass
    {
        readonly System.Collections.Generic.List<FileDialogFilter> filters = new System.Collections.Generic.List<FileDialogFilter>();
        public void Add(string description, string extensions) { var f = new FileDialogFilterClass(); f.Set("Description", description); f.Set("Extensions", extensions); filters.Add(f); }
        public int Count => filters.Count;
        public FileDialogFilter Item(int Index) => filters[Index - 1];
        public IEnumerator GetEnumerator() => filters.GetEnumerator();
    }

    public partial class FileDialogSelectedItemsClass
    {
        readonly System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();
        public void Add(string file) => files.Add(file);
        public int Count => files.Count;
        public string Item(int Index) => files[Index - 1];
        public IEnumerator GetEnumerator() => files.GetEnumerator();
    }

    /// <summary>The host's file dialog: with no one at the screen, Show returns 0 (cancelled) unless the host example preset the chosen files.</summary>
    public partial class FileDialogClass
    {
        public FileDialogClass(MsoFileDialogType type) { Set("DialogType", type); Set("SelectedItems", new FileDialogSelectedItemsClass()); Set("Filters", new FileDialogFiltersClass()); Set("FilterIndex", 1); }
        public int Show() => SelectedItems.Count > 0 ? -1 : 0;
    }

    public partial class DocumentPropertiesClass
    {
        readonly StandInList<DocumentProperty> list = new StandInList<DocumentProperty>(p => p.Name);
        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();
        public DocumentProperty this[object Index] => list.ItemAt(Index);

        public DocumentProperty Add(string Name, bool LinkToContent, object Type, object Value, object LinkSource)
        {
            var p = new DocumentPropertyClass(() => list.RemoveItem(null));
            p.Name = Name; p.Value = Value; if (Type is MsoDocProperties t) p.Type = t;
            p.Removed = () => list.RemoveItem(p);
            list.AddItem(p);
            return p;
        }
    }

    public partial class DocumentPropertyClass
    {
        internal Action Removed;
        internal DocumentPropertyClass(Action removed) { Removed = removed; }
        public void Delete() => Removed?.Invoke();
    }

    public partial class LanguageSettingsClass
    {
        public int this[MsoAppLanguageID Id] => get_LanguageID(Id);
        /// <summary>The language ids of this machine's culture.</summary>
        public int get_LanguageID(MsoAppLanguageID Id) => (Id == MsoAppLanguageID.msoLanguageIDUI ? System.Globalization.CultureInfo.CurrentUICulture : System.Globalization.CultureInfo.CurrentCulture).LCID;
    }
}
