// The user's answer to the message boxes the hosted code shows. With the host setting MessageBox=<button> (OK, Cancel,
// Yes, No, Abort, Retry, Ignore, or "default" for the box's default button) each message box is printed and that button
// pressed, as a user at the screen would; without the setting a message box waits for someone at the screen.
// (Mono's message box is a form on the WinForms message loop, which keeps running while the box is shown.)
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComActivation;

namespace HostExample
{
    internal static class MessageBoxes
    {
        public const string Setting = "MessageBox";
        private const string MessageBoxForm = "System.Windows.Forms.MessageBox+MessageBoxForm";
        private static Timer s_timer;

        /// <summary>Starts answering (when the setting is given) until Stop.</summary>
        public static void Answer(TextWriter output)
        {
            Stop();
            string answer = HostSettings.Get(Setting);
            if (answer == null)
                return;
            s_timer = new Timer { Interval = 100 };
            s_timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().FullName == MessageBoxForm).ToList())
                    Press(box, answer, output);
            };
            s_timer.Start();
        }

        public static void Stop()
        {
            if (s_timer == null)
                return;
            s_timer.Dispose();
            s_timer = null;
        }

        private static void Press(Form box, string answer, TextWriter output)
        {
            Type type = box.GetType();
            var buttons = (Button[])type.GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            var text = (string)type.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            var defaultButton = (MessageBoxDefaultButton)type.GetField("msgbox_default", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            Button[] shown = buttons.Where(b => b != null).ToArray();
            Button button = string.Equals(answer, "default", StringComparison.OrdinalIgnoreCase)
                ? shown.ElementAtOrDefault((int)defaultButton / (int)MessageBoxDefaultButton.Button2) ?? shown.FirstOrDefault()
                : shown.FirstOrDefault(b => string.Equals(Caption(b), answer, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(b.DialogResult.ToString(), answer, StringComparison.OrdinalIgnoreCase));
            if (button == null)
                return;
            output.WriteLine("message box \"" + box.Text + "\": " + text + " -> " + Caption(button));
            button.PerformClick();
        }

        private static string Caption(Button button) => button.Text.Replace("&", "");
    }
}