namespace Interop.UIAutomationCore
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The UI Automation coclass; compiled on Windows only, elsewhere stubs/UIAutomationCore takes
    /// its place.
    /// </summary>
    [ComImport, Guid("FF48DBA4-60EF-4201-AA87-54103EEF594E")]
    public class CUIAutomation
    {
    }
}
