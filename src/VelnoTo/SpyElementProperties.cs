/*
 * Holds one spied UI element as string properties, with the containing element's properties nested
 * under parent. Numeric and boolean values such as X, processId or isEnabled are held as strings
 * too.
 */
namespace VelnoTo
{
    public class SpyElementProperties
    {
        public string name { get; set; }
        public string Text { get; set; }
        public string tagName { get; set; }
        public string logicalname { get; set; }
        public string boundingRectangle { get; set; }
        public string X { get; set; }
        public string Y { get; set; }
        public string height { get; set; }
        public string width { get; set; }
        public string isEnabled { get; set; }
        public string processId { get; set; }
        public string nativeWindowHandle { get; set; }
        public string controlType { get; set; }
        public string isContentElement { get; set; }
        public string isControlElement { get; set; }
        public string className { get; set; }
        public string Id { get; set; }
        /// <summary>
        /// The parent's properties use a type from another namespace.
        /// </summary>
        public DesktopRecorderPOC.ParentElementProperties parent { get; set; }
    }
}
