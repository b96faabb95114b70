/*
 * Turns one recorded user action on a UI Automation element into a compact JSON step and appends
 * it to RecorderState.EventQueue. Based on the action type and RecorderState.RetryCount, it first
 * picks a path string and a popup marker, probing the window under a screen point where needed. It
 * then fills a single ElementRecord from one of three sources: ElementSnapshot, SpyConstants, or
 * the live element and its parent. The serialized step is re-parsed so that extra properties can
 * be placed at fixed positions and a stepData object appended. Several RecorderState fields are
 * read and then cleared here, so callers must set them before the matching step is recorded.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using Interop.UIAutomationCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace App.Text {
    /// <summary>
    /// Has no instance state; all input comes from the arguments and from the static RecorderState,
    /// ElementSnapshot and SpyConstants values.
    /// </summary>
    internal class ActionRecorder {
        /// <summary>
        /// Under .NET Framework these attributes let the catch blocks below receive corrupted-state
        /// exceptions, such as access violations raised inside the COM calls, instead of letting
        /// them end the process.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public static void RecordAction(
            string actionType,
            IUIAutomationElement element,
            IUIAutomationElement parentElement,
            string stepData) {
            try {
                // Each branch below sets these locals; whatever they hold when the branches finish
                // is what goes into the JSON.
                string elementPath = null;
                string windowTitle = RecorderState.RecordingName;
                string popupType = null;
                // These sizes stay 0 whenever the bounds read below is skipped, and zeros are then
                // what FetchRemoteText receives further down.
                int elementHeight = 0;
                int elementWidth = 0;
                // The element's bounds are skipped for action type 167 and for RetryCount 2, 3 or
                // 4, because those steps take their record from SpyConstants. Example: left 100,
                // right 250, top 40, bottom 70 gives height 30 and width 150.
                if (actionType != StringTable.GetString(167)) {
                    if (RecorderState.RetryCount != 2 &&
                        RecorderState.RetryCount != 3 &&
                        RecorderState.RetryCount != 4) {
                        elementHeight = element.CurrentBoundingRectangle.bottom - element.CurrentBoundingRectangle.top;
                        elementWidth = element.CurrentBoundingRectangle.right - element.CurrentBoundingRectangle.left;
                    }
                }
                // Action types 198 and 241 default to popup marker 278. They switch to 296 only
                // when the window under the element's top-left corner reports the localized
                // control type in entry 287.
                if (actionType == StringTable.GetString(198)
                    || actionType == StringTable.GetString(241)) {
                    popupType = StringTable.GetString(278);
                    var point = new NativeMethods.NativePoint {
                        X = element.CurrentBoundingRectangle.left,
                        Y = element.CurrentBoundingRectangle.top
                    };
                    // WindowFromPoint takes screen coordinates and returns a zero handle when no
                    // window is there, so the marker then stays at 278.
                    var popupWindowHandle = NativeMethods.WindowFromPoint(point);
                    if (popupWindowHandle != IntPtr.Zero) {
                        var popupElement = RecorderState.Automation.ElementFromHandle(popupWindowHandle);
                        // Only the window element's text is lower-cased, so the table entry must
                        // already be lower case to ever match.
                        if (popupElement.CurrentLocalizedControlType.ToLower().Equals(StringTable.GetString(287))) {
                            popupType = StringTable.GetString(296);
                        }
                    }
                    // The stored SecondaryPath is used once as the path and then cleared, so the
                    // next step does not reuse it.
                    elementPath = RecorderState.SecondaryPath;
                    // A null or empty FilterText falls back to RecordingName, which is also the
                    // starting value set above.
                    if (RecorderState.FilterText != null && RecorderState.FilterText != "") {
                        windowTitle = RecorderState.FilterText;
                    } else {
                        windowTitle = RecorderState.RecordingName;
                    }
                    RecorderState.SecondaryPath = null;

                } else if (actionType == StringTable.GetString(303)) {
                    popupType = StringTable.GetString(278);
                    var point = new NativeMethods.NativePoint {
                        X = element.CurrentBoundingRectangle.left,
                        Y = element.CurrentBoundingRectangle.top
                    };
                    var popupWindowHandle = NativeMethods.WindowFromPoint(point);
                    if (popupWindowHandle != IntPtr.Zero) {
                        var popupElement = RecorderState.Automation.ElementFromHandle(popupWindowHandle);
                        if (popupElement.CurrentLocalizedControlType.ToLower().Equals(StringTable.GetString(348))) {
                            popupType = StringTable.GetString(296);
                        }
                    }
                    elementPath = ElementTextExtractor.BuildElementPath(element);
                    RecorderState.PrimaryTextBoxPath = null;
                } else if (actionType == StringTable.GetString(167)) {
                    popupType = StringTable.GetString(278);
                    elementPath = RecorderState.SourceName;
                    RecorderState.SourceName = null;
                } else {
                    // RetryCount values 2, 3 and 4 probe the fixed point
                    // SpyConstants.PointX/PointY rather than the element. They differ only in the
                    // table entry compared (367, 380, 399), and each consumes SourceName the same
                    // way.
                    if (RecorderState.RetryCount == 2) {
                        popupType = StringTable.GetString(278);
                        var point = new NativeMethods.NativePoint {
                            X = SpyConstants.PointX,
                            Y = SpyConstants.PointY
                        };
                        var popupWindowHandle = NativeMethods.WindowFromPoint(point);
                        if (popupWindowHandle != IntPtr.Zero) {
                            var popupElement = RecorderState.Automation.ElementFromHandle(popupWindowHandle);
                            if (popupElement.CurrentLocalizedControlType.ToLower().Equals(StringTable.GetString(367))) {
                                popupType = StringTable.GetString(296);
                            }
                        }
                        elementPath = RecorderState.SourceName;
                        RecorderState.SourceName = null;
                    } else if (RecorderState.RetryCount == 3) {
                        popupType = StringTable.GetString(278);
                        var point = new NativeMethods.NativePoint {
                            X = SpyConstants.PointX,
                            Y = SpyConstants.PointY
                        };
                        var popupWindowHandle = NativeMethods.WindowFromPoint(point);
                        if (popupWindowHandle != IntPtr.Zero) {
                            var popupElement = RecorderState.Automation.ElementFromHandle(popupWindowHandle);
                            if (popupElement.CurrentLocalizedControlType.ToLower().Equals(StringTable.GetString(380))) {
                                popupType = StringTable.GetString(296);
                            }
                        }
                        elementPath = RecorderState.SourceName;
                        RecorderState.SourceName = null;
                    } else if (RecorderState.RetryCount == 4) {
                        popupType = StringTable.GetString(278);
                        var point = new NativeMethods.NativePoint {
                            X = SpyConstants.PointX,
                            Y = SpyConstants.PointY
                        };
                        var popupWindowHandle = NativeMethods.WindowFromPoint(point);
                        if (popupWindowHandle != IntPtr.Zero) {
                            var popupElement = RecorderState.Automation.ElementFromHandle(popupWindowHandle);
                            if (popupElement.CurrentLocalizedControlType.ToLower().Equals(StringTable.GetString(399))) {
                                popupType = StringTable.GetString(296);
                            }
                        }
                        elementPath = RecorderState.SourceName;
                        RecorderState.SourceName = null;
                    } else if (actionType == StringTable.GetString(408)
                        && element.CurrentLocalizedControlType.ToLower().Equals(
                            StringTable.GetString(348))) {
                        popupType = StringTable.GetString(278);
                        var point = new NativeMethods.NativePoint {
                            X = element.CurrentBoundingRectangle.left,
                            Y = element.CurrentBoundingRectangle.top
                        };
                        var popupWindowHandle = NativeMethods.WindowFromPoint(point);
                        if (popupWindowHandle != IntPtr.Zero) {
                            var popupElement = RecorderState.Automation.ElementFromHandle(popupWindowHandle);
                            if (element.CurrentControlType == popupElement.CurrentControlType) {
                                popupType = StringTable.GetString(296);
                            }
                        }
                        elementPath = ElementTextExtractor.BuildElementPath(element);
                        RecorderState.PrimaryTextBoxPath = null;
                    } else {
                        // This fallback for every other action sets the popup marker the same way
                        // as the branch above. It differs only in how the path is chosen.
                        popupType = StringTable.GetString(278);
                        var point = new NativeMethods.NativePoint {
                            X = element.CurrentBoundingRectangle.left,
                            Y = element.CurrentBoundingRectangle.top
                        };
                        var popupWindowHandle = NativeMethods.WindowFromPoint(point);
                        if (popupWindowHandle != IntPtr.Zero) {
                            var popupElement = RecorderState.Automation.ElementFromHandle(popupWindowHandle);
                            if (element.CurrentControlType == popupElement.CurrentControlType) {
                                popupType = StringTable.GetString(296);
                            }
                        }
                        // A stored PrimaryPath is used as the path only when its last segment's tag
                        // name matches the element's control type; otherwise the path is rebuilt
                        // from the element.
                        if (RecorderState.PrimaryPath != null) {

                            var name = RecorderState.PrimaryPath;

                            // Example: a PrimaryPath ending in "\pane\edit[2]" gives the last
                            // segment "edit[2]", and then the tag "edit". A path with no backslash
                            // is treated as one whole segment. Unlike the popup checks above, this
                            // comparison is case-sensitive.
                            var tagNameArray = name.Split('\\');
                            var tagName = tagNameArray[tagNameArray.Length - 1];
                            tagName = tagName.Split('[')[0].Trim();

                            if (tagName.Equals(element.CurrentLocalizedControlType)) {
                                Console.WriteLine(StringTable.GetString(427) + tagName + StringTable.GetString(456) +
                                    element.CurrentLocalizedControlType);
                                elementPath = RecorderState.PrimaryPath;
                                // Clearing PrimaryPath here makes it apply to one matching step only;
                                // on a mismatch it is kept for a later step.
                                RecorderState.PrimaryPath = null;
                            }
                            else {
                                elementPath = ElementTextExtractor.BuildElementPath(element);

                            }
                        } else {
                            elementPath = ElementTextExtractor.BuildElementPath(element);
                        }
                    }

                }

                // The three shapes below mirror the branches above, and they are tested in the
                // same order. Action types 198/241 win even when RetryCount is 2 to 4.
                var msg = new ActionStep();
                if (actionType == StringTable.GetString(198)
                    || actionType == StringTable.GetString(241)) {
                    msg.action = actionType;
                    msg.popupName = "";

                    // The record is taken from the ElementSnapshot captured earlier rather than
                    // from the element argument. The parent carries the window title and fills
                    // every other field with entry 465.
                    var ls = new List<ElementRecord>();
                    ls.Add(new ElementRecord {
                        name = ElementSnapshot.ElementName,
                        text = ElementSnapshot.ValueText,
                        tagName = ElementSnapshot.LocalizedControlType,
                        logicalname = ElementSnapshot.Label,
                        X = ElementSnapshot.OffsetLeft,
                        Y = ElementSnapshot.OffsetTop,
                        height = ElementSnapshot.Height,
                        width = ElementSnapshot.Width,
                        isEnabled = ElementSnapshot.EnabledFlag,
                        processId = ElementSnapshot.ProcessId,
                        nativeWindowHandle = ElementSnapshot.NativeWindowHandle,
                        controlType = ElementSnapshot.ControlTypeId,
                        isContentElement = ElementSnapshot.ContentElementFlag,
                        isControlElement = ElementSnapshot.ControlElementFlag,
                        className = ElementSnapshot.ClassName,
                        id = ElementSnapshot.AutomationId,
                        title = windowTitle,

                        parent = new DesktopRecorderPOC.ParentElementProperties {
                            name = windowTitle,
                            text = windowTitle,
                            X = StringTable.GetString(465),
                            Y = StringTable.GetString(465),
                            height = StringTable.GetString(465),
                            width = StringTable.GetString(465),
                            isEnabled = StringTable.GetString(465),
                            processId = StringTable.GetString(465),
                            nativeWindowHandle = StringTable.GetString(465),
                            controlType = StringTable.GetString(465),
                            isContentElement = StringTable.GetString(465),
                            isControlElement = StringTable.GetString(465),
                            className = StringTable.GetString(465),
                            title = windowTitle,
                            id = StringTable.GetString(465)
                        }
                    });
                    msg.arguments = ls;
                }
                else if (actionType == StringTable.GetString(167)
                    || RecorderState.RetryCount == 2
                    || RecorderState.RetryCount == 3
                    || RecorderState.RetryCount == 4) {
                    msg.action = actionType;
                    msg.popupName = "";

                    // This uses the fixed SpyConstants values; no live element property is read on
                    // this path.
                    var ls = new List<ElementRecord>();
                    ls.Add(new ElementRecord {
                        name = SpyConstants.Name,
                        text = SpyConstants.Text,
                        tagName = SpyConstants.TagName,
                        logicalname = SpyConstants.LogicalName,
                        X = SpyConstants.X,
                        Y = SpyConstants.Y,
                        height = SpyConstants.Height,
                        width = SpyConstants.Width,
                        isEnabled = SpyConstants.IsEnabled,
                        processId = SpyConstants.ProcessId,
                        nativeWindowHandle = SpyConstants.NativeWindowHandle,
                        controlType = SpyConstants.ControlType,
                        isContentElement = SpyConstants.IsContentElement,
                        isControlElement = SpyConstants.IsControlElement,
                        className = SpyConstants.ClassName,
                        id = SpyConstants.Id,
                        title = windowTitle,

                        parent = new DesktopRecorderPOC.ParentElementProperties {
                            name = windowTitle,
                            text = windowTitle,
                            X = StringTable.GetString(465),
                            Y = StringTable.GetString(465),
                            height = StringTable.GetString(465),
                            width = StringTable.GetString(465),
                            isEnabled = StringTable.GetString(465),
                            processId = StringTable.GetString(465),
                            nativeWindowHandle = StringTable.GetString(465),
                            controlType = StringTable.GetString(465),
                            isContentElement = StringTable.GetString(465),
                            isControlElement = StringTable.GetString(465),
                            className = StringTable.GetString(465),
                            title = windowTitle,
                            id = StringTable.GetString(465)
                        }
                    });
                    msg.arguments = ls;
                } else {
                    msg.action = actionType;
                    msg.popupName = "";

                    var ls = new List<ElementRecord>();
                    // This is the only shape that reads the live element and parentElement. X and
                    // Y are the cursor position, not the element's bounds. A null parentElement
                    // throws here, is caught by the general handler below, and the step is
                    // dropped.
                    ls.Add(new ElementRecord {
                        name = UiElementReader.ReadElementValue(element, element.CurrentName),
                        text = ElementInspector.GetElementValueText(element),
                        tagName = element.CurrentLocalizedControlType,
                        logicalname = ElementInspector.GetElementLabel(element),
                        X = RecorderState.CursorX.ToString(),
                        Y = RecorderState.CursorY.ToString(),
                        height = elementHeight.ToString(),
                        width = elementWidth.ToString(),
                        isEnabled = element.CurrentIsEnabled.ToString(),
                        processId = element.CurrentProcessId.ToString(),
                        nativeWindowHandle = element.CurrentNativeWindowHandle.ToString(),
                        controlType = element.CurrentControlType.ToString(),
                        isContentElement = element.CurrentIsContentElement.ToString(),
                        isControlElement = element.CurrentIsControlElement.ToString(),
                        className = UiElementReader.ReadClassName(element, element.CurrentClassName),
                        id = UiElementReader.ReadAutomationId(element, element.CurrentAutomationId),
                        title = windowTitle,

                        parent = new DesktopRecorderPOC.ParentElementProperties {
                            name = windowTitle,
                            text = windowTitle,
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
                            title = windowTitle
                        }
                    });
                    msg.arguments = ls;
                }

                // The step is serialized and parsed back into a JObject because the extra
                // properties must sit at specific positions relative to existing ones. ActionStep
                // alone cannot express that.
                var request = JsonConvert.SerializeObject(msg, Formatting.None);

                var jo = JsonConvert.DeserializeObject<JObject>(request);
                // The array under entry 468 holds the single record built above. If that key is
                // missing, jarr is null, the indexer throws, and the general catch logs and drops
                // the step.
                var jarr = (JArray)jo[StringTable.GetString(468)];
                JObject value = (JObject)jarr[0];

                if (actionType == StringTable.GetString(198)
                    || actionType == StringTable.GetString(241)) {
                    // Branch 198/241 stores PaddingX/PaddingY as the offsets, and every other
                    // action stores OffsetX/OffsetY.
                    value.Property(StringTable.GetString(487)).AddAfterSelf(new JProperty(StringTable.GetString(490), RecorderState.PaddingY.ToString()));
                    value.Property(StringTable.GetString(487)).AddAfterSelf(new JProperty(StringTable.GetString(495), RecorderState.PaddingX.ToString()));
                } else {
                    value.Property(StringTable.GetString(487)).AddAfterSelf(new JProperty(StringTable.GetString(490), RecorderState.OffsetY.ToString()));
                    value.Property(StringTable.GetString(487)).AddAfterSelf(new JProperty(StringTable.GetString(495), RecorderState.OffsetX.ToString()));
                }
                // Every AddAfterSelf uses the same anchor (entry 487), so each new property lands
                // directly after it. The final order after the anchor is therefore the reverse of
                // insertion: 561, 538, 519, 500, 495, 490.
                value.Property(StringTable.GetString(487)).AddAfterSelf(new JProperty(StringTable.GetString(500), RecorderState.CursorY.ToString()));
                value.Property(StringTable.GetString(487)).AddAfterSelf(new JProperty(StringTable.GetString(519), RecorderState.CursorX.ToString()));
                // Width and height are the values computed at the top, so steps that skipped the
                // bounds pass 0 and 0.
                value.Property(StringTable.GetString(487)).AddAfterSelf(new JProperty(StringTable.GetString(538), RecorderHelpers.FetchRemoteText(elementWidth, elementHeight)));
                value.Property(StringTable.GetString(487)).AddAfterSelf(new JProperty(StringTable.GetString(561), popupType));
                // RecorderState.PrimaryPath may be null here, and null is not equal to an empty
                // string, so a null PrimaryPath still adds the path property, possibly with a null
                // elementPath.
                if(RecorderState.PrimaryPath != "") { 
                    // The path goes after property 570, not after the 487 anchor used for the
                    // properties above.
                    value.Property(StringTable.GetString(570)).AddAfterSelf(new JProperty(StringTable.GetString(581), elementPath));
                }
                var data = (JObject)value[StringTable.GetString(614)];
                // Adding after value places a second object in the same arguments array, after the
                // record. That object holds the fixed pair 627/636 and the caller's stepData under
                // 649.
                value.AddAfterSelf(new JObject(
                    new JProperty(StringTable.GetString(627), StringTable.GetString(636)),
                    new JProperty(StringTable.GetString(649), stepData)));

                var s = JsonConvert.SerializeObject(jo, Formatting.None);

                // PendingText is queued once. IsCapturing then blocks any repeat until something
                // else resets it.
                if (RecorderState.PendingText != null && !RecorderState.IsCapturing) {
                    RecorderHelpers.EnqueuePopupRequest(RecorderState.PendingText);
                    RecorderState.IsCapturing = true;
                }

                // A status update is queued only when the window title changes. A null or empty
                // title is stored as an empty StatusMessage.
                if (windowTitle != RecorderState.StatusMessage) {
                    if (windowTitle == "" || windowTitle == null) {
                        RecorderState.StatusMessage = "";
                    } else {
                        RecorderState.StatusMessage = windowTitle;
                    }
                    RecorderHelpers.EnqueueActionRequest(StringTable.GetString(658), windowTitle);
                }

                // The step is enqueued only when every earlier stage succeeded; any exception
                // above skips this line.
                RecorderState.EventQueue.Enqueue(s);
            } catch (UnauthorizedAccessException e1) {
                // UnauthorizedAccessException and SEHException are logged under the same entry.
                // Every handler leaves the method without queuing the step, whether through return
                // or by falling off the end.
                Logger.LogError(StringTable.GetString(1), e1.ToString());
            } catch (SEHException e1) {
                Logger.LogError(StringTable.GetString(1), e1.ToString());
                return;
            } catch (System.Runtime.InteropServices.COMException e1) {
                // COM failures from UI Automation calls, such as reading a property of an element
                // that has gone away, are logged under their own entry.
                Logger.LogError(StringTable.GetString(56), e1.ToString());
                return;
            } catch (Exception ex) {
                // All other exceptions, including null references and failed casts while building
                // the JSON, end up here.
                Logger.LogError(StringTable.GetString(693), ex.ToString());
                return;
            }
        }
    }
}
