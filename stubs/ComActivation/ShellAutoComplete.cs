// Stand-in for the Windows shell's AutoComplete object (CLSID_AutoComplete, created by CLSID through the class
// registry): it completes what is typed in an edit control from the strings of the list the caller gives
// (IEnumString). Under Mono the edit control is a WinForms TextBox: the list becomes its AutoCompleteCustomSource and
// the options (ACO_AUTOSUGGEST, ACO_AUTOAPPEND) its AutoCompleteMode; Mono shows the suggestions in its own list.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace ComActivation
{
    [ComImport, Guid("00BB2763-6A77-11D0-A535-00C04FD7D062")]
    public class AutoCompleteClass
    {
    }

    [ComImport, Guid("00BB2762-6A77-11D0-A535-00C04FD7D062"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAutoComplete
    {
        [PreserveSig]
        int Init(IntPtr hwndEdit, IEnumString punkACL, string pwszRegKeyPath, string pwszQuickComplete);
        void Enable(bool fEnable);
    }

    [ComImport, Guid("EAC04BC0-3791-11D2-BB95-0060977B464C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAutoComplete2
    {
        [PreserveSig]
        int Init(IntPtr hwndEdit, IEnumString punkACL, string pwszRegKeyPath, string pwszQuickComplete);
        void Enable(bool fEnable);
        void SetOptions(uint dwFlag);
        void GetOptions(out uint pdwFlag);
    }

    [ComImport, Guid("3CD141F4-3C6A-11D2-BCAA-00C04FD929DB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAutoCompleteDropDown
    {
        void GetDropDownStatus(out uint pdwFlags, [MarshalAs(UnmanagedType.LPWStr)] out string ppwszString);
        void ResetEnumerator();
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class AutoCompleteStandIn : IAutoComplete, IAutoComplete2, IAutoCompleteDropDown
    {
        private const uint ACO_AUTOSUGGEST = 0x1, ACO_AUTOAPPEND = 0x2;
        private TextBox box;
        private IEnumString list;
        private uint options;
        private bool enabled = true;

        public int Init(IntPtr hwndEdit, IEnumString punkACL, string pwszRegKeyPath, string pwszQuickComplete)
        {
            box = Control.FromHandle(hwndEdit) as TextBox;
            list = punkACL;
            if (box == null || list == null)
                return unchecked((int)0x80070057);
            ResetEnumerator();
            return 0;
        }

        public void Enable(bool fEnable)
        {
            enabled = fEnable;
            Apply();
        }

        public void SetOptions(uint dwFlag)
        {
            options = dwFlag;
            Apply();
        }

        public void GetOptions(out uint pdwFlag) => pdwFlag = options;

        /// <summary>The suggestions are Mono's own list, which reports nothing back: no drop-down of the shell's is showing.</summary>
        public void GetDropDownStatus(out uint pdwFlags, out string ppwszString)
        {
            pdwFlags = 0;
            ppwszString = null;
        }

        /// <summary>Reads the caller's list again (it changed).</summary>
        public void ResetEnumerator()
        {
            if (box == null || list == null)
                return;
            var strings = new AutoCompleteStringCollection();
            var one = new string[1];
            list.Reset();
            while (list.Next(1, one, IntPtr.Zero) == 0)
                strings.Add(one[0]);
            box.AutoCompleteCustomSource = strings;
            box.AutoCompleteSource = AutoCompleteSource.CustomSource;
            Apply();
        }

        private void Apply()
        {
            if (box == null)
                return;
            bool suggest = (options & ACO_AUTOSUGGEST) != 0, append = (options & ACO_AUTOAPPEND) != 0;
            box.AutoCompleteMode = !enabled ? AutoCompleteMode.None
                : suggest && append ? AutoCompleteMode.SuggestAppend
                : suggest ? AutoCompleteMode.Suggest
                : append ? AutoCompleteMode.Append : AutoCompleteMode.None;
        }
    }
}
