/*
 * Holds the recorder's shared state as static fields, so every part of the program reads and
 * writes one copy. The state covers UI Automation handles and the elements last hovered, focused
 * or clicked, cursor and click coordinates, captured text and paths, flags for recording, pausing
 * and highlighting, and the queues and maps of pending events. Only the two ConcurrentQueue fields
 * are built for use from several threads at once; the lists and dictionaries are plain
 * collections. Highlighter reads CurrentProcessId and IsRecording to decide whether to frame an
 * element.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Interop.UIAutomationCore;

namespace App.Text
{
    internal class RecorderState
    {
        /// <summary>
        /// Fields declared without an initializer start at their type's default: null for the
        /// element and string fields, zero for numbers and points, and false for IsRecording.
        /// </summary>
        public static tagPOINT CursorPoint;
        public static string LastElementName;
        public static IUIAutomation Automation;
        public static System.Windows.Point LastMousePosition;
        public static IUIAutomationElement HoveredElement;
        public static IUIAutomationElement FocusedElement;
        public static IUIAutomationElement RootElement;
        public static IUIAutomationCacheRequest CacheRequest;
        public static IUIAutomationElement ParentElement;
        public static IUIAutomationElement ChildElement;
        public static IUIAutomationElement WindowElement;
        public static IUIAutomationElement LastElement;
        public static string EventName;
        public static string InputText;
        public static string ClickText;
        public static string PrimaryPath;
        public static string WindowTitle;
        public static string ValueText;
        public static string PrimaryTextBoxPath;
        public static string SecondaryPath;
        public static string ClassName;
        public static string AutomationId;
        public static int LastProcessId;
        public static bool IsRecording;
        public static int ClickCount;
        public static double CursorX;
        public static double CursorY;
        public static IUIAutomationElement SourceElement;
        public static string SourceName;
        public static System.Windows.Point PressPosition;

        /// <summary>
        /// The constructor does nothing and every member is static, so an instance carries no state
        /// of its own.
        /// </summary>
        public RecorderState()
        {
        }

        public static string PendingText = null;
        public static bool IsCapturing = false;
        public static List<IUIAutomationElement> SpiedElements = new List<IUIAutomationElement>();
        public static int LastIndex = -1;
        public static bool IsPaused = false;
        public static List<string> TypedKeys = new List<string>();
        public static int ActionCount = 0;
        /// <summary>
        /// A value of -1 means no process has been chosen, and Highlighter then frames elements
        /// from any process. Any other value limits framing to that process unless IsRecording is
        /// true.
        /// </summary>
        public static int CurrentProcessId = -1;
        public static List<IUIAutomationElement> PendingElements = new List<IUIAutomationElement>();
        public static IntPtr ForegroundWindow = IntPtr.Zero;
        public static ElementRecord StateSnapshot = new ElementRecord();
        public static DesktopRecorderPOC.ParentElementProperties ParentProperties = new DesktopRecorderPOC.ParentElementProperties();
        public static List<IUIAutomationElement> HistoryElements = new List<IUIAutomationElement>();
        public static bool IsDragging = false;
        /// <summary>
        /// ConcurrentQueue lets producers and consumers on different threads enqueue and dequeue
        /// without a lock, and this holds for both queues.
        /// </summary>
        public static ConcurrentQueue<string> EventQueue = new ConcurrentQueue<string>();
        public static ConcurrentQueue<string> SpyQueue = new ConcurrentQueue<string>();
        /// <summary>
        /// The three maps use the elements' default equality, so two separate objects for the same
        /// UI element count as separate keys.
        /// </summary>
        public static IDictionary<IUIAutomationElement, string> ElementTextMap = new Dictionary<IUIAutomationElement, string>();
        public static IDictionary<IUIAutomationElement, string> ElementLabelMap = new Dictionary<IUIAutomationElement, string>();
        public static IDictionary<IUIAutomationElement, string> ElementValueMap = new Dictionary<IUIAutomationElement, string>();
        public static bool IsHighlighting = false;
        public static bool IsSuspended = false;
        public static List<int> ProcessIds = new List<int>();
        public static double LastX = 0d;
        public static double LastY = 0d;
        public static double OffsetX = 0d;
        public static double OffsetY = 0d;
        public static int ClickX = 0;
        public static int ClickY = 0;
        public static int KeyCount = 0;
        public static IUIAutomationElement TopElement = null;
        public static IUIAutomationElement DesktopElement = null;
        public static IUIAutomationElement MenuElement = null;
        public static int RetryCount = 0;
        /// <summary>
        /// Loaded from the string table once, when the class's static fields are first initialized,
        /// not on each read.
        /// </summary>
        public static string StatusMessage = StringTable.GetString(2133);
        public static string LogText = "";
        public static string OutputPath = "";
        public static bool IsLogging = false;
        public static double PaddingX = 0d;
        public static double PaddingY = 0d;
        public static string FilterText = "";
        public static string RecordingName = "";
        public static bool IsInitialized = false;
        public static bool IsClosing = false;
    }
}
