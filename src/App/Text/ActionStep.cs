using System.Collections.Generic;

namespace App.Text
{
/// <summary>
/// One recorded action on a popup with the element records it acts on.
/// </summary>
internal class ActionStep
{
    /// <summary>
	/// Recording popup hierarchy data
	/// </summary>
    public string action { get; set; }
    public string popupName { get; set; }

    public List<ElementRecord> arguments{ get; set; }
}
}
