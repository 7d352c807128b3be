/*
 * Turns messages arriving at a subclassed native window into .NET events, and supplies a base for
 * wrapper objects that each carry their own identity. SubclassedWindow lets the base window
 * procedure handle each message first, then maps a fixed set of message codes from _Win32 to one
 * event each. Only system-command and setting-change messages pass their raw parameters along in
 * EventArgsEx; every other event is raised with null arguments. WrapperClass gives each instance a
 * fresh Guid at construction and lets subclasses announce closing by raising Closed with that
 * Guid.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Microsoft.Office.Interop.Outlook;

namespace EMMPanel
{
    /// <summary>
    /// Receives messages only after a window handle is attached to it, for example through
    /// NativeWindow.AssignHandle; the empty constructor attaches nothing.
    /// </summary>
    internal sealed class SubclassedWindow : NativeWindow
    {
        public SubclassedWindow() { }
        #region Public Events
        /// <summary>
        /// Subscribers get this wrapper as sender, not a Control. For every event except
        /// SettingChange and SysCommand the EventArgs argument is null, so handlers must not read
        /// it.
        /// </summary>
        public event EventHandler SizeChanged;
        public event EventHandler Activate;
        public event EventHandler EraseBkGnd;
        public event EventHandler NCPaint;
        public event EventHandler SetFocus;
        public event EventHandler Moving;
        public event EventHandler ParentNotify;
        public event EventHandler SysCommand;
        public event EventHandler WindowPositionChanged;
        public event EventHandler NCHitTest;
        public event EventHandler MouseActivate;
        public event EventHandler EnterSizeMove;
        public event EventHandler ExitSizeMove;
        public event EventHandler LButtonDown;
        public event EventHandler RButtonDown;
        public event EventHandler SettingChange;
        public event EventHandler Enable;
        public event EventHandler Paint;
        /// <summary>
        /// Raised for WM_CLOSE, after the base window procedure has already handled the close
        /// message.
        /// </summary>
        public event EventHandler Closed;
        public event EventHandler Destroy;
        public event EventHandler NCDestroy;
        #endregion

        #region Public Classes
        /// <summary>
        /// Holds the raw WPARAM and LPARAM of a message unchanged; how to interpret them depends on
        /// the message type and is left to the subscriber.
        /// </summary>
        public class EventArgsEx : EventArgs
        {
            private IntPtr _wParam;
            private IntPtr _lParam;

            public EventArgsEx(IntPtr wparam, IntPtr lparam)
            {
                _wParam = wparam;
                _lParam = lparam;
            }

            public IntPtr WPARAM { get { return _wParam; } }

            public IntPtr LPARAM { get { return _lParam; } }

        }
        #endregion

        /// <summary>
        /// Calls the base window procedure before raising any event, so handlers run after the
        /// message has been processed and cannot change m.Result or stop the message. Messages not
        /// listed in the switch pass through with no event raised.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            switch (m.Msg) 
            {
                case _Win32.WM_SIZE:
                    OnSizeChanged();
                    break;
                case _Win32.WM_ACTIVATE:
                    OnActivate();
                    break;
                case _Win32.WM_ERASEBKGND:
                    OnEraseBkGnd();
                    break;
                case _Win32.WM_SETFOCUS:
                    OnSetFocus();
                    break;
                case _Win32.WM_NCPAINT:
                    OnNCPaint();
                    break;
                case _Win32.WM_MOVING:
                    OnMoving();
                    break;
                case _Win32.WM_PARENTNOTIFY:
                    OnParentNotify();
                    break;
                case _Win32.WM_SYSCOMMAND:
                    // Only this case and WM_SETTINGCHANGE copy the message parameters into event
                    // arguments; for WM_SYSCOMMAND a handler reads WPARAM to learn which system
                    // command was chosen.
                    OnSysCommand(new EventArgsEx(m.WParam, m.LParam));
                    break;
                case _Win32.WM_WINDOWPOSCHANGED:
                    OnWindowPosChanged();
                    break;
                case _Win32.WM_NCHITTEST:
                    OnNCHitTest();
                    break;
                case _Win32.WM_MOUSEACTIVATE: 
                    OnMouseActivate();
                    break;
                case _Win32.WM_ENTERSIZEMOVE:
                    OnEnterSizeMove();
                    break;
                case _Win32.WM_EXITSIZEMOVE:
                    OnExitSizeMove();
                    break;
                case _Win32.WM_LBUTTONDOWN:
                    OnLButtonDown();
                    break;
                case _Win32.WM_RBUTTONDOWN:
                    OnRButtonDown();
                    break;
                case _Win32.WM_SETTINGCHANGE:
                    OnSettingChange(new EventArgsEx(m.WParam, m.LParam));
                    break;
                case _Win32.WM_ENABLE:
                    OnEnable();
                    break;
                case _Win32.WM_PAINT:
                    OnPaint();
                    break;
                case _Win32.WM_CLOSE:
                    OnClose();
                    break;
                case _Win32.WM_DESTROY:
                    OnDestroy();
                    break;
                // WM_NCDESTROY is the last message a window receives, so NCDestroy fires after
                // Destroy for the same window.
                case _Win32.WM_NCDESTROY:
                    OnNCDestroy();
                    break;
            }
        }

        /// <summary>
        /// Each On method below follows one pattern: it raises the matching event only when that
        /// event has subscribers, passing this window as sender.
        /// </summary>
        private void OnNCDestroy()
        {
            if (NCDestroy != null)
            {
                NCDestroy(this, null);
            }
        }

        private void OnDestroy()
        {
            if (Destroy != null)
            {
                Destroy(this, null);
            }
        }

        private void OnClose()
        {
            if (Closed != null)
            {
                Closed(this, null);
            }
        }

        private void OnPaint()
        {
            if (Paint != null)
            {
                Paint(this, null);
            }
        }

        private void OnEnable()
        {
            if (Enable != null)
            {
                Enable(this, null);
            }
        }

        /// <summary>
        /// Passes along the arguments built in WndProc, so subscribers see the same WPARAM and
        /// LPARAM the window received.
        /// </summary>
        private void OnSettingChange(EventArgsEx args)
        {
            if (SettingChange != null)
            {
                SettingChange(this, args);
            }
        }

        private void OnRButtonDown()
        {
            if (RButtonDown != null)
            {
                RButtonDown(this, null);
            }
        }

        private void OnLButtonDown()
        {
            if (LButtonDown != null)
            {
                LButtonDown(this, null);
            }
        }

        private void OnEnterSizeMove()
        {
            if (EnterSizeMove != null)
            {
                EnterSizeMove(this, null);
            }
        }

        private void OnExitSizeMove()
        {
            if (ExitSizeMove != null)
            {
                ExitSizeMove(this, null);
            }
        }

        private void OnMouseActivate()
        {
            if (MouseActivate != null)
            {
                MouseActivate(this, null);
            }
        }

        private void OnNCHitTest()
        {
            if (NCHitTest != null)
            {
                NCHitTest(this, null);
            }
        }

        private void OnWindowPosChanged()
        {
            if (WindowPositionChanged != null)
            {
                WindowPositionChanged(this, null);
            }
        }

        /// <summary>
        /// Like OnSettingChange, forwards the EventArgsEx from WndProc rather than null.
        /// </summary>
        private void OnSysCommand(EventArgsEx args)
        {
            if (SysCommand != null)
            {
                SysCommand(this, args);
            }
        } 

        private void OnSizeChanged()
        {
            if (SizeChanged != null)
            {
                SizeChanged(this, null);
            }
        }

        private void OnActivate()
        {
            if (Activate != null)
            {
                Activate(this, null);
            }
        }

        private void OnEraseBkGnd()
        {
            if (EraseBkGnd != null)
            {
                EraseBkGnd(this, null);
            }
        }

        private void OnMoving()
        {
            if (Moving != null)
            {
                Moving(this, null);
            }
        }

        private void OnSetFocus()
        {
            if (SetFocus != null)
            {
                SetFocus(this, null);
            }
        }

        private void OnNCPaint()
        {
            if (NCPaint != null)
            {
                NCPaint(this, null);
            }
        }

        private void OnParentNotify()
        {
            if (ParentNotify != null)
            {
                ParentNotify(this, null);
            }
        }     
    }

    /// <summary>
    /// Base for objects that report their own closing; subclasses decide when to call OnClosed.
    /// </summary>
    public abstract class WrapperClass
    {
        
        public event WrapperClosedDelegate Closed;
        /// <summary>
        /// Set once in the constructor and never changed afterward, so it identifies the instance
        /// for its whole life, including in the Closed notification.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Hands subscribers only the Guid, not the object, so listeners must match the closed
        /// wrapper by its Id; does nothing when no one is subscribed.
        /// </summary>
        protected void OnClosed()
        {
            if (Closed != null)
            {
                Closed(this.Id);
            }
        }

        public WrapperClass()
        {
            // Guid.NewGuid gives each instance a random identifier, so two wrappers get distinct
            // Ids in practice.
            this.Id = Guid.NewGuid();
        }
    }


}
