// Stand-in for Windows UI Automation (the CUIAutomation coclass and the elements it hands out),
// which these machines lack. It serves a desktop described in a JSON file: the file that the
// UIA_DESKTOP environment variable names, else desktop.json beside the program.
namespace Interop.UIAutomationCore
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;

    public class CUIAutomation : IUIAutomation, IUIAutomationTreeWalker
    {
        delegate IntPtr WindowFromPointCallback(int x, int y);

        /// <summary>
        /// The user32 stand-in answers WindowFromPoint through this callback.
        /// </summary>
        [DllImport("user32.dll")]
        static extern void SetWindowFromPointCallback(WindowFromPointCallback callback);

        // Held here so that the delegate user32 calls is never collected.
        static WindowFromPointCallback windowFromPoint;

        readonly UIAutomationElement desktop;

        public CUIAutomation()
        {
            string path = Environment.GetEnvironmentVariable("UIA_DESKTOP");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "desktop.json");
            }
            desktop = JsonConvert.DeserializeObject<UIAutomationElement>(File.ReadAllText(path));
            // The top-level window under the point, else the desktop itself, as Windows answers.
            windowFromPoint = (x, y) => (desktop.children.FirstOrDefault(w => w.Holds(x, y)) ?? desktop).CurrentNativeWindowHandle;
            SetWindowFromPointCallback(windowFromPoint);
        }

        public IUIAutomationElement ElementFromHandle(IntPtr hwnd)
        {
            return desktop.Find(hwnd.ToInt64()) ?? throw new ArgumentException("No element has the window handle " + hwnd);
        }

        public IUIAutomationElement ElementFromPoint(tagPOINT pt)
        {
            return desktop.At(pt.x, pt.y);
        }

        public IUIAutomationElement GetFocusedElement()
        {
            throw new NotImplementedException();
        }

        public IUIAutomationTreeWalker ControlViewWalker
        {
            get { return this; }
        }

        public IUIAutomationTreeWalker RawViewWalker
        {
            get { return this; }
        }

        public IUIAutomationElement GetParentElement(IUIAutomationElement element)
        {
            return ((UIAutomationElement)element).parent;
        }

        public IUIAutomationCondition CreateTrueCondition()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only the localized control type (30004) is a condition here.
        /// </summary>
        public IUIAutomationCondition CreatePropertyCondition(int propertyId, object value)
        {
            if (propertyId != 30004)
            {
                throw new NotImplementedException();
            }
            return new LocalizedControlTypeCondition { value = (string)value };
        }
    }

    class LocalizedControlTypeCondition : IUIAutomationCondition
    {
        internal string value;
    }

    class ElementArray : IUIAutomationElementArray
    {
        internal List<UIAutomationElement> items;

        public int Length
        {
            get { return items.Count; }
        }

        public IUIAutomationElement GetElement(int index)
        {
            return items[index];
        }
    }

    /// <summary>
    /// Serves both the LegacyIAccessible and the Value pattern of an element that has a value.
    /// </summary>
    class ValuePattern : IUIAutomationLegacyIAccessiblePattern, IUIAutomationValuePattern
    {
        public string CurrentValue { get; internal set; }

        public uint CurrentState
        {
            get { throw new NotImplementedException(); }
        }
    }

    /// <summary>
    /// One element of the desktop file; rect is left, top, right, bottom in screen pixels.
    /// </summary>
    class UIAutomationElement : IUIAutomationElement
    {
        public string name = "", localizedControlType = "", className = "", automationId = "", value;
        public int controlType, processId, isEnabled = 1, isControlElement = 1, isContentElement = 1;
        public long handle;
        public int[] rect = new int[4];
        public List<UIAutomationElement> children = new List<UIAutomationElement>();
        internal UIAutomationElement parent;

        [OnDeserialized]
        void Adopt(StreamingContext context)
        {
            children.ForEach(child => child.parent = this);
        }

        internal bool Holds(int x, int y)
        {
            return x >= rect[0] && x < rect[2] && y >= rect[1] && y < rect[3];
        }

        /// <summary>
        /// The deepest element that holds the point; the first of overlapping siblings is on top.
        /// </summary>
        internal UIAutomationElement At(int x, int y)
        {
            UIAutomationElement child = children.FirstOrDefault(c => c.Holds(x, y));
            return child == null ? this : child.At(x, y);
        }

        internal UIAutomationElement Find(long hwnd)
        {
            return handle == hwnd ? this : children.Select(c => c.Find(hwnd)).FirstOrDefault(e => e != null);
        }

        public IUIAutomationElement FindFirst(TreeScope scope, IUIAutomationCondition condition)
        {
            throw new NotImplementedException();
        }

        public IUIAutomationElementArray FindAll(TreeScope scope, IUIAutomationCondition condition)
        {
            if (scope != TreeScope.TreeScope_Children)
            {
                throw new NotImplementedException();
            }
            string type = ((LocalizedControlTypeCondition)condition).value;
            return new ElementArray { items = children.Where(c => c.localizedControlType == type).ToList() };
        }

        /// <summary>
        /// Only the bounding rectangle (30001) is served, as x, y, width and height.
        /// </summary>
        public object GetCurrentPropertyValue(int propertyId)
        {
            if (propertyId != 30001)
            {
                throw new NotImplementedException();
            }
            return new double[] { rect[0], rect[1], rect[2] - rect[0], rect[3] - rect[1] };
        }

        /// <summary>
        /// LegacyIAccessible (10018) and Value (10002) exist where the element has a value.
        /// </summary>
        public object GetCurrentPattern(int patternId)
        {
            return (patternId == 10018 || patternId == 10002) && value != null ? new ValuePattern { CurrentValue = value } : null;
        }

        public int CurrentProcessId { get { return processId; } }
        public int CurrentControlType { get { return controlType; } }
        public string CurrentLocalizedControlType { get { return localizedControlType; } }
        public string CurrentName { get { return name; } }
        public int CurrentIsEnabled { get { return isEnabled; } }
        public string CurrentAutomationId { get { return automationId; } }
        public string CurrentClassName { get { return className; } }
        public int CurrentIsControlElement { get { return isControlElement; } }
        public int CurrentIsContentElement { get { return isContentElement; } }
        public int CurrentIsPassword { get { throw new NotImplementedException(); } }
        public IntPtr CurrentNativeWindowHandle { get { return new IntPtr(handle); } }

        public tagRECT CurrentBoundingRectangle
        {
            get { return new tagRECT { left = rect[0], top = rect[1], right = rect[2], bottom = rect[3] }; }
        }
    }
}
