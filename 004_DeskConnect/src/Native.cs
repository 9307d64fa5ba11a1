/*
 * Sends a message registered under a fixed name to every top-level window owned by one process,
 * with a caller-chosen integer as wParam. The constructor registers the message and binds the
 * callback. ShowMinimizedZeroMainWindow stores the value and enumerates windows, and DisplayWindow
 * matches each window's owning process id against the target.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DeskConnect
{
	public class Native
	{
		#region dll
		delegate bool CallBack(IntPtr hwnd, IntPtr lParam);

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		static extern int EnumWindows(CallBack callback, int param);

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[System.Runtime.InteropServices.DllImport("user32.dll",
			  CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern uint RegisterWindowMessage(String lpString);

		[System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
		static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);


		[System.Runtime.InteropServices.DllImport("user32.dll")]
		static extern int SetForegroundWindow(IntPtr hwnd);

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		static extern int ShowWindow(IntPtr hwnd, SW iCmdShow);

		#endregion

		enum SW : int
		{
			HIDE = 0,
			SHOWNORMAL = 1,
			SHOWMINIMIZED = 2,
			SHOWMAXIMIZED = 3,
			SHOWNOACTIVATE = 4,
			RESTORE = 9,
			SHOWDEFAULT = 10,
		};

		private Process process;
		private CallBack callBack;
		private uint wm_deskalarm;
		private int value;

		private Native()
		{ }

		public Native(Process process)
			: base()
		{
			// The field keeps the delegate referenced for as long as this object lives, so the
			// callback handed to native code is not collected.
			this.callBack = new CallBack(DisplayWindow);
			this.process = process;
			// RegisterWindowMessage returns the same id for the same string in every process, so
			// the receiving window can recognise the message.
			this.wm_deskalarm = RegisterWindowMessage("DeskConnectSync");
		}

		public void ShowMinimizedZeroMainWindow(int value)
		{
			// The value reaches DisplayWindow through this field, because EnumWindows is given 0
			// as its lParam.
			this.value = value;
			EnumWindows(callBack, 0);
		}

		private bool DisplayWindow(IntPtr hWnd, IntPtr lParam)
		{
			#region Nachricht an das eigene Fenster senden

			uint prcID = 0;
			GetWindowThreadProcessId(hWnd, out prcID);

			if (prcID == process.Id)
			{
				// Fenster des Prozesses gefunden: nur dessen CommunicationForm wertet die Nachricht aus
				SendMessage(hWnd, (int)wm_deskalarm, (IntPtr)value, IntPtr.Zero);
			}

			#endregion

			return true; // continue enumeration
		}
	}
}
