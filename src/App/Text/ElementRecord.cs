namespace App.Text
{
/// <summary>
/// Every attribute is a string, so numbers and flags are serialized in text form.
/// </summary>
internal class ElementRecord
{
	/*
	 * Recording attributes of the selected element.
	 */

    #region Element Attributes

    public string name { get; set; }
    
    public string text { get; set; }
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
    public string id { get; set; }
    public string title { get; set; }

    #endregion

    #region Parent Node Attribute

    /// <summary>
    /// Holds the attributes of the parent node of this element.
    /// </summary>
    public DesktopRecorderPOC.ParentElementProperties parent { get; set; }

    #endregion

}
}
