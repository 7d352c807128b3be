/*
 * Implements IWDOLLanguageKeys as a COM-visible class that keeps no state. Its getters hand back
 * null or empty strings, and SetSelectedKey accepts a key without storing it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;
using System.Xml.Serialization;

namespace weldaVo.iwObjects
{
	[Serializable]
	[ExcludeFromCodeCoverage]
	[ComVisible(true)]
	[Guid("674DA474-A682-4478-88E7-57A4BBE6F02B")]
	[ClassInterface(ClassInterfaceType.None)]
	public class WDOLLanguageKeys : IWDOLLanguageKeys
	{
		public void GetAllValues(out object idolTypes, out object idolCaptions, out string defaultType)
		{
			string c = null;
			defaultType = null;
			// The chained assignment gives both object out parameters the same null string
			// reference.
			idolTypes = idolCaptions = c;
		}
		public string GetDefaultKey()
		{
			return "";
		}
		public string GetLastSelectedKey(out string caption)
		{
			caption = "";
			return "";
		}
		public void SetSelectedKey(string langKey)
		{
		}

	}
}
