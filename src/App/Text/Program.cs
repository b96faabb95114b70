using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using Interop.UIAutomationCore;
using VelnoTo;

namespace App.Text
{
	internal class Program
	{
		[STAThread]
		static void Main()
		{
			AnswerMissingResourceBlank();
			Start();
		}

		/// <summary>
		/// Kept out of Main: Mono runs the static initialisers of the classes a method touches when
		/// it compiles that method, and RecorderState's reads the string table.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static void Start()
		{
			RecorderState.Automation = (IUIAutomation)new CUIAutomation();
			ElementHierarchy.startSpyDataSender();
			new Thread(ElementHierarchy.sendEventData) { IsBackground = true }.Start();
			new Thread(WatchInput) { IsBackground = true }.Start();
			RecorderHelpers.RunHighlightLoop();
		}

		/// <summary>
		/// This build has no string table resource: a manifest resource that is not found is
		/// answered with a blank table, so every hidden string reads as the empty string.
		/// </summary>
		internal static void AnswerMissingResourceBlank()
		{
			AppDomain.CurrentDomain.ResourceResolve += (sender, args) => new BlankResource();
		}

		class BlankResource : Assembly
		{
			public override Stream GetManifestResourceStream(string name)
			{
				// Three skipped bytes, the flags byte stored inverted (neither DES nor deflate once
				// inverted), then a zero length at every offset that StringTable reads.
				byte[] table = new byte[4100];
				table[3] = 0xFF;
				return new MemoryStream(table);
			}
		}

		/// <summary>
		/// Polls the pointer, the left button and the keys every 20 ms: the element under a resting
		/// pointer is spied, a click and the text typed up to Enter are recorded.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		static void WatchInput()
		{
			System.Drawing.Point last = Control.MousePosition, spied = System.Drawing.Point.Empty;
			int restedSince = Environment.TickCount, lastClickTime = 0;
			IUIAutomationElement pressed = null, lastClicked = null, target = null;
			bool[] down = new bool[256];
			while (true)
			{
				try
				{
					System.Drawing.Point point = Control.MousePosition;
					tagPOINT pt = new tagPOINT { x = point.X, y = point.Y };
					if (point != last)
					{
						last = point;
						restedSince = Environment.TickCount;
					}
					else if (point != spied && Environment.TickCount - restedSince >= 300 && RecorderState.ClickX == 0)
					{
						spied = point;
						RecorderState.CursorPoint = pt;
						RecorderState.HoveredElement = RecorderState.Automation.ElementFromPoint(pt);
						RecorderState.RootElement = RecorderState.Automation.ElementFromHandle(NativeMethods.WindowFromPoint(new NativeMethods.NativePoint { X = point.X, Y = point.Y }));
						RecorderState.WindowTitle = RecorderState.RootElement.CurrentName;
						RecorderState.CursorX = point.X;
						RecorderState.CursorY = point.Y;
						ElementHierarchy.ThreadForSpy();
					}
					for (int key = 1; key < 256; key++)
					{
						bool isDown = NativeMethods.GetAsyncKeyState(key) < 0;
						if (isDown == down[key])
						{
							continue;
						}
						down[key] = isDown;
						if (key == (int)Keys.LButton && isDown)
						{
							// The click may change the screen, so the element is read on the press.
							RecorderState.ClickX = point.X;
							RecorderState.ClickY = point.Y;
							pressed = RecorderState.Automation.ElementFromPoint(pt);
							ElementSnapshot.CaptureSnapshot(pressed);
							ElementTextExtractor.CachePrimaryPath(pressed);
							ElementTextExtractor.CacheSecondaryPath(pressed);
						}
						else if (key == (int)Keys.LButton)
						{
							RecorderState.ClickCount = pressed == lastClicked && Environment.TickCount - lastClickTime <= SystemInformation.DoubleClickTime ? 2 : 1;
							lastClicked = pressed;
							lastClickTime = Environment.TickCount;
							Record(pressed, ElementInspector.GetElementValueText(pressed));
							target = pressed;
							RecorderState.ClickX = 0;
							RecorderState.ClickY = 0;
						}
						else if (isDown && key == (int)Keys.Back)
						{
							StringListUtils.RemoveLastItem(RecorderState.TypedKeys);
						}
						else if (isDown && key == (int)Keys.Enter)
						{
							if (target != null)
							{
								Record(target, StringListUtils.JoinStrings(RecorderState.TypedKeys));
							}
							RecorderState.TypedKeys.Clear();
						}
						else if (isDown)
						{
							string name = ((Keys)key).ToString();
							bool shift = NativeMethods.GetAsyncKeyState((int)Keys.ShiftKey) < 0;
							bool caps = (NativeMethods.GetKeyState((int)Keys.CapsLock) & 1) != 0;
							string text = shift ? (caps ? StringListUtils.MapKeyToValueD(name) : StringListUtils.MapKeyToValueB(name))
								: (caps ? StringListUtils.MapKeyToValueC(name) : StringListUtils.MapKeyToValueA(name));
							if (text != "")
							{
								RecorderState.TypedKeys.Add(text);
							}
						}
					}
				}
				catch (Exception ex)
				{
					Logger.LogError("WatchInput", ex.ToString());
				}
				Thread.Sleep(20);
			}
		}

		static void Record(IUIAutomationElement element, string stepData)
		{
			ActionRecorder.RecordAction(RoleMapper.GetRoleName(element), element, RecorderState.Automation.ControlViewWalker.GetParentElement(element), stepData);
		}
	}
}
