// Stand-ins for the DMS desktop client's own dialogs that the project's code creates with `new`
// (the [ComImport] dialog classes of the command-host type library, part 016). There is no user
// here: each dialog writes what it would show to HostSettings.Output and takes its answer from a
// host setting the host example was given.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;

namespace ComActivation
{
    /// <summary>
    /// The host's message box. It answers with the button named by the host setting
    /// MessageDlg.Answer (a MessageDlgButton name or number); without one, with the dialog's
    /// default button, as pressing Enter would. MessageDlg.CheckboxChecked=true ticks its check box.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class MessageDlgStandIn : IMessageDlg, MessageDlg, IMessageDlg2
    {
        public const string AnswerSetting = "MessageDlg.Answer";
        public const string CheckboxSetting = "MessageDlg.CheckboxChecked";

        private readonly Dictionary<int, bool> _options = new Dictionary<int, bool>();

        public string Caption { get; set; }
        public string Message { get; set; }
        public MessageDlgIcon Icon { get; set; }
        public MessageDlgButton Buttons { get; set; }
        public MessageDlgButton EnabledButtons { get; set; }
        public MessageDlgButton DefaultButton { get; set; }
        public string CheckboxCaption { get; set; }
        public bool CheckboxChecked { get; set; }
        public string Details { get; set; }

        public MessageDlgButton Show(int ParentWnd)
        {
            MessageDlgButton answer = DefaultButton;
            string setting = HostSettings.Get(AnswerSetting);
            if (setting != null)
                answer = (MessageDlgButton)Enum.Parse(typeof(MessageDlgButton), setting, true);
            else if (answer == MessageDlgButton.nrNoButtons)
                answer = (MessageDlgButton)((int)Buttons & -(int)Buttons); // the first button shown
            string check = HostSettings.Get(CheckboxSetting);
            if (check != null && CheckboxCaption != null)
                CheckboxChecked = bool.Parse(check);
            HostSettings.Output.WriteLine("MessageDlg [" + Caption + "] " + Message + " -> " + answer);
            return answer;
        }

        public void set_OptionChecked(int index, bool pVal)
        {
            _options[index] = pVal;
        }

        public bool get_OptionChecked(int index)
        {
            bool value;
            return _options.TryGetValue(index, out value) && value;
        }
    }
}
