/*
 * Represents a shortcut document: a WDocument extended with plain auto-properties that describe
 * its target (database, number, type, ID, name and workspace type). It is exposed to COM under a
 * fixed GUID and ProgId.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
	[Serializable]
	[ExcludeFromCodeCoverage]
	[ComVisible(true)]
	[Guid("0C4D1A70-0E33-416D-9E0D-7D46591199A0")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("weldaVo.iwObjects.WDocumentShortcut")]
	public class WDocumentShortcut : WDocument, IWDocumentShortcut
	{
		public string TargetDatabase { get; set; }
		public long TargetDocument_Number { get; set; }
		public string TargetDoc_Type { get; set; }
		public string TargetID { get; set; }
		public string TargetName { get; set; }
		public string TargetType { get; set; }
		public WSTypes TargetWSType { get; set; }

		public WDocumentShortcut()
		{
			// The base WDocument constructor runs first, so this assignment marks the object as a
			// shortcut whatever type the base set.
			WSType = WSTypes.WSShortcut;
		}
	}
}
