namespace App.Text
{
    /// <summary>
    /// Static text and number settings with no initializers here, so each holds null or 0 until
    /// assigned elsewhere.
    /// </summary>
    internal class SpyConstants
    {
        public static string Name;
        public static string Text;
        public static string TagName;
        public static string LogicalName;
        public static string X;
        public static string Y;
        public static string Height;
        public static string Width;
        public static string IsEnabled;
        public static string ProcessId;
        public static string NativeWindowHandle;
        public static string ControlType;
        public static string IsContentElement;
        public static string IsControlElement;
        public static string ClassName;
        public static string Id;
        public static int PointX;
        public static int PointY;
    }
}
