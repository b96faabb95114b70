/*
 * Holds sixteen string properties and no logic, so callers set and read each value directly.
 */
namespace DesktopRecorderPOC
{
    public class ParentElementProperties
    {
        public string name { get; set; }
        public string text { get; set; }
        public string boundingRectangle { get; set; }
        /// <summary>
        /// Even these position and size values are plain strings with no parsing or validation, so
        /// callers must convert them before any arithmetic; any property never assigned stays null.
        /// </summary>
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
        public string id { get; set; }
        public string title { get; set; }
    }
}
