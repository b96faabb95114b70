using Interop.UIAutomationCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.ExceptionServices;
using System.Security;

namespace App.Text
{
/// <summary>
/// Results live in static fields, so each capture overwrites the last and concurrent captures can
/// mix values.
/// </summary>
internal class ElementSnapshot
{
     
    [SecurityCritical, HandleProcessCorruptedStateExceptions]
    public static void CaptureSnapshot(IUIAutomationElement clickedElement)
    {

        // Height is bottom minus top, in screen pixels: top 100 and bottom 130 give 30.
        int height = clickedElement.CurrentBoundingRectangle.bottom - clickedElement.CurrentBoundingRectangle.top;
        int width = clickedElement.CurrentBoundingRectangle.right - clickedElement.CurrentBoundingRectangle.left;
        // Raw view walker here, unlike the control view used for the hierarchy, so the parent may
        // be a raw-only element. The root, which has no parent, measures from itself.
        IUIAutomationElement parent = RecorderState.Automation.RawViewWalker.GetParentElement(clickedElement) ?? clickedElement;

        ElementName = UiElementReader.ReadElementValue(clickedElement, clickedElement.CurrentName);
        ValueText = ElementInspector.GetElementValueText(clickedElement);
        LocalizedControlType = clickedElement.CurrentLocalizedControlType;
        Label = ElementInspector.GetElementLabel(clickedElement);
        // Offsets are relative to the parent's rectangle: element left 250 and parent left 200
        // give 50.
        OffsetLeft = (clickedElement.CurrentBoundingRectangle.left - parent.CurrentBoundingRectangle.left).ToString();
        OffsetTop = (clickedElement.CurrentBoundingRectangle.top - parent.CurrentBoundingRectangle.top).ToString();
        Height = height.ToString();
        Width = width.ToString();
        // UI Automation returns BOOL values as int, so the flags are stored as "0" or "1".
        EnabledFlag = clickedElement.CurrentIsEnabled.ToString();
        ProcessId = clickedElement.CurrentProcessId.ToString();
        NativeWindowHandle = clickedElement.CurrentNativeWindowHandle.ToString();
        ControlTypeId = clickedElement.CurrentControlType.ToString();
        ContentElementFlag = clickedElement.CurrentIsContentElement.ToString();
        ControlElementFlag = clickedElement.CurrentIsControlElement.ToString();
        ClassName = UiElementReader.ReadClassName(clickedElement, clickedElement.CurrentClassName);
        AutomationId = UiElementReader.ReadAutomationId(clickedElement, clickedElement.CurrentAutomationId);
    }
    public static string ElementName;
    public static string ValueText;
    public static string LocalizedControlType;
    public static string Height;

    public static string OffsetLeft;
    public static string OffsetTop;
    public static string Width;
    public static string EnabledFlag;
    public static string ProcessId;
    public static string NativeWindowHandle;
    public static string ControlTypeId;
    public static string ContentElementFlag;
    public static string ControlElementFlag;
    public static string ClassName;
    public static string AutomationId;
    public static string Label;

}
}
