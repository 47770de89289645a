using System.Windows.Controls;

namespace SydaTia.Controls
{
    /// <summary>
    /// A button of the meeting timer; it shows its action as text.
    /// </summary>
    public class IconButton : Button
    {
    }
}
