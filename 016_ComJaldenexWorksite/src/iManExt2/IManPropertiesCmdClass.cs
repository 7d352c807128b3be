/*
 * Makes a COM command object creatable from managed code; the runtime instantiates it from the
 * class GUID and every extern member forwards to it. Only the three command members appear here,
 * at DispIds 15 to 17, with no dialog sink callbacks. Events come through _ICommandEvents.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Com.Jaldenex.Worksite.iManExt;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [Guid("5EED08BB-F3C9-4E2C-BC16-0E58D823A8E1")]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    public partial class IManPropertiesCmdClass : ICommand, IManPropertiesCmd, _ICommandEvents_Event, ICommand2
    {
        /// <summary>
        /// Context is marshaled into the call as a COM interface pointer and is not copied back.
        /// </summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In] [MarshalAs(UnmanagedType.Interface)] ContextItems Context);

        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();

        /// <summary>
        /// A dispatch caller reaches Execute as DispId 17, so renumbering it breaks late binding.
        /// </summary>
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
    }
}
