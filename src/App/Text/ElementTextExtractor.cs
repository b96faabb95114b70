/*
 * Builds a path string for a UI Automation element by walking from the element up through at most
 * five ancestors in the control view. At each level it builds one "//" segment and prepends it, so
 * the finished string reads from the highest ancestor reached down to the element. Each segment
 * holds the element's localized control type, followed by class-name, name, automation-id and
 * position fragments chosen by the element's type and its level. BuildElementPath returns the
 * string, while CachePrimaryPath and CacheSecondaryPath run the same walk and write the result
 * into RecorderState. All three use RecorderState.Automation for tree walking and conditions, and
 * each clears and refills RecorderState.HistoryElements, so every call replaces the list left by
 * the previous one. An exception anywhere in the walk is logged and leaves a null result.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Security;

namespace App.Text {
    /// <summary>
    /// Holds static methods only; the class keeps no state of its own and reads and writes
    /// RecorderState instead.
    /// </summary>
    class ElementTextExtractor {
        /// <summary>
        /// Returns the path for element, or null when any step of the walk throws, and an empty
        /// string when element is null because the loop never runs.
        /// HandleProcessCorruptedStateExceptions, together with SecurityCritical, lets the catch
        /// blocks below also receive corrupted-state exceptions such as access violations raised
        /// inside the automation calls, which the .NET Framework otherwise does not pass to managed
        /// catch blocks.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static string BuildElementPath(Interop.UIAutomationCore.IUIAutomationElement element) {
            // Starts as an empty string rather than null because each level prepends to it; the
            // inner catch blocks set it to null, and that null is what the method then returns.
            string xpath = "";
            // The shared list is refilled below with each element whose segment was built, start
            // element first, so after a failure it holds only the levels completed before it.
            RecorderState.HistoryElements.Clear();
            try {
                // Counts completed segments and caps the walk at five; it advances only after a
                // segment has been built.
                int level = 0;
                // Declared outside the loop, so it carries over between levels: when the sibling
                // search is skipped (data item, no parent) or finds no match, the previous level's
                // index is reused, and on the first level it stays 0.
                int locindex = 0;
                // The walk ends when the walker returns no parent, when five segments are built,
                // or when a catch block sets element to null.
                while (element != null && level < 5) {
                    Interop.UIAutomationCore.IUIAutomationElement parent = null;
                    // Data items skip the sibling search, so parent stays null for them and the
                    // position predicate below is never added for them.
                    if (element.CurrentLocalizedControlType.ToLower()
                        != "data item") {
                        parent = RecorderState.Automation.ControlViewWalker.GetParentElement(element);
                        if (parent != null) {
                            // Builds a property condition with property id 30004 and this
                            // element's localized control type string as the value, then collects
                            // the children of parent that match it.
                            Interop.UIAutomationCore.IUIAutomationCondition newcond = RecorderState.Automation.CreatePropertyCondition(30004, element.CurrentLocalizedControlType);
                            Interop.UIAutomationCore.IUIAutomationElementArray sameTypeSiblings = parent.FindAll(Interop.UIAutomationCore.TreeScope.TreeScope_Children, newcond);
                            // The element is located among the matches by its bounding rectangle:
                            // the first match whose left and top edges equal the element's gives
                            // locindex. Example: matches at (left, top) (0,0), (0,30) and (0,60)
                            // with the element at (0,30) give locindex 1. Two matches at the same
                            // corner resolve to the earlier index.
                            for (int elecount = 0; elecount < sameTypeSiblings.Length; elecount++) {
                                if (sameTypeSiblings.GetElement(elecount).CurrentBoundingRectangle.left == element.CurrentBoundingRectangle.left &&
                    sameTypeSiblings.GetElement(elecount).CurrentBoundingRectangle.top == element.CurrentBoundingRectangle.top) {
                                    locindex = elecount;
                                    break;
                                }
                            }

                        }
                    }
                    // Failures from here on are caught by the handlers at the end of this try,
                    // which stop the walk; a failure in the sibling search above skips them and
                    // reaches the outer handlers instead.
                    try {
                        string prp = null;
                        if (element.CurrentClassName != null) {
                            // The class-name fragment is left out for empty class names, for names
                            // containing SysLink or <null>, and for the three listed runtime class
                            // names; otherwise prp starts with it.
                            if (element.CurrentClassName != null
                            && element.CurrentClassName.Length > 0
                            && !element.CurrentClassName.Contains("SysLink")
                            && !element.CurrentClassName.Contains("<null>")
                            && !element.CurrentClassName.Contains("RuntimeClass_DesktopChildSiteBridge")
                            && !element.CurrentClassName.Contains("RuntimeClass_Windows_UI_Input_InputActivationListenerSite")
                            && !element.CurrentClassName.Contains("RuntimeClass_DirectUI_mshtml_CAccessibleRangeWrapper")
                            ) {
                                prp = "[@classname='" + element.CurrentClassName;
                            }
                        }

                        // A data item's own name is not used. RecorderState.WindowTitle stands in
                        // for it.
                        if (element.CurrentName != null) {

                            // The element's own name is appended for any type other than document
                            // and listitem, which includes data item, provided the class name
                            // holds none of the three runtime class names and the name is
                            // non-empty. So the WindowTitle branch is taken only by a data item
                            // with a non-empty name whose class name contains one of those runtime
                            // class names.
                            if (element.CurrentLocalizedControlType != "document"
                                && element.CurrentLocalizedControlType != "listitem"
                                && !element.CurrentClassName.Contains("RuntimeClass_DesktopChildSiteBridge")
                                && !element.CurrentClassName.Contains("RuntimeClass_Windows_UI_Input_InputActivationListenerSite")
                                && !element.CurrentClassName.Contains("RuntimeClass_DirectUI_mshtml_CAccessibleRangeWrapper")
                                && element.CurrentName.Length > 0
                                ) {
                                prp = prp + "[contains(@name,'" + element.CurrentName;
                            } else if (element.CurrentLocalizedControlType == "data item") {
                                if (element.CurrentName.Length > 0) {
                                    prp = prp + "[contains(@name,'" + RecorderState.WindowTitle;
                                }
                            }
                        }

                        // An automation id that parses as an int, such as 1001, is left out; only
                        // ids that are not whole numbers are appended.
                        if (element.CurrentAutomationId.Length > 0) {
                            int intvalue;
                            bool result = int.TryParse(element.CurrentAutomationId, out intvalue);
                            if (!result) {
                                prp = prp + "[@automationid='" + element.CurrentAutomationId;
                            }
                        }

                        if (element != null) {
                            if (element.CurrentLocalizedControlType.ToLower()
                        != "data item") {
                                // The position predicate is added only on the first two levels,
                                // and only when a parent was found and the name differs from
                                // WindowTitle. Higher levels are located by class, name and id
                                // alone.
                                if ((element.CurrentName != RecorderState.WindowTitle)
                            && parent != null) {
                                    // At level 0 this fragment is built but then dropped, because
                                    // a level-0 element that is not a data item takes only its
                                    // type and locindex below; in effect the position predicate
                                    // reaches the path only at level 1.
                                    if (level == 0 || level == 1) {
                                        prp = prp + "[position()='" + locindex;
                                    }
                                }
                            }
                        }

                        // The bottom segment is built apart from the rest: a data item gets its
                        // own predicate list, and any other type gets its control type immediately
                        // followed by the digits of locindex, with prp discarded.
                        if (level == 0) {
                            if (element.CurrentLocalizedControlType == "data item") {
                                string extraprp = null;
                                if (element.CurrentClassName != null) {
                                    // This class-name filter omits the three runtime class names
                                    // checked above, so a data item at level 0 keeps such a class
                                    // name in its segment.
                                    if (element.CurrentClassName != null
                            && element.CurrentClassName.Length > 0
                            && !element.CurrentClassName.Contains("SysLink")
                            && !element.CurrentClassName.Contains("<null>")
                            ) {
                                        extraprp = "[@classname='" + element.CurrentClassName;
                                    }
                                }
                                if (element.CurrentName != null) {
                                    if (element.CurrentLocalizedControlType != "document"
                            &&
                                element.CurrentName.Length > 0
                                ) {
                                        // For a level-0 data item the name fragment always uses
                                        // WindowTitle once the element has a non-empty name; the
                                        // document test cannot fail here because the type is
                                        // already data item.
                                        extraprp = extraprp + "[contains(@name,'" + RecorderState.WindowTitle;
                                    }
                                }
                                if (element.CurrentAutomationId.Length > 0) {
                                    int intvalue1;
                                    bool result1 = int.TryParse(element.CurrentAutomationId, out intvalue1);
                                    if (!result1) {
                                        extraprp = extraprp + "[@automationid='" + element.CurrentAutomationId;
                                    }
                                }
                                // Replaces null with an empty string so the Trim call below does
                                // not throw when no fragment was added.
                                if (extraprp == null) {
                                    extraprp = "";
                                }
                                // Example: a data item with class name C, a non-empty name and
                                // automation id row1 gives "//data
                                // item[@classname='C[contains(@name,'" followed by WindowTitle and
                                // then "[@automationid='row1".
                                xpath = "//" + element.CurrentLocalizedControlType + extraprp.Trim() + xpath;

                            }
                            else { xpath = "//" + element.CurrentLocalizedControlType + locindex + xpath; }

                        } else {
                            if (prp == null) {
                                prp = "";
                            }
                            // Segments are prepended, so lower levels end up further right.
                            // Example: a button found at locindex 2 gives "//button2"; its parent
                            // pane with class name P, found at sibling index 0, with an empty name
                            // that differs from WindowTitle and no automation id, then gives
                            // "//pane[@classname='P[position()='0//button2".
                            xpath = "//" + element.CurrentLocalizedControlType + prp.Trim() + xpath;
                        }

                        // Counted only after the segment has been added, so a level that fails is
                        // not counted.
                        level++;

                        // Added after its segment, so HistoryElements[i] belongs to the i-th
                        // segment counted from the right-hand end of the path.
                        RecorderState.HistoryElements.Add(element);
                        // Moves up one level; a null return at the root of the tree ends the loop.
                        element = RecorderState.Automation.ControlViewWalker.GetParentElement(element);


                    } catch (System.UnauthorizedAccessException unex) {

                        // Setting element to null stops the while loop and setting xpath to null
                        // makes the method return null; every catch below does the same and logs
                        // under its own label.
                        element = null;
                        xpath = null;
                        Logger.LogError("Error", unex.ToString());
                    } catch (System.Runtime.InteropServices.SEHException sehException) {


                        element = null;
                        xpath = null;
                        Logger.LogError("SehException", sehException.ToString());


                    } catch (System.Runtime.InteropServices.COMException comException) {


                        element = null;
                        xpath = null;
                        Logger.LogError("COMException", comException.ToString());

                    } catch (Exception e) {


                        element = null;

                        Logger.LogError("Normal exception", e.ToString());
                        xpath = null;
                    }
                }
                // Reached after the loop ends normally, or after an inner catch, in which case
                // xpath is already null.
                return xpath;
            } catch (System.UnauthorizedAccessException unex) {

                // These outer handlers take failures raised outside the inner try, such as those
                // from the type check and the sibling search at the top of each level; all of them
                // lead to the null return below.
                element = null;
                xpath = null;
                Logger.LogError("Error", unex.ToString());
            } catch (System.Runtime.InteropServices.SEHException sehException) {


                element = null;
                xpath = null;
                Logger.LogError("SehException", sehException.ToString());


            } catch (System.Runtime.InteropServices.COMException comException) {


                element = null;
                xpath = null;
                Logger.LogError("COMException", comException.ToString());

            } catch (Exception e) {


                element = null;
                xpath = null;
                Logger.LogError("Normal exception", e.ToString());
            }
            // Reached only through one of the outer catch blocks.
            return null;





        }




        /// <summary>
        /// Same walk as BuildElementPath, but the result goes into shared recorder state instead of
        /// being returned. Text boxes are stored in PrimaryTextBoxPath and every other type in PrimaryPath.
        /// </summary>
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void CachePrimaryPath(Interop.UIAutomationCore.IUIAutomationElement element) {
            // Walks the tree as BuildElementPath does; the differences are the null check before
            // reading the automation id into prp and the storing of the result at the end.
            string xpath = "";
            RecorderState.HistoryElements.Clear();
            try {
                int level = 0;

                int locindex = 0;
                // Kept because element is reassigned during the walk; its type decides below which
                // RecorderState field receives the result. If element is null the loop is skipped
                // and reading its type there throws, so the outer handlers set both paths to null.
                Interop.UIAutomationCore.IUIAutomationElement startElement = element;
                while (element != null && level < 5) {
                    Interop.UIAutomationCore.IUIAutomationElement parent = null;
                    // Data items again skip the sibling search, leaving parent null and locindex
                    // at its previous value.
                    if (element.CurrentLocalizedControlType.ToLower()
                        != "data item") {
                        parent = RecorderState.Automation.ControlViewWalker.GetParentElement(element);
                        if (parent != null) {
                            Interop.UIAutomationCore.IUIAutomationCondition newcond = RecorderState.Automation.CreatePropertyCondition(30004, element.CurrentLocalizedControlType);
                            // Same sibling search as in BuildElementPath; an exception here
                            // bypasses the inner handlers and reaches the outer ones, which clear
                            // both primary fields.
                            Interop.UIAutomationCore.IUIAutomationElementArray sameTypeSiblings = parent.FindAll(Interop.UIAutomationCore.TreeScope.TreeScope_Children, newcond);
                            for (int elecount = 0; elecount < sameTypeSiblings.Length; elecount++) {
                                if (sameTypeSiblings.GetElement(elecount).CurrentBoundingRectangle.left == element.CurrentBoundingRectangle.left &&
                    sameTypeSiblings.GetElement(elecount).CurrentBoundingRectangle.top == element.CurrentBoundingRectangle.top) {
                                    locindex = elecount;
                                    break;
                                }
                            }

                        }
                    }
                    try {
                        string prp = null;
                        if (element.CurrentClassName != null) {
                            // Same class-name filter as in BuildElementPath, with the conditions
                            // in a different order but the same effect.
                            if (element.CurrentClassName != null
                            && !element.CurrentClassName.Contains("SysLink")
                            && !element.CurrentClassName.Contains("RuntimeClass_DesktopChildSiteBridge")
                            && !element.CurrentClassName.Contains("RuntimeClass_Windows_UI_Input_InputActivationListenerSite")
                            && !element.CurrentClassName.Contains("RuntimeClass_DirectUI_mshtml_CAccessibleRangeWrapper")
                            && element.CurrentClassName.Length > 0
                            && !element.CurrentClassName.Contains("<null>")
                            ) {
                                prp = "[@classname='" + element.CurrentClassName;
                            }
                        }

                        // Names are used only when non-empty. A data item's name is again replaced
                        // by RecorderState.WindowTitle.
                        if (element.CurrentName != null && element.CurrentName.Length > 0) {

                            // A data item with a non-empty name takes this first branch unless its
                            // class name contains one of the runtime class names, so WindowTitle
                            // is used at these levels only in that case.
                            if (element.CurrentLocalizedControlType != "document" &&
                                element.CurrentLocalizedControlType != "listitem" &&
                                !element.CurrentClassName.Contains("RuntimeClass_DesktopChildSiteBridge") &&
                                !element.CurrentClassName.Contains("RuntimeClass_Windows_UI_Input_InputActivationListenerSite") &&
                                !element.CurrentClassName.Contains("RuntimeClass_DirectUI_mshtml_CAccessibleRangeWrapper")) {
                                prp = prp + "[contains(@name,'" + element.CurrentName;
                            } else if (element.CurrentLocalizedControlType == "data item") {
                                prp = prp + "[contains(@name,'" + RecorderState.WindowTitle;
                            }
                        }
                        // A null automation id is skipped here, while the level-0 data-item branch
                        // below reads its length without this check.
                        if (element.CurrentAutomationId != null) {
                            if (element.CurrentAutomationId.Length > 0) {
                                int intvalue;
                                bool result = int.TryParse(element.CurrentAutomationId, out intvalue);
                                if (!result) {
                                    prp = prp + "[@automationid='" + element.CurrentAutomationId;
                                }
                            }
                        }

                        if (element != null) {
                            if (element.CurrentLocalizedControlType.ToLower()
                        != "data item") {
                                if ((element.CurrentName != RecorderState.WindowTitle)
                            && parent != null) {
                                    // As in BuildElementPath, the level-0 fragment is dropped for
                                    // non-data-items, so the position predicate appears in the
                                    // path only at level 1.
                                    if (level == 0 || level == 1) {
                                        prp = prp + "[position()='" + locindex;
                                    }
                                }
                            }
                        }


                        // The bottom segment follows the same rules as in BuildElementPath: data
                        // items get their own predicate list, other types get the type plus
                        // locindex.
                        if (level == 0) {
                            if (element.CurrentLocalizedControlType == "data item") {
                                string extraprp = null;
                                if (element.CurrentClassName != null) {
                                    if (element.CurrentClassName != null
                            && element.CurrentClassName.Length > 0
                            && !element.CurrentClassName.Contains("SysLink")
                            && !element.CurrentClassName.Contains("<null>")
                            ) {
                                        extraprp = "[@classname='" + element.CurrentClassName;
                                    }
                                }
                                if (element.CurrentName != null) {
                                    if (element.CurrentLocalizedControlType != "document"
                            &&
                                element.CurrentName.Length > 0
                                ) {
                                        // The level-0 data-item name fragment again always uses
                                        // WindowTitle.
                                        extraprp = extraprp + "[contains(@name,'" + RecorderState.WindowTitle;
                                    }
                                }
                                if (element.CurrentAutomationId.Length > 0) {
                                    int intvalue1;
                                    bool result1 = int.TryParse(element.CurrentAutomationId, out intvalue1);
                                    if (!result1) {
                                        extraprp = extraprp + "[@automationid='" + element.CurrentAutomationId;
                                    }
                                }
                                if (extraprp == null) {
                                    extraprp = "";
                                }

                                xpath = "//" + element.CurrentLocalizedControlType + extraprp.Trim() + xpath;
                            } else { xpath = "//" + element.CurrentLocalizedControlType + locindex + xpath; }

                        } else {
                            if (prp == null) {
                                prp = "";
                            }
                            // Prepends this level's segment, so the string reads from the highest
                            // ancestor down to the start element.
                            xpath = "//" + element.CurrentLocalizedControlType + prp.Trim() + xpath;
                        }

                        level++;

                        RecorderState.HistoryElements.Add(element);
                        // Same upward step and stop conditions as in BuildElementPath.
                        element = RecorderState.Automation.ControlViewWalker.GetParentElement(element);


                    } catch (System.UnauthorizedAccessException unex) {

                        // A failed level ends the walk with xpath null, and that null is then
                        // stored in the field chosen below.
                        element = null;
                        xpath = null;
                        Logger.LogError("Error", unex.ToString());
                    } catch (System.Runtime.InteropServices.SEHException sehException) {


                        element = null;
                        xpath = null;
                        Logger.LogError("SehException", sehException.ToString());


                    } catch (System.Runtime.InteropServices.COMException comException) {


                        element = null;
                        xpath = null;
                        Logger.LogError("COMException", comException.ToString());

                    } catch (Exception e) {


                        element = null;
                        xpath = null;
                        Logger.LogError("Normal exception", e.ToString());
                    }
                }


                // Compares the start element's localized type with "text box" exactly; only that
                // string sends the result to PrimaryTextBoxPath, and the other field keeps
                // whatever it held before.
                if (startElement.CurrentLocalizedControlType == "text box") {
                    RecorderState.PrimaryTextBoxPath = xpath;
                } else {
                    RecorderState.PrimaryPath = xpath;
                }

            } catch (System.UnauthorizedAccessException unex) {

                element = null;
                xpath = null;
                // An outer failure clears both fields, whereas an inner failure nulls only the
                // field chosen by the start element's type.
                RecorderState.PrimaryPath = RecorderState.PrimaryTextBoxPath = null;
                Logger.LogError("Error", unex.ToString());
            } catch (System.Runtime.InteropServices.SEHException sehException) {


                element = null;
                xpath = null;
                RecorderState.PrimaryPath = RecorderState.PrimaryTextBoxPath = null;
                Logger.LogError("SehException", sehException.ToString());


            } catch (System.Runtime.InteropServices.COMException comException) {


                element = null;
                xpath = null;
                RecorderState.PrimaryPath = RecorderState.PrimaryTextBoxPath = null;
                Logger.LogError("COMException", comException.ToString());

            } catch (Exception e) {


                element = null;
                xpath = null;
                RecorderState.PrimaryPath = RecorderState.PrimaryTextBoxPath = null;
                Logger.LogError("Normal exception", e.ToString());
            }
        }



        /// <summary>
        /// Same walk as CachePrimaryPath, but the result always goes to RecorderState.SecondaryPath,
        /// whatever the element's type.
        /// </summary>
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void CacheSecondaryPath(Interop.UIAutomationCore.IUIAutomationElement element) {
            // Repeats CachePrimaryPath's walk without keeping the start element, since the target
            // field does not depend on its type.
            string xpath = "";
            // Clears the same shared list as the other two methods, so calling this after
            // CachePrimaryPath replaces the elements recorded by that call.
            RecorderState.HistoryElements.Clear();
            try {
                int level = 0;

                int locindex = 0;
                while (element != null && level < 5) {
                    Interop.UIAutomationCore.IUIAutomationElement parent = null;
                    if (element.CurrentLocalizedControlType.ToLower()
                        != "data item") {
                        parent = RecorderState.Automation.ControlViewWalker.GetParentElement(element);
                        if (parent != null) {
                            // Same sibling search; an exception here skips the inner handlers and
                            // reaches the outer ones, which clear SecondaryPath.
                            Interop.UIAutomationCore.IUIAutomationCondition newcond = RecorderState.Automation.CreatePropertyCondition(30004, element.CurrentLocalizedControlType);
                            Interop.UIAutomationCore.IUIAutomationElementArray sameTypeSiblings = parent.FindAll(Interop.UIAutomationCore.TreeScope.TreeScope_Children, newcond);
                            for (int elecount = 0; elecount < sameTypeSiblings.Length; elecount++) {
                                if (sameTypeSiblings.GetElement(elecount).CurrentBoundingRectangle.left == element.CurrentBoundingRectangle.left &&
                    sameTypeSiblings.GetElement(elecount).CurrentBoundingRectangle.top == element.CurrentBoundingRectangle.top) {
                                    locindex = elecount;
                                    break;
                                }
                            }

                        }
                    }
                    try {
                        string prp = null;
                        if (element.CurrentClassName != null) {
                            if (element.CurrentClassName != null
                            && !element.CurrentClassName.Contains("SysLink")
                            && !element.CurrentClassName.Contains("RuntimeClass_DesktopChildSiteBridge")
                            && !element.CurrentClassName.Contains("RuntimeClass_Windows_UI_Input_InputActivationListenerSite")
                            && !element.CurrentClassName.Contains("RuntimeClass_DirectUI_mshtml_CAccessibleRangeWrapper")
                            && element.CurrentClassName.Length > 0
                            && !element.CurrentClassName.Contains("<null>")
                            ) {
                                prp = "[@classname='" + element.CurrentClassName;
                            }
                        }

                        // A non-empty name is required before either name branch, matching
                        // CachePrimaryPath.
                        if (element.CurrentName != null && element.CurrentName.Length > 0) {

                            if (element.CurrentLocalizedControlType != "document" &&
                                element.CurrentLocalizedControlType != "listitem" &&
                                !element.CurrentClassName.Contains("RuntimeClass_DesktopChildSiteBridge") &&
                                !element.CurrentClassName.Contains("RuntimeClass_Windows_UI_Input_InputActivationListenerSite") &&
                                !element.CurrentClassName.Contains("RuntimeClass_DirectUI_mshtml_CAccessibleRangeWrapper")
                                ) {
                                prp = prp + "[contains(@name,'" + element.CurrentName;
                            } else if (element.CurrentLocalizedControlType == "data item") {
                                prp = prp + "[contains(@name,'" + RecorderState.WindowTitle;
                            }
                        }
                        // Numeric automation ids are left out here as in the other methods, and a
                        // null id is skipped.
                        if (element.CurrentAutomationId != null) {
                            if (element.CurrentAutomationId.Length > 0) {
                                int intvalue;
                                bool result = int.TryParse(element.CurrentAutomationId, out intvalue);
                                if (!result) {
                                    prp = prp + "[@automationid='" + element.CurrentAutomationId;
                                }
                            }
                        }

                        if (element != null) {
                            if (element.CurrentLocalizedControlType.ToLower()
                        != "data item") {
                                if ((element.CurrentName != RecorderState.WindowTitle)
                            && parent != null) {
                                    if (level == 0 || level == 1) {
                                        // Reaches the path only at level 1, for the same reason as
                                        // in the other two methods.
                                        prp = prp + "[position()='" + locindex;
                                    }
                                }
                            }
                        }

                        if (level == 0) {
                            if (element.CurrentLocalizedControlType == "data item") {
                                string extraprp = null;
                                if (element.CurrentClassName != null) {
                                    if (element.CurrentClassName != null
                            && element.CurrentClassName.Length > 0
                            && !element.CurrentClassName.Contains("SysLink")
                            && !element.CurrentClassName.Contains("<null>")
                            ) {
                                        extraprp = "[@classname='" + element.CurrentClassName;
                                    }
                                }
                                if (element.CurrentName != null) {
                                    if (element.CurrentLocalizedControlType != "document"
                            &&
                                element.CurrentName.Length > 0
                                ) {
                                        extraprp = extraprp + "[contains(@name,'" + RecorderState.WindowTitle;
                                    }
                                }
                                if (element.CurrentAutomationId.Length > 0) {
                                    int intvalue1;
                                    bool result1 = int.TryParse(element.CurrentAutomationId, out intvalue1);
                                    if (!result1) {
                                        extraprp = extraprp + "[@automationid='" + element.CurrentAutomationId;
                                    }
                                }
                                if (extraprp == null) {
                                    extraprp = "";
                                }

                                // Level-0 data items get the same class, WindowTitle and
                                // automation-id fragments as in the other methods.
                                xpath = "//" + element.CurrentLocalizedControlType + extraprp.Trim() + xpath;

                            } else { xpath = "//" + element.CurrentLocalizedControlType + locindex + xpath; }

                        } else {
                            if (prp == null) {
                                prp = "";
                            }
                            xpath = "//" + element.CurrentLocalizedControlType + prp.Trim() + xpath;
                        }

                        level++;

                        RecorderState.HistoryElements.Add(element);
                        // Moves up one level; a null parent ends the loop.
                        element = RecorderState.Automation.ControlViewWalker.GetParentElement(element);


                    } catch (System.UnauthorizedAccessException unex) {

                        // A level failure ends the walk, and SecondaryPath is then set to null.
                        element = null;
                        xpath = null;
                        Logger.LogError("Error", unex.ToString());
                    } catch (System.Runtime.InteropServices.SEHException sehException) {


                        element = null;
                        xpath = null;
                        Logger.LogError("SehException", sehException.ToString());


                    } catch (System.Runtime.InteropServices.COMException comException) {


                        element = null;
                        xpath = null;
                        Logger.LogError("COMException", comException.ToString());

                    } catch (Exception e) {


                        element = null;
                        xpath = null;
                        Logger.LogError("Normal exception", e.ToString());
                    }
                }

                // Written even when the walk failed inside the inner try, in which case
                // SecondaryPath becomes null.
                RecorderState.SecondaryPath = xpath;

            } catch (System.UnauthorizedAccessException unex) {

                element = null;
                xpath = null;
                // Only SecondaryPath is cleared here; PrimaryPath and PrimaryTextBoxPath are left
                // as they were.
                RecorderState.SecondaryPath = null;
                Logger.LogError("Error", unex.ToString());
            } catch (System.Runtime.InteropServices.SEHException sehException) {


                element = null;
                xpath = null;
                RecorderState.SecondaryPath = null;
                Logger.LogError("SehException", sehException.ToString());


            } catch (System.Runtime.InteropServices.COMException comException) {


                element = null;
                xpath = null;
                RecorderState.SecondaryPath = null;
                Logger.LogError("COMException", comException.ToString());

            } catch (Exception e) {


                element = null;
                xpath = null;
                RecorderState.SecondaryPath = null;
                Logger.LogError("Normal exception", e.ToString());
            }



        }
    }
}
