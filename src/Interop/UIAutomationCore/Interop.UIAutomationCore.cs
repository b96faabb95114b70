/*
 * Declares local COM types for the UI Automation client API. An IUIAutomation object produces
 * IUIAutomationElement objects from a window handle, a screen point or the current focus. Elements
 * can be searched with conditions and a TreeScope, walked upward with tree walkers, and queried
 * for properties and control patterns by numeric ID. Pattern objects come back as plain COM
 * objects and are cast to the matching pattern interface (value, range value, text or legacy
 * IAccessible). TypeIdentifier lets the runtime treat each declaration as equivalent to the same
 * COM type declared elsewhere, matched by GUID or by scope and name.
 */
namespace Interop.UIAutomationCore
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Values are fixed to match the native enumeration, so renumbering them would misread toggle
    /// states.
    /// </summary>
    [TypeIdentifier("944DE083-8FB8-45CF-BCB7-C477ACB2F897", "Interop.UIAutomationCore.ToggleState")]
    public enum ToggleState
    {
        ToggleState_Off = 0,
        ToggleState_On = 1,
        ToggleState_Indeterminate = 2
    }

    /// <summary>
    /// As an IUnknown-based interface, calls bind to native slots by declaration position, so
    /// reordering or inserting members changes which native method runs.
    /// </summary>
    [ComImport, Guid("D22108AA-8AC5-49A5-837B-37BBB3D7591E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IUIAutomationElement
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement FindFirst([In] Interop.UIAutomationCore.TreeScope scope, [In, MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition);
        /// <summary>
        /// Walk the result with Length and GetElement, using indexes 0 through Length minus one.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElementArray FindAll([In] Interop.UIAutomationCore.TreeScope scope, [In, MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition);
        /// <summary>
        /// The property value arrives as a VARIANT marshaled to object, so its runtime type depends
        /// on which property ID was asked for.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCurrentPropertyValue([In] int propertyId);
        /// <summary>
        /// Cast the returned object to the pattern interface that matches patternId, for example
        /// IUIAutomationValuePattern.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCurrentPattern([In] int patternId);
        int CurrentProcessId { get; }
        int CurrentControlType { get; }
        string CurrentLocalizedControlType { [return: MarshalAs(UnmanagedType.BStr)] get; }
        string CurrentName { [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The flag properties are native BOOLs exposed as int, so test them with != 0 rather than
        /// == 1.
        /// </summary>
        int CurrentIsEnabled { get; }
        string CurrentAutomationId { [return: MarshalAs(UnmanagedType.BStr)] get; }
        string CurrentClassName { [return: MarshalAs(UnmanagedType.BStr)] get; }
        int CurrentIsControlElement { get; }
        int CurrentIsContentElement { get; }
        int CurrentIsPassword { get; }
        IntPtr CurrentNativeWindowHandle { get; }
        /// <summary>
        /// Width and height come from subtraction: left 10 and right 110 give a width of 100.
        /// </summary>
        Interop.UIAutomationCore.tagRECT CurrentBoundingRectangle { get; }
    }

    [Guid("828055AD-355B-4435-86D5-3B51C14A9B1B"), ComImport, TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUIAutomationLegacyIAccessiblePattern
    {
        string CurrentValue { [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// State is a bit mask, so test individual flags with a bitwise AND instead of comparing
        /// the whole value.
        /// </summary>
        uint CurrentState { get; }
    }

    [Guid("30CBE57D-D9D0-452A-AB13-7AC5AC4825EE"), ComImport, TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUIAutomation
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement ElementFromHandle([In] IntPtr hwnd);
        /// <summary>
        /// The point is given in screen coordinates.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement ElementFromPoint([In] Interop.UIAutomationCore.tagPOINT pt);
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement GetFocusedElement();
        /// <summary>
        /// The control view skips elements that are not control elements, while the raw view
        /// includes every element.
        /// </summary>
        IUIAutomationTreeWalker ControlViewWalker { [return: MarshalAs(UnmanagedType.Interface)] get; }
        IUIAutomationTreeWalker RawViewWalker { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreateTrueCondition();

        /// <summary>
        /// The VARIANT's type must match the property's type, for example a string for a name
        /// property.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreatePropertyCondition([In] int propertyId, [In, MarshalAs(UnmanagedType.Struct)] object value);
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier, Guid("A94CD8B1-0844-4CD6-9D2D-640537AB39E9")]
    public interface IUIAutomationValuePattern
    {
        string CurrentValue { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("14314595-B4BC-4055-95F2-58F2E42C9855"), TypeIdentifier, ComImport]
    public interface IUIAutomationElementArray
    {
        int Length { get; }

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement GetElement([In] int index);
    }

    [ComImport, Guid("4042C624-389C-4AFC-A630-9DF854A541FC"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUIAutomationTreeWalker
    {
        /// <summary>
        /// Call this repeatedly, passing each result back in, to climb through an element's
        /// ancestors.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement GetParentElement([In, MarshalAs(UnmanagedType.Interface)] IUIAutomationElement element);
    }

    /// <summary>
    /// Sequential layout with Pack=4 mirrors the native RECT, so the field order must stay as
    /// written.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4), TypeIdentifier("944DE083-8FB8-45CF-BCB7-C477ACB2F897", "Interop.UIAutomationCore.tagRECT")]
    public struct tagRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// These are bit flags: Subtree 7 is Element 1 | Children 2 | Descendants 4.
    /// </summary>
    [TypeIdentifier("944DE083-8FB8-45CF-BCB7-C477ACB2F897", "Interop.UIAutomationCore.TreeScope")]
    public enum TreeScope
    {
        TreeScope_Element = 1,
        TreeScope_Children = 2,
        TreeScope_Descendants = 4,
        TreeScope_Parent = 8,
        TreeScope_Ancestors = 0x10,
        TreeScope_Subtree = 7
    }

    [ComImport, Guid("32EBA289-3583-42C9-9C59-3B6D9A1E9B6A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IUIAutomationTextPattern
    {
        /// <summary>
        /// Read an element's whole text by taking this range and then calling GetText on it.
        /// </summary>
        Interop.UIAutomationCore.IUIAutomationTextRange DocumentRange { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [StructLayout(LayoutKind.Sequential, Pack=4), TypeIdentifier("944DE083-8FB8-45CF-BCB7-C477ACB2F897", "Interop.UIAutomationCore.tagPOINT")]
    public struct tagPOINT
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// Conditions are opaque, so they are only created by IUIAutomation and passed back to
    /// FindFirst or FindAll.
    /// </summary>
    [ComImport, Guid("352FFBA8-0973-437C-A61F-F64CAFD81DF9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IUIAutomationCondition
    {
    }

    [ComImport, Guid("B32A92B5-BC25-4078-9C08-D7EE95C48E03"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IUIAutomationCacheRequest
    {
    }

    [ComImport, Guid("A543CC6A-F4AE-494B-8239-C814481187A8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IUIAutomationTextRange
    {
        /// <summary>
        /// maxLength caps how many characters are returned.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetText([In] int maxLength);
    }

    [ComImport, Guid("59213F4F-7346-49E5-B120-80555987A148"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IUIAutomationRangeValuePattern
    {
        double CurrentValue { get; }
    }

    /// <summary>
    /// Members take their implicit values 0 through 4 in declaration order, so reordering them
    /// would change what each native value means.
    /// </summary>
    [TypeIdentifier("944DE083-8FB8-45CF-BCB7-C477ACB2F897", "Interop.UIAutomationCore.WindowInteractionState")]
    public enum WindowInteractionState
    {
        WindowInteractionState_Running,
        WindowInteractionState_Closing,
        WindowInteractionState_ReadyForUserInteraction,
        WindowInteractionState_BlockedByModalWindow,
        WindowInteractionState_NotResponding
    }
}
