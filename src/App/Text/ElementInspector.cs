/*
 * Reads UI Automation elements for a desktop recorder and turns them into text and JSON.
 * GetElementValueText pulls a value through the legacy IAccessible pattern. GetElementLabel falls
 * back from that value to the name, automation id and class name, and finally to the control type
 * id. BuildSpyElementJson calls both, gathers element and parent properties plus shared
 * RecorderState values, and emits one compact JSON string. Each public method catches its own
 * failures, logs the unauthorized, SEH and COM cases, and returns null instead of throwing.
 */
using System;
using Interop.UIAutomationCore;
using Microsoft.CSharp.RuntimeBinder;
using VelnoTo;
using DesktopRecorderPOC;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

namespace App.Text
{
    /// <summary>
    /// Holds only static methods and keeps no fields of its own.
    /// </summary>
    internal class ElementInspector
    {
        /// <summary>
        /// These attributes let the catch blocks see corrupted state exceptions, such as access
        /// violations raised inside COM calls, which .NET Framework would otherwise not deliver to
        /// managed handlers.
        /// </summary>
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static string GetElementValueText(IUIAutomationElement element)
        {
            string value;

            try
            {
                // The dynamic conversion lets the returned COM object be assigned to the legacy
                // IAccessible pattern interface. Any failure here falls into the catch blocks
                // below.
                IUIAutomationLegacyIAccessiblePattern legacyPattern = (dynamic)element.GetCurrentPattern(10018);
                // Elements whose lowered localized control type is link, listitem, dataitem,
                // listview or graphic are skipped, so for them this method always returns null.
                if (legacyPattern != null && element.CurrentLocalizedControlType.ToLower() != "link" && element.CurrentLocalizedControlType.ToLower() != "listitem" && element.CurrentLocalizedControlType.ToLower() != "dataitem" && element.CurrentLocalizedControlType.ToLower() != "listview" && element.CurrentLocalizedControlType.ToLower() != "graphic")
                {
                    value = legacyPattern.CurrentValue;
                    // Null and empty both count as no value. A whitespace-only value such as " "
                    // is still returned, unlike the trimmed checks in GetElementLabel.
                    if (value != "" && value != null)
                    {
                        return value;
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.LogError("ex2", ex.ToString());
            }
            catch (SEHException ex2)
            {
                Logger.LogError("sehException1", ex2.ToString());
            }
            catch (COMException ex3)
            {
                Logger.LogError("comEx1", ex3.ToString());
            }
            catch (Exception)
            {
            }
            // Reached for a skipped control type, a missing pattern, an empty value, or any caught
            // exception.
            return null;
        }

        /// <summary>
        /// Produces a readable label. It prefers the legacy value, then the first non-blank of
        /// name, automation id and class name, then the control type id as text. Example: value
        /// empty, Name "  ", AutomationId "okButton" gives "okButton".
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static string GetElementLabel(IUIAutomationElement element)
        {
            string currentName;
            string currentAutomationId;
            string text;
            string currentClassName;

            try
            {
                IUIAutomationLegacyIAccessiblePattern legacyPattern = (dynamic)element.GetCurrentPattern(10018);
                if (legacyPattern != null && element.CurrentLocalizedControlType.ToLower() != "link" && element.CurrentLocalizedControlType.ToLower() != "listitem" && element.CurrentLocalizedControlType.ToLower() != "dataitem" && element.CurrentLocalizedControlType.ToLower() != "listview" && element.CurrentLocalizedControlType.ToLower() != "graphic")
                {
                    // A failure while reading the value does not abort the method. The catch runs
                    // the same fallback chain as below, and if that chain throws too, the
                    // exception reaches the outer handlers.
                    try
                    {
                        text = legacyPattern.CurrentValue;
                        if (text != "" && text != null)
                        {
                            return text;
                        }
                    }
                    catch (Exception)
                    {
                        currentName = element.CurrentName;
                        // Trim is used only to test for blankness; the returned text keeps its
                        // original spacing.
                        if (currentName != null && currentName.Trim() != "")
                        {
                            text = element.CurrentName;
                        }
                        else
                        {
                            currentAutomationId = element.CurrentAutomationId;
                            if (currentAutomationId != null && currentAutomationId.Trim() != "")
                            {
                                text = element.CurrentAutomationId;
                            }
                            else
                            {
                                currentClassName = element.CurrentClassName;
                                if (currentClassName != null && currentClassName.Trim() != "")
                                {
                                    text = element.CurrentClassName;
                                }
                                else
                                {
                                    text = element.CurrentControlType.ToString();
                                }
                            }
                        }
                        return text;
                    }
                }
                // Reached when the pattern is missing, the control type is excluded, or the value
                // is null or empty.
                currentName = element.CurrentName;
                if (currentName != null && currentName.Trim() != "")
                {
                    text = element.CurrentName;
                }
                else
                {
                    currentAutomationId = element.CurrentAutomationId;
                    if (currentAutomationId != null && currentAutomationId.Trim() != "")
                    {
                        text = element.CurrentAutomationId;
                    }
                    else
                    {
                        currentClassName = element.CurrentClassName;
                        if (currentClassName != null && currentClassName.Trim() != "")
                        {
                            text = element.CurrentClassName;
                        }
                        else
                        {
                            // This last resort is never blank, because it is the control type id
                            // written as decimal digits.
                            text = element.CurrentControlType.ToString();
                        }
                    }
                }
                return text;
            }
            catch (UnauthorizedAccessException ex2)
            {
                Logger.LogError("ex2", ex2.ToString());
            }
            catch (SEHException ex3)
            {
                Logger.LogError("sehException1", ex3.ToString());
            }
            catch (COMException ex4)
            {
                Logger.LogError("comEx1", ex4.ToString());
            }
            catch (Exception)
            {
            }
            // A null label comes only from an exception caught above.
            return null;
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static string BuildSpyElementJson(IUIAutomationElement element, IUIAutomationElement parentElement, int siblingIndex)
        {
            // Holds the string "true" or "false", not a bool, and is written that way into the
            // JSON.
            string isSibling = null;
            try
            {
                isSibling = "false";
                // Probes the window under the element's top-left corner. When that window's
                // automation element has the same control type as this element, isSibling becomes
                // "true".
                NativeMethods.NativePoint point = new NativeMethods.NativePoint
                {
                    X = element.CurrentBoundingRectangle.left,
                    Y = element.CurrentBoundingRectangle.top
                };
                IntPtr windowHandle = NativeMethods.WindowFromPoint(point);
                // If no window lies under that point the handle is zero and isSibling stays
                // "false".
                if (windowHandle != IntPtr.Zero)
                {
                    IUIAutomationElement windowElement = RecorderState.Automation.ElementFromHandle(windowHandle);
                    if (element.CurrentControlType == windowElement.CurrentControlType)
                    {
                        isSibling = "true";
                    }
                }
                // X and Y here hold the cursor position, not element coordinates. Position is
                // carried by boundingRectangle.
                SpyElementProperties spyElementProperties = new SpyElementProperties
                {
                    name = UiElementReader.ReadElementValue(element, element.CurrentName),
                    Text = ElementInspector.GetElementValueText(element),
                    tagName = element.CurrentLocalizedControlType,
                    logicalname = ElementInspector.GetElementLabel(element),
                    boundingRectangle = element.CurrentBoundingRectangle.ToString(),
                    X = RecorderState.CursorX.ToString(),
                    Y = RecorderState.CursorY.ToString(),
                    height = (element.CurrentBoundingRectangle.bottom - element.CurrentBoundingRectangle.top).ToString(),
                    width = (element.CurrentBoundingRectangle.right - element.CurrentBoundingRectangle.left).ToString(),
                    isEnabled = element.CurrentIsEnabled.ToString(),
                    processId = element.CurrentProcessId.ToString(),
                    nativeWindowHandle = element.CurrentNativeWindowHandle.ToString(),
                    controlType = element.CurrentControlType.ToString(),
                    isContentElement = element.CurrentIsContentElement.ToString(),
                    isControlElement = element.CurrentIsControlElement.ToString(),
                    className = UiElementReader.ReadClassName(element, element.CurrentClassName),
                    Id = UiElementReader.ReadAutomationId(element, element.CurrentAutomationId)
                };
                // The parent's X and Y are its rectangle's left and top, unlike the element's.
                // Width is right minus left, so left 100 and right 300 give "200". A null
                // parentElement throws here and the method returns null.
                ParentElementProperties parentElementProperties = new ParentElementProperties
                {
                    name = parentElement.CurrentName,
                    text = parentElement.CurrentName,
                    boundingRectangle = parentElement.CurrentBoundingRectangle.ToString(),
                    X = parentElement.CurrentBoundingRectangle.left.ToString(),
                    Y = parentElement.CurrentBoundingRectangle.top.ToString(),
                    height = (parentElement.CurrentBoundingRectangle.bottom - parentElement.CurrentBoundingRectangle.top).ToString(),
                    width = (parentElement.CurrentBoundingRectangle.right - parentElement.CurrentBoundingRectangle.left).ToString(),
                    isEnabled = parentElement.CurrentIsEnabled.ToString(),
                    processId = parentElement.CurrentProcessId.ToString(),
                    nativeWindowHandle = parentElement.CurrentNativeWindowHandle.ToString(),
                    controlType = parentElement.CurrentControlType.ToString(),
                    isContentElement = parentElement.CurrentIsContentElement.ToString(),
                    isControlElement = parentElement.CurrentIsControlElement.ToString(),
                    className = parentElement.CurrentClassName,
                    id = parentElement.CurrentAutomationId,
                    title = RecorderState.WindowTitle
                };
                spyElementProperties.parent = parentElementProperties;
                // Round-trips through JObject so extra properties can be placed at set positions.
                // This needs the serialized object to contain "name" and "parent"; otherwise
                // Property returns null and the next call throws.
                string value = JsonConvert.SerializeObject(spyElementProperties);
                JObject jobject = JsonConvert.DeserializeObject<JObject>(value);
                // Each AddAfterSelf on name inserts directly after name, so these four end up in
                // reverse order: name, UI, unscaledY, dpiScaling, document.
                jobject.Property("name").AddAfterSelf(new JProperty("document", RecorderState.WindowTitle));
                jobject.Property("name").AddAfterSelf(new JProperty("dpiScaling", RecorderState.LastY.ToString()));
                jobject.Property("name").AddAfterSelf(new JProperty("unscaledY", RecorderState.LastX.ToString()));
                jobject.Property("name").AddAfterSelf(new JProperty("UI", ElementTextExtractor.BuildElementPath(element)));
                // The same reversal happens after parent, giving isSibling, then siblingPosition
                // when present, then ScaledX, then ScaledY.
                jobject.Property("parent").AddAfterSelf(new JProperty("ScaledY", RecorderState.CursorY.ToString()));
                jobject.Property("parent").AddAfterSelf(new JProperty("ScaledX", RecorderState.CursorX.ToString()));
                // siblingIndex is used only here, so any nonzero value simply omits
                // siblingPosition.
                if (siblingIndex == 0)
                {
                    // FetchRemoteText receives the element's width and height; a rectangle from
                    // (100,50) to (300,80) passes 200 and 30.
                    jobject.Property("parent").AddAfterSelf(new JProperty("siblingPosition", RecorderHelpers.FetchRemoteText(element.CurrentBoundingRectangle.right - element.CurrentBoundingRectangle.left, element.CurrentBoundingRectangle.bottom - element.CurrentBoundingRectangle.top)));
                }
                jobject.Property("parent").AddAfterSelf(new JProperty("isSibling", isSibling));
                // Formatting.None keeps the whole result on one line.
                string json = JsonConvert.SerializeObject(jobject, Newtonsoft.Json.Formatting.None);
                // The JSON is written to standard output as well as returned.
                Console.WriteLine(json);
                return json;
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.LogError("ex2", ex.ToString());
            }
            catch (SEHException ex2)
            {
                Logger.LogError("sehException1", ex2.ToString());
            }
            catch (COMException ex3)
            {
                Logger.LogError("comEx1", ex3.ToString());
            }
            catch (Exception)
            {
            }
            // Any failure, including a property read that throws on either element, yields null.
            return null;
        }
    }
}
