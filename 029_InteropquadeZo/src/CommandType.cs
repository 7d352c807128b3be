/*
 * Lists command kinds numbered from 0; the last one is hidden from type library browsers.
 */
using System.Runtime.InteropServices;

namespace Interop.quadeZo;

public enum CommandType
{
	nrNullCommand,
	nrStandardCommand,
	nrSeparatorCommand,
	nrSubmenuCommand,
	nrGroupCommand,
	[TypeLibVar(TypeLibVarFlags.FHidden)]
	nrLastCommandType
}
