using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Timers;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
#pragma warning disable IDE1006 // Naming Styles
	/// <summary>
	/// Singleton that hooks the creating thread's message queue. It reports user keystrokes and
	/// mouse clicks as cost ticks, and it accumulates active time per document.
	/// </summary>
	public class WCostRecovery : IWCostRecovery, IDisposable
	{
		internal static class NativeMethods
		{
			public const uint WM_CHAR = 258;
			public const uint WM_LBUTTONDOWN = 513;
			public const uint WM_RBUTTONDOWN = 516;

			public const int WH_GETMESSAGE = 3;

			public delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);
			[DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
			public static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

			[DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
			public static extern bool UnhookWindowsHookEx(IntPtr idHook);

			[DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
			public static extern int CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);

			[DllImport("kernel32")]
			public static extern int GetCurrentThreadId();

			public struct POINT
			{
				public int X;
				public int Y;
			}

			public struct MSG
			{
				public IntPtr hwnd;
				public uint message;
				public IntPtr wParam;
				public IntPtr lParam;
				public uint time;
				public POINT pt;
			}
		}

		private static WCostRecovery _instance = null;
		private IntPtr _hHook = IntPtr.Zero;
		private Dictionary<object, CostInfo> _costBookKeeper = new Dictionary<object, CostInfo>();

		// To avoid the hook procedure from being garbage collected,
		// use a member variable to keep the delegate alive.
		private NativeMethods.HookProc HookProcedure;

		#region IWCostRecovery implementation

		/// <summary>
		/// Incoming events are combined into the same duration if it falls within the specified interval.
		/// Default is sixty seconds.
		/// </summary>
		public int Interval { get; set; } = 60000;

		public long GetCost(object document)
		{
			long cost = 0;
			if (_costBookKeeper.ContainsKey(document))
			{
				cost = _costBookKeeper[document].Duration;
			}
			return cost;
		}

		public bool Remove(object document)
		{
			return _costBookKeeper.Remove(document);
		}

		/// <summary>
		/// A gap of at least Interval between calls counts as a break and adds nothing. The first
		/// call for a document only records the start. Example: ticks 1000 then 31000 with a 60000
		/// interval adds 30000.
		/// </summary>
		public long UpdateCost(object document, long ticks)
		{
			if (ticks < 0)
			{
				throw new ArgumentException("Negative value invalid", nameof(ticks));
			}

			if (!_costBookKeeper.ContainsKey(document))
			{
				// If the entry doesn't exist, initialize new entry.
				CostInfo info = new CostInfo() { Duration = 0, LastTicks = ticks };
				_costBookKeeper[document] = info;
			}
			else
			{
				CostInfo info = _costBookKeeper[document];
				// Stop adding if the tick if out of the range
				if (info.LastTicks > 0 && ticks - info.LastTicks < Interval)
				{
					info.Duration += ticks - info.LastTicks;
				}
				info.LastTicks = ticks;
				_costBookKeeper[document] = info;
			}
			return _costBookKeeper[document].Duration;
		}

		public event EventHandler CostTick;
		#endregion

		private WCostRecovery() { }

		#region IDisposable implementation
		private bool disposedValue = false;

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					_costBookKeeper.Clear();
					_costBookKeeper = null;
				}

				if (_hHook != IntPtr.Zero)
				{
					NativeMethods.UnhookWindowsHookEx(_hHook);
					_hHook = IntPtr.Zero;
				}

				// Clearing the static instance lets Instance() create and hook a new object after
				// disposal.
				_instance = null;
				disposedValue = true;
			}
		}

		~WCostRecovery()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		/// <summary>
		/// The hook is installed on the calling thread only, so input is seen only for messages
		/// pumped on that thread. Not guarded against concurrent first calls.
		/// </summary>
		public static WCostRecovery Instance()
		{
			if (_instance == null)
			{
				_instance = new WCostRecovery();
				// The delegate is stored in a field so the native hook keeps a live reference to
				// it.
				_instance.HookProcedure = new NativeMethods.HookProc(_instance.GetMsgProc);
				_instance._hHook = NativeMethods.SetWindowsHookEx(NativeMethods.WH_GETMESSAGE, _instance.HookProcedure, IntPtr.Zero, NativeMethods.GetCurrentThreadId());
			}
			return _instance;
		}

		protected void OnCostTick(object sender, EventArgs args)
		{
			if (CostTick != null)
			{
				CostTick(this, new EventArgs());
			}
		}

		private class CostInfo
		{
			public long Duration { get; set; }
			public long LastTicks { get; set; }
		}

		private int GetMsgProc(int nCode, IntPtr wParam, IntPtr lParam)
		{
			// if nCode is less than zero, the hook procedure must pass the message to the
			// CallNextHookEx function without further processing and should return the value returned by CallNextHookEx.
			if (nCode < 0)
			{
				return NativeMethods.CallNextHookEx(_hHook, nCode, wParam, lParam);
			}

			// check if message was leave by an application using PM_REMOVE flag
			// if the message was not left by an application using PM_REMOVE flag, we don't want to process this message
			bool processKeyPress = (wParam.ToInt32() == 1);

			if (processKeyPress == true)
			{
				NativeMethods.MSG msg = (NativeMethods.MSG)Marshal.PtrToStructure(lParam, typeof(NativeMethods.MSG));

				if (msg.message == NativeMethods.WM_CHAR || msg.message == NativeMethods.WM_LBUTTONDOWN || msg.message == NativeMethods.WM_RBUTTONDOWN)
				{
					OnCostTick(this, new EventArgs());
				}
			}

			// Always passed on so other hooks in the chain still see the message.
			return NativeMethods.CallNextHookEx(_hHook, nCode, wParam, lParam);
		}
	}
#pragma warning restore IDE1006 // Naming Styles
}
