/*
 * Builds text descriptions of UI Automation elements from their name, automation id or class name
 * plus a fixed table suffix, returning null when the property name argument is blank. For one
 * control type, ReadElementValue also reads the element's current value through the value, text
 * and range-value patterns. It suppresses the result when that value, or the keys recorded in
 * RecorderState, match the element's name.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using Interop.UIAutomationCore;

namespace App.Text
{
	internal class UiElementReader
	{
		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		public static string ReadElementValue(IUIAutomationElement element, string propertyName)
		{
			if (propertyName == null || propertyName.Trim() == "")
			{
				return null;
			}
			int retryCount = 0;
			string result;
			try
			{
				if (element.CurrentLocalizedControlType == StringTable.GetString(287))
				{
					string elementValue = null;
					// Pattern ids 10002, 10014 and 10003 are the UI Automation value, text and
					// range-value patterns; each one present overwrites the previous value, so
					// range value wins over text and text wins over value.
					IUIAutomationValuePattern valuePattern = (dynamic)element.GetCurrentPattern(10002);
					if (valuePattern != null)
					{
						elementValue = valuePattern.CurrentValue;
					}
					IUIAutomationTextPattern textPattern = (dynamic)element.GetCurrentPattern(10014);
					if (textPattern != null)
					{
						// Document text is capped at 256 characters.
						elementValue = textPattern.DocumentRange.GetText(256);
						Console.WriteLine(StringTable.GetString(2488) + elementValue);
					}
					IUIAutomationRangeValuePattern rangeValuePattern = (dynamic)element.GetCurrentPattern(10003);
					if (rangeValuePattern != null)
					{
						elementValue = rangeValuePattern.CurrentValue.ToString();
					}
					if (elementValue == element.CurrentName)
					{
						return null;
					}
					// Also suppressed when StringListUtils.JoinStrings of RecorderState.TypedKeys
					// equals the element's name.
					if (StringListUtils.JoinStrings(RecorderState.TypedKeys) == element.CurrentName)
					{
						return null;
					}
				}
				return element.CurrentName + StringTable.GetString(2505);
			}
			catch (UnauthorizedAccessException ex)
			{
				Logger.LogError(StringTable.GetString(1), ex.ToString());
				result = null;
			}
			catch (SEHException ex2)
			{
				Logger.LogError(StringTable.GetString(1963), ex2.ToString());
				// A native fault yields a placeholder built from the property name and the retry
				// counter instead of null.
				return propertyName + StringTable.GetString(2543) + retryCount + StringTable.GetString(2546);
			}
			catch (COMException ex3)
			{
				Logger.LogError(StringTable.GetString(56), ex3.ToString());
				result = null;
			}
			catch (Exception ex4)
			{
				Logger.LogError(StringTable.GetString(2512), ex4.ToString());
				result = null;
			}
			return result;
		}

		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		public static string ReadAutomationId(IUIAutomationElement element, string propertyName)
		{
			if (propertyName == null || propertyName.Trim() == "")
			{
				return null;
			}
			// There is no try block here, so automation errors reach the caller.
			return element.CurrentAutomationId + StringTable.GetString(2505);
		}

		[HandleProcessCorruptedStateExceptions]
		[SecurityCritical]
		public static string ReadClassName(IUIAutomationElement element, string propertyName)
		{
			if (propertyName == null || propertyName.Trim() == "")
			{
				return null;
			}
			return element.CurrentClassName + StringTable.GetString(2505);
		}
	}
}
