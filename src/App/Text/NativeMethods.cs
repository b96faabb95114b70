/*
 * Declares user32 window and keyboard functions for direct P/Invoke calls; the class holds no
 * state, and each method marshals straight to the native export named in its attribute.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace App.Text
{
	internal class NativeMethods
	{
		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "GetWindowLong")]
		internal static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

		/// <summary>
		/// Only this import sets SetLastError, so Marshal.GetLastWin32Error is meaningful after
		/// this call and not after the others.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow", SetLastError = true)]
		internal static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SetWindowLong")]
		internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SetWindowPos", ExactSpelling = true)]
		internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int uFlags);

		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "ShowWindow", ExactSpelling = true)]
		internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		/// <summary>
		/// Sequential layout of two ints matches the native POINT, which WindowFromPoint takes by
		/// value.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct NativePoint
		{
			public int X;
			public int Y;
		}

		[DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
		internal static extern IntPtr WindowFromPoint(NativePoint point);

		/// <summary>
		/// The high bit of the result is set when the key is down at the moment of the call.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetAsyncKeyState")]
		internal static extern short GetAsyncKeyState(int vKey);

		/// <summary>
		/// Unlike GetAsyncKeyState, this reflects key state as of the last message read, and the
		/// low bit gives the toggle state.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetKeyState")]
		internal static extern short GetKeyState(int nVirtKey);
	}
}
