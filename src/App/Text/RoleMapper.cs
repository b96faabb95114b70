/*
 * Maps a UI Automation element's localized control type to a role string from the string table,
 * comparing the lower-cased type against a fixed sequence of table entries and taking the first
 * match. One branch also depends on RecorderState.ClickCount. Any failure reading the element is
 * logged and yields the same default string as an unmatched type.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using Interop.UIAutomationCore;

namespace App.Text
{
	internal class RoleMapper
	{
		/// <summary>
		/// The attribute lets this method's catch blocks also receive corrupted-state exceptions
		/// raised in native automation code, instead of letting them end the process.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		public static string GetRoleName(IUIAutomationElement element)
		{
			string result;
			try
			{
				// A null control type throws on ToLower and lands in the general catch, returning
				// the default.
				string controlType = element.CurrentLocalizedControlType;
				if (controlType.ToLower().Equals(StringTable.GetString(2599)))
				{
					result = StringTable.GetString(2624);
				}
				else if (controlType.ToLower().Equals(StringTable.GetString(2305)))
				{
					result = StringTable.GetString(167);
				}
				else if (controlType.ToLower().Equals(StringTable.GetString(2667)))
				{
					result = StringTable.GetString(2686);
				}
				else if (controlType.ToLower().Equals(StringTable.GetString(1425)))
				{
					result = StringTable.GetString(2723);
				}
				else if (controlType.ToLower().Equals(StringTable.GetString(2752)))
				{
					result = StringTable.GetString(2769);
				}
				else if (controlType.ToLower().Equals(StringTable.GetString(2296)))
				{
					result = StringTable.GetString(2802);
				}
				else if (controlType.ToLower().Equals(StringTable.GetString(2829)))
				{
					result = StringTable.GetString(2846);
				}
				else if (controlType.ToLower().Equals(StringTable.GetString(2879)))
				{
					result = StringTable.GetString(2902);
				}
				else if (controlType.ToLower().Equals(StringTable.GetString(1642)))
				{
					// For this control type, a single click and any other count produce different
					// role strings.
					if (RecorderState.ClickCount == 1)
					{
						result = StringTable.GetString(2941);
					}
					else
					{
						result = StringTable.GetString(2982);
					}
				}
				else
				{
					result = StringTable.GetString(408);
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				Logger.LogError(StringTable.GetString(1), ex.ToString());
				result = StringTable.GetString(408);
			}
			catch (SEHException ex2)
			{
				Logger.LogError(StringTable.GetString(1), ex2.ToString());
				result = StringTable.GetString(408);
			}
			catch (COMException ex3)
			{
				Logger.LogError(StringTable.GetString(56), ex3.ToString());
				result = StringTable.GetString(408);
			}
			catch (Exception ex4)
			{
				Logger.LogError(StringTable.GetString(693), ex4.ToString());
				result = StringTable.GetString(408);
			}
			return result;
		}
	}
}
